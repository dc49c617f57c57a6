using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Drives the boss stage: spawns chili patrols until they run out, then exposes a random pull
/// trigger, with single chilis trickling in while a trigger is out.
/// </summary>
public class stageChiliController : externalActivationInterface {

    public List<PullTriggerController> pullTriggersAux;
    /// <summary>
    /// Consumed as triggers are exposed; setActive reassigns it to the same list object as
    /// pullTriggersAux, so removals also shrink pullTriggersAux.
    /// </summary>
    public List<PullTriggerController> pullTriggers;
    public List<IABase> listaChilis = new List<IABase>();
    public List<GameObject> chilisSpawnPoints = new List<GameObject>();

    public fireChiliBoss _fireChiliBoss;

    public int chilisPorPatrulla;
    public int chilisPorPatrullaBase = 4;

    public int patrullasRestantes;
    public int patrullasRestantesBase = 2;

    /// <summary>
    /// Starts true, so nothing spawns in patrol mode until some other code sets it false.
    /// </summary>
    [HideInInspector]
    public bool isTriggerFuera = true;
    public GameObject posSpawn1;

    public bool isChiliBossFighting;

    public bool invokeChilisMecanismo;
    public float timeWaitHordaMecanismo = 10f;
    public float timeWaitHordaMecanismoAux;

    public float modificadorTiempoSpawnHorda;
    public int modificadorHorda = 1;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (!active) {
            return;
        }

        checkStates();
        // Destroyed chilis compare equal to null under Unity's overloaded equality, so this prunes
        // dead ones and lets the empty-list check fire.
        listaChilis.RemoveAll(item => item == null);
    }


    //Funciones Públicas:
    public override void setActive(bool active, int stepNumber = -1, int player = -1){
		base.setActive(active, stepNumber, player);
        // Calls the base a second time with default step and player values.
        base.setActive(active);

        pullTriggers = pullTriggersAux;

        if (this.active) {
            activarPullTrigger();
        }
        else {
            desactivarPullTrigger(); 
        }
    }





    //Funciones Privadas
    private void checkStates(){

        // Patrol mode: a new patrol is only sent once every chili is gone; when none remain and
        // the boss is not WALKING, another trigger is exposed.
        if(listaChilis.Count == 0 && !isTriggerFuera){

            if(patrullasRestantes != 0)
            {
                patrullasRestantes--;
                ChiliSpawn();
            }
            
            else{

                //Condicion para que salga el jefe final
                if (_fireChiliBoss.boss.stateChili != (int)maestroState.WALKING)
                {
                    activarPullTrigger();
                }
            }
        }
        //Mecanismo de la Horda
        else if (isTriggerFuera && !isChiliBossFighting && Time.time > timeWaitHordaMecanismo + timeWaitHordaMecanismoAux - modificadorTiempoSpawnHorda && listaChilis.Count < 10 )
        {
            hordasMecanismo();
        }
    }

    //Cuando se activa el mecanismo de hordas de los chilis, este método se encarga de hacer aparecer un chili
    private void hordasMecanismo(){

        //Se crea la patrulla de chilis que aparecerán
        GameObject goPadre = new GameObject();
		goPadre.name = "Patrol";
		PatrolBean script = goPadre.AddComponent<PatrolBean>();

		//Se crea el chili de la horda en una posición aleatoria del mapa
		Vector3 posicionsSpawn = chilisSpawnPoints[Random.Range(0,chilisSpawnPoints.Count)].transform.position;
        AddEnemyToPatrol("CHILI", goPadre, script,posicionsSpawn);

        script.setActive(true);
		script.addEnemiesPatrol();
		script.setEnemiesAttacking();

		// Restarting the timer here rather than before spawning is harmless since nothing in
		// between depends on it.
		timeWaitHordaMecanismoAux = Time.time;


        Debug.Log("hordasMecanismo");
    }

    private void activarPullTrigger(){
        // Throws if every trigger has already been removed from the list.
        int pullTriggerIndex = Random.Range(0,pullTriggers.Count);
        PullTriggerController trigger = pullTriggers[pullTriggerIndex];

		//Se activa el PullTrigger así como su vignette
        trigger.gameObject.SetActive(true);
        trigger.vignettePropia.setActive(true);

        trigger.transform.parent.GetComponent<PlatformController>().setActive(true);

        _fireChiliBoss.trigger = trigger;
		isTriggerFuera = true;

        pullTriggers.Remove(trigger);

        // Shortens the horde interval for the rest of the stage; never reset here.
        modificadorTiempoSpawnHorda += 1;
    }

    private void desactivarPullTrigger(){
        // Only touches triggers still in the list, so ones already exposed keep their platforms
        // active.
        foreach (PullTriggerController item in pullTriggers){
            if(item.transform.parent.GetComponent<PlatformController>().active){
                item.transform.parent.GetComponent<PlatformController>().setActive(false);
            }
        }
    }

    private void ChiliSpawn(){

        //Se crea la patrulla de chilis que aparecerán
        GameObject goPadre = new GameObject();
		goPadre.name = "Patrol";
		PatrolBean script = goPadre.AddComponent<PatrolBean>();

		//Se crea cada chili de la horda, además, se establece cada chili en una posición aleatoria del mapa
		for (int i = 0; i < chilisPorPatrulla; i++) {
			Vector3 posicionsSpawn = chilisSpawnPoints[Random.Range(0,chilisSpawnPoints.Count)].transform.position;
			AddEnemyToPatrol("CHILI", goPadre, script,posicionsSpawn);
		}

		//Una vez se hayan creado la horda completa se activa la patrulla, permite los seguimientos de los chilis y los 
		//activa
		script.setActive(true);
		script.addEnemiesPatrol();
		script.setEnemiesAttacking();
    }

    private void AddEnemyToPatrol(string prefabName, GameObject goRef, PatrolBean script, Vector3 posicionsSpawn){
        Vector3 posicionsSpawnEnAire = posicionsSpawn;
        // Chilis spawn at fixed height 31 above the chosen point's x and z, and drop from the air.
        posicionsSpawnEnAire.y = 31f;

        IABase chili = ((IABase)Instantiate(Resources.Load("prefabs/enemies/" + prefabName, typeof(IABase)), posicionsSpawnEnAire, Quaternion.identity));
        chili.transform.parent = goRef.transform;
        chili.GetComponent<IABase>().patrolPadre = script;
        // Left inactive; the patrol's setActive and setEnemiesAttacking calls that follow are what
        // wake them.
        chili.gameObject.SetActive(false);
        chili.debeMorir = true;
        listaChilis.Add(chili);
    }

    /// <summary>
    /// Each call raises both counts by one, e.g. the first call gives 4+2=6 chilis per patrol and
    /// 2+2=4 patrols.
    /// </summary>
    public void startNuevaHorda(){
        modificadorHorda += 1;

        chilisPorPatrulla = (chilisPorPatrullaBase + modificadorHorda);
        patrullasRestantes = (patrullasRestantesBase + modificadorHorda);
    }
}
