/*
 * Reacts only while the coliflor is rolling and this trigger touches a layer-12 platform. A
 * forward raycast against that layer finds the wall.
 */
using UnityEngine;
/// <summary>
/// Clase para detectar choques (colisiones con cara)
/// </summary>
public class coliflorColisionPared : MonoBehaviour 
{
	public IAColiflor coliflor;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "platform" && other.gameObject.layer == 12 && coliflor.isRodando)
		{
			RaycastHit hit;
			int layerMask = 1<<12;
			if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, layerMask))
			{
				Debug.DrawLine(transform.position, (transform.forward * 50), Color.white);
				Debug.DrawLine(hit.normal, hit.transform.forward * 10, Color.magenta);
				Debug.Log("NAME -> "+hit.transform.name);
				// The angle is 0 when the wall faces the coliflor head-on. Below anguloChoque, it
				// is pushed along the wall normal for one second and its roll ends stunned.
				float angle = Vector3.Angle(-transform.forward, hit.normal);
				Debug.Log("Angulo -> "+angle);
				if(angle < coliflor.anguloChoque )
				{
					coliflor.pushDirection = hit.normal * 10f;
					coliflor.timePushAux = Time.time + 1f;
					coliflor.pushed_bool = true;
					coliflor.finRodarStun();
				}
			}
		}
	}
}
