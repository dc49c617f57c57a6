/*
 * Base component for objects switched on or off by other game objects. The one-flag setActive
 * applies the flag at once and plays audioClip on activation. The step versions gather distinct
 * step numbers and apply the flag only once activationSteps of them have arrived. When
 * deactivateObj is set, the GameObject's own active state follows the flag. It also offers audio
 * helpers on realAudio and particle spawning parented to this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class externalActivationInterface : MonoBehaviour {
	
	public int number;
	
	public bool deactivateObj;
	public bool active;
	public int activationSteps;
    public List<int> stepsCompleted;

	public VirtualAudioSource_NormalizedMultiSources realAudio; 	//audio que el objeto lanza
	public Object audioClip;
	
	// Use this for initialization
	void Start () {
		// The step methods also create this list, in case they run before Start.
		stepsCompleted = new List<int>();
	}

    public virtual void setActive(bool active)
    {
        this.active = active;

		if (realAudio != null && audioClip != null && active)
        {
			playFx(audioClip);
		}
		
		if(deactivateObj)
		   gameObject.SetActive(active);



	}
	
	public virtual void setActive(bool active, int stepNumber)
	{
			if(stepsCompleted == null)
			{
				stepsCompleted = new List<int>();
			}
			
			if(!stepsCompleted.Exists(i => stepNumber == i))
			{
                Debug.Log("adding ->" + stepNumber);
				stepsCompleted.Add(stepNumber);
			}
			
			// For example, with activationSteps 3, steps 1, 1, 2 leave two entries and change
			// nothing; step 3 then applies the flag. A value of 0 applies on the first call.
			if(activationSteps <= stepsCompleted.Count)
			{
				this.active = active;
				
				
				if(deactivateObj)
					gameObject.SetActive(active);
			}
	}

	public virtual void setActive(bool active, int stepNumber, int player)
	{
			if(stepsCompleted == null)
			{
				stepsCompleted = new List<int>();
			}
			
			if(!stepsCompleted.Exists(i => stepNumber == i))
			{
				stepsCompleted.Add(stepNumber);
			}
			
			if(activationSteps <= stepsCompleted.Count)
			{
				this.active = active;
				
				
				if(deactivateObj)
					gameObject.SetActive(active);
			}
	}

	
	public void playFx(Object o)
	{
		if( realAudio != null && o != null) {
			realAudio.mySource.clip = o as AudioClip;
			realAudio.mySource.loop = false;
			// Only starts playback when nothing is playing; playFxNow stops first so its clip
			// always starts.
			if (!realAudio.isPlaying)
				realAudio.Play ();
		} 
	}

	public void playFxLoop(Object o)
	{
		if( realAudio != null && o != null) {
			realAudio.mySource.clip = o as AudioClip;
			realAudio.mySource.loop = true;

			if (!realAudio.isPlaying)
				realAudio.Play ();
		} 
	}

	public void playFxNow(Object o)
	{
		if( realAudio != null && o != null) {
			realAudio.mySource.Stop();
			
			realAudio.mySource.clip = o as AudioClip;
			realAudio.mySource.loop = false;
			realAudio.Play ();
		} 
	}
	
	public void stopFx()
	{
		if( realAudio != null) {
			realAudio.mySource.Stop();
			realAudio.mySource.loop = false;
		} 
	}
	
	public GameObject createParticle (Object o)
	{
		if(o != null)
		{
			GameObject prefab = o as GameObject;
			
			Vector3 pos = transform.position;			
			Quaternion rotation = this.transform.rotation;
			
			GameObject go = Instantiate(o, pos, rotation) as GameObject;
			go.transform.parent = this.transform;
			
			// The prefab's own local offset and rotation are added after parenting, so they apply
			// relative to this object.
			go.transform.localPosition += prefab.transform.localPosition;
			go.transform.localRotation *= prefab.transform.localRotation;
			
			return go;
		}
		return null;
	}

	public GameObject createParticleDamage(Object o)
	{
		if(o != null)
		{
			int porcentajeFuego = 100; //de 0 a 100 porcentaje de lanzar Texto o fuego
			
			int roll =  Random.Range(0, 100);
			
			// With the percentage at 100 and rolls from 0 to 99, every roll passes.
			if(roll < porcentajeFuego) // lo lanzo
			{
				bool isEnemieFire = tag == "enemie" ? true : false;
				GameObject go = createParticle(o);
				// Objects tagged enemie pick from the enemies texture folder, all others from
				// player.
				string nameDir = "imgs/interface/" + (isEnemieFire ? "enemies" : "player");
				Texture[] textures = Resources.LoadAll<Texture>(nameDir);
				go.GetComponent<Renderer>().material.mainTexture = textures[Random.Range(0, textures.Length)];
				return go;
			}
		}
		return null;
	}
}
