/*
 * While combat is active, every trigger collider tagged enemie that stays in this area and whose
 * IABase target is not the parent player is passed, with that parent, to
 * combatManager.avisarEnemigosRepartidosDosPlayers.
 */
using UnityEngine;

public class detectaEnemigosArea : MonoBehaviour
{
    public basePlayerController parent;
    void OnTriggerStay(Collider other)
    {
        if (combatManager.instance.isCombatActive)
        {
            if (other.isTrigger)
            {
                if (other.tag == "enemie" && other.GetComponent<IABase>() != null && other.GetComponent<IABase>().target != parent.gameObject)
                {
                    combatManager.avisarEnemigosRepartidosDosPlayers(parent, other.GetComponent<IABase>());
                }
            }
        }
    }
}
