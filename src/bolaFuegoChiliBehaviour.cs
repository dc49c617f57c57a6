using UnityEngine;

/// <summary>
/// Logica de las bolas de fuego del chili
/// </summary>
public class bolaFuegoChiliBehaviour : MonoBehaviour {
	protected int damageBola = 2;
	protected float tiempoVida = 10f;
	protected float tiempoVidaActual = 0f;
	
	public GameObject padre;
	
	//-------------------------------------------------------------------------------------
	void Start () {
		GetComponent<ParticleSystem>().Clear(false);
		GetComponent<ParticleSystem>().time = 0f;
		GetComponent<ParticleSystem>().Play();
	}
	
	void Update(){
		tiempoVidaActual+= Time.deltaTime;

		// The fireball is destroyed after 10 seconds if it hits nothing. It moves at 7 units per
		// second.
		if(tiempoVidaActual > tiempoVida){
			Destroy(gameObject);
		}

		transform.position += transform.forward*7f*Time.deltaTime;
	}

	void OnTriggerEnter(Collider other){
		// The fireball passes through enemies and objects named "repulsion". Anything else, player
		// or not, destroys it.
		if(other.gameObject.tag != "enemie" && other.name !="repulsion" ){
			if(other.gameObject.tag == "player")
			{
				Vector3 dir = Vector3.Normalize(this.transform.position-other.transform.position);
				other.transform.LookAt(new Vector3(this.transform.position.x,other.transform.position.y,this.transform.position.z));
				// Only a player not controlled by the AI gets the small knockback away from the
				// fireball; an AI-controlled player gets zero.
				other.gameObject.SendMessage("hardDamaged", new damageStruct (padre,damageBola, dir * (other.GetComponent<basePlayerController>().mode != controllingMode.IA? -0.1f:0f), true,true,false), SendMessageOptions.DontRequireReceiver);
			}
			Destroy(gameObject);
		}
	}
}
