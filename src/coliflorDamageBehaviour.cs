/*
 * Any player touching the leaf is turned to face the coliflor and gets a hard, unblockable hit of
 * force damage. The level manager is also flagged.
 */
using UnityEngine;

/// <summary>
/// Clase com ealogica de daño de la hoja del coliflor (bastante recortada)
/// </summary>
public class coliflorDamageBehaviour : MonoBehaviour {
	
	public int force = 3;
	public IAColiflor coliflor;

	public bool isHard;
	public bool isUnblockable;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "player")
		{
			lvlManagerController.cauliflowerDamage = true;

			other.transform.LookAt(coliflor.transform);
			// While rolling, the knockback follows the player's own right vector scaled by
			// empujeGiro. Otherwise it points from the coliflor to the player, scaled by
			// empujeAtaque.
			if(coliflor.IsRodando)
			{
				other.gameObject.SendMessage("hardDamaged", new damageStruct (coliflor.gameObject, force, Vector3.Normalize(other.transform.right) * (coliflor.IsRodando? coliflor.empujeGiro: coliflor.empujeAtaque),true,true,true), SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				other.gameObject.SendMessage("hardDamaged", new damageStruct (coliflor.gameObject, force, Vector3.Normalize(other.transform.position - coliflor.transform.position) * (coliflor.IsRodando? coliflor.empujeGiro: coliflor.empujeAtaque),true,true,true), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
