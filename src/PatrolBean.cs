/*
 * Groups the enemies placed as child objects of a patrol and switches them on and off together
 * with the patrol. setActive registers the patrol with lvlManagerController when it is activated
 * and collects the children into listadoEnemigos if the list is empty. It then mirrors the active
 * flag onto each enemy and snapshots their positions into resetPos, which Reset later restores.
 * setEnemiesAttacking hands the enemies to combatManager and puts each one into attack state.
 * CheckEnemiesPatrol retires the patrol once every enemy's life is zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatrolBean: externalActivationInterface
{
    /// <summary>
    /// Filled from the children in hierarchy order, index for index with types.
    /// </summary>
    public  List<IABase> listadoEnemigos;
    public bool canPath;
    public  List<Vector3> resetPos;
    protected List<enemieType> types;
    public patrolState state;
    public bool forceEnemiesToAttack;
    public float tiempoCambiarObjetivo = 10f;

    override public void setActive(bool active, int stepNumber, int player)
    {
        base.setActive(active, stepNumber, player);
        // This overload forwards to the single-bool overload so the patrol logic runs. The
        // (active, number) overload only calls the base.
        this.setActive(active);
    }

    override public void setActive(bool active, int number)
    {
        base.setActive(active, number);
    }

    override public void setActive(bool active)
    {
        base.setActive(active);
        if (active)
        {
            // Registration happens on each activation, while removal only happens in
            // CheckEnemiesPatrol.
            lvlManagerController.addActivePatrol(this);
        }

        // Enemies are collected on demand when the list is empty and there are children to collect;
        // addEnemiesPatrol calls setActive again, so this path runs twice.
        if ((listadoEnemigos == null || listadoEnemigos.Count == 0) && transform.childCount > 0)
        {
            addEnemiesPatrol();
        }


        if (listadoEnemigos != null)
        {
            // resetPos is rebuilt on every call and skips null enemies, so it can end up shorter
            // than listadoEnemigos.
            resetPos = new List<Vector3>();
            foreach (IABase enemie in listadoEnemigos)
            {
                if (enemie != null)
                {
                    // Enemies take this.active, the flag left by the base call, rather than the
                    // parameter directly.
                    enemie.gameObject.SetActive(this.active);
                    enemie.setActive(this.active);
                    resetPos.Add(enemie.transform.position);
                }
            }
        }

        if (this.forceEnemiesToAttack)
        {
            setEnemiesAttacking();
        }
    }

    public void Reset()
    {
        for (int i = 0; i < listadoEnemigos.Count; i++)
        {
            // Positions are restored only when resetPos covers every enemy. If a null enemy made
            // it shorter, no enemy is moved, but setActive still runs.
            if (listadoEnemigos[i] != null && resetPos.Count >= listadoEnemigos.Count)
            {
                listadoEnemigos[i].transform.position = resetPos[i];
                listadoEnemigos[i].reset();
            }
        }
        // Reactivating re-registers the patrol and recaptures resetPos from the restored
        // positions.
        setActive(true);
    }

    public void Start()
    {
        if (listadoEnemigos == null || listadoEnemigos.Count == 0)
        {
            addEnemiesPatrol();
        }
        Debug.Log("Patrulla nombre -> " + name);
    }

    public void addEnemiesPatrol()
    {
        this.listadoEnemigos = new List<IABase>();
        types = new List<enemieType>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            listadoEnemigos.Add(transform.GetChild(i).GetComponent<IABase>());
            types.Add(listadoEnemigos[i].type);
        }
        // The list is now non-empty, so the nested setActive skips collection and the recursion
        // stops after this one call.
        setActive(this.active);
    }

    public void setEnemiesAttacking()
    {
        this.state = patrolState.attacking;
        combatManager.addEnemies(listadoEnemigos);
        combatManager.instance.isCombatActive = true;

        for (int i = 0; i < listadoEnemigos.Count; i++)
        {
            if (listadoEnemigos[i] != null)
            {
                listadoEnemigos[i].state = enemieState.ATTACKING;
                // The parameterless variant aims every enemy at combatManager.instance.onion's
                // GameObject.
                listadoEnemigos[i].target = combatManager.instance.onion.gameObject;

                listadoEnemigos[i].sawEnemieGroup();
                listadoEnemigos[i].enemieSeen = true;
                listadoEnemigos[i].canMove = true;
                // The check compares the exact type, so subclasses of IAChili do not get random
                // target selection.
                if (listadoEnemigos[i].GetType() == typeof(IAChili))
                {
                    listadoEnemigos[i].GetComponent<IAChili>().SelectTargetChiliRandom();
                }
            }
        }

        combatManager.instance.firstTime = true;
        combatManager.checkEnemiesState();
        combatManager.instance.timeCheckEnemiesPathAux = 0f;
    }

    /// <summary>
    /// Same steps as the parameterless version, except that each enemy targets the given object.
    /// </summary>
    public void setEnemiesAttacking(GameObject target)
    {
        this.state = patrolState.attacking;
        combatManager.addEnemies(listadoEnemigos);
        combatManager.instance.isCombatActive = true;

        for (int i = 0; i < listadoEnemigos.Count; i++)
        {
            if (listadoEnemigos[i] != null)
            {
                listadoEnemigos[i].state = enemieState.ATTACKING;
                listadoEnemigos[i].target = target;

                listadoEnemigos[i].sawEnemieGroup();
                listadoEnemigos[i].enemieSeen = true;
                listadoEnemigos[i].canMove = true;
                if (listadoEnemigos[i].GetType() == typeof(IAChili))
                {
                    listadoEnemigos[i].GetComponent<IAChili>().SelectTargetChiliRandom();
                }
            }
        }

        combatManager.instance.firstTime = true;
        combatManager.checkEnemiesState();
        combatManager.instance.timeCheckEnemiesPathAux = 0f;
    }

    public void CheckEnemiesPatrol()
    {
        int numZeroLife = 0;
        foreach (IABase enemie in listadoEnemigos)
        {
            // An enemy counts as dead only at exactly zero life.
            if (enemie.actualLife == 0)
            {
                numZeroLife++;
            }
        }
        // For example, with three enemies all at zero, the patrol deregisters, triggers
        // ActivateObjects for itself and deactivates. An empty list also satisfies 0 == 0.
        if (listadoEnemigos.Count == numZeroLife)
        {
            lvlManagerController.removeActivePatrol(this);
            lvlManagerController.ActivateObjects(this.gameObject, true);
            this.gameObject.SetActive(false);
        }
    }
}
