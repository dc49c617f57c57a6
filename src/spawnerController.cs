using UnityEngine;



public class spawnerController : externalActivationInterface {

	/// <summary>
	/// Holds the time of the last spawn; the Inspector value only counts as an initial offset,
	/// turned into an absolute time in Start.
	/// </summary>
	public float timeWaitAux;

	public float timeWait;
	// Use this for initialization
	void Start () {
		timeWaitAux = Time.time + timeWaitAux;
	}

	public enemieType prefabName;
	/// <summary>
	/// Activating restarts the timer, so the first enemy appears timeWait seconds after activation
	/// rather than at once.
	/// </summary>
	public override void setActive(bool active, int stepNumber = -1, int player = -1){
		base.setActive(active, stepNumber, player);
		if (active){
			timeWaitAux = Time.time;
		}
	}

	// Update is called once per frame
	void Update () {
		// With timeWait 5 and activation at t=10, the first spawn happens once Time.time passes
		// 15.
		if (active && Time.time > timeWait + timeWaitAux) {
			hordasMecanismo ();
		}
	}
	
	//Cuando se activa el mecanismo de hordas, este método se encarga de hacer aparecer un enemigo del tipo indicado
	private void hordasMecanismo(){
		
		//Se renueva el temporizador de espera entre horda y horda
		timeWaitAux = Time.time;

		//Se crea la patrulla del enemigo que aparecerá
		GameObject goPadre = new GameObject ();
		goPadre.name = "Patrol";
		PatrolBean script = goPadre.AddComponent<PatrolBean> ();

		// Loads the prefab by enum name, so a file named exactly as the enemieType value must
		// exist under Resources/prefabs/enemies.
		GameObject enemy = ((GameObject)Instantiate (Resources.Load ("prefabs/enemies/"+ prefabName), transform.position, Quaternion.identity));
		
		enemy.transform.parent = goPadre.transform;
		script.setActive (true);
		script.addEnemiesPatrol ();
		script.setEnemiesAttacking ();
	}
}
