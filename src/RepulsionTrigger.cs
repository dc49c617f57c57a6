using UnityEngine;

/// <summary>
/// Clase que define el comportamiento del trigger de colision que contiene la hoja de Coliflor
/// Revisar jerarquia de objetos del coliflor para colocar el script.
/// NOTA: problema con este trigger, al desactivar el PJ, si no ha caido del trigger, no 
/// funciona el ontrigger exit al porder el player.
/// </summary>
public class RepulsionTrigger : MonoBehaviour {
	
	public GameObject padre;
	float diffY;
	
	void Start () {
		padre = transform.parent.gameObject;
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		CheckCollision(other);
	}
	
	void OnTriggerStay(Collider other)
	{
		CheckCollision(other);
	}
	
	void OnTriggerExit(Collider other)
	{
		CheckCollisionSalir(other);
	}
	
	void CheckCollision(Collider other)
	{
		diffY = 0f;
		// si el player es broccoli y el script es de la cebolla tiene que rerpelerlo y viceversa.
		if(other.gameObject.name == "ONION" && tag == "RepulsionOnion" )
		{
		   return;
		}
		if(other.gameObject.name == "BROCCOLI" && tag == "RepulsionBroccoli" )
		{
		   return;
		}
		if(other.gameObject.name == "ONION" || other.gameObject.name == "BROCCOLI")
		{
			// Repulsion applies only when the player is more than 0.6 above the parent, for
			// example standing on top of it, and only if at least one player is grounded.
			diffY = other.transform.position.y - padre.transform.position.y;
			if(diffY > 0.6f)
			{
                if(gameManager.instance.playerOne.controller.isGrounded || gameManager.instance.playerTwo.controller.isGrounded)
				{
					RepulsePlayer(other);
				}
			}
		}
	}
	void RepulsePlayer(Collider other)
	{
		if(other.GetComponent<CharacterController>().enabled)
		{
			// The push is a fixed 0.1 per physics callback along the player's own forward
			// direction, not away from the parent.
			Vector3 forceToMove = other.transform.forward * 0.1f;
			other.GetComponent<CharacterController>().Move(forceToMove);
			if(other.GetComponent<basePlayerController>() != null)
			{
				other.GetComponent<basePlayerController>().isRepulsed = true;
			}
		}
	}
	
	/// <summary>
	/// isRepulsed is cleared only on exit. A player disabled while still inside the trigger keeps
	/// the flag.
	/// </summary>
	void CheckCollisionSalir(Collider other)
	{
		if(other.GetComponent<basePlayerController>() != null)
		{
			other.GetComponent<basePlayerController>().isRepulsed = false;
		}
	}

}
