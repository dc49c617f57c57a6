/*
 * Flickers a point light by picking a random range each frame while active, and shows or hides a
 * child fire object with the same state.
 */
using UnityEngine;

public class fluctuatingPointLight : externalActivationInterface{
	public float minSize,maxSize;
	private GameObject fire;
	public Light l;

	void Start(){
		fire=transform.GetChild(0).gameObject;
		setActive(this.active);
	}

	void Update(){
		// The range is drawn fresh each frame between minSize and maxSize.
		if(active&&l!=null)
			l.range=Random.Range(minSize,maxSize);
	
	}

	public override void setActive(bool active,int stepNumber,int player)
	{
		base.setActive(active,stepNumber,player);
		// Fetching the first child lazily lets a setActive call that arrives before Start still
		// find the fire object.
		if(fire==null){
			fire=transform.GetChild(0).gameObject;
		}
		fire.SetActive(this.active);
		if(l!=null)
			l.enabled=active;
	}
	public override void setActive(bool active)
	{
		base.setActive(active);
		if(fire==null){
			fire=transform.GetChild(0).gameObject;
		}
		fire.SetActive(this.active);	
		if(l!=null)
			l.enabled=active;
	}
}
