using UnityEngine;

public class endCredits : MonoBehaviour {
	public GameObject source1;
	public GameObject source2;

	public GameObject logo1;
	public GameObject logo2;
	public GameObject legalText;

	Color colorAux;
	public float speedFade;

	public bool fadeIn = true;

	public float timeToExit;
	public float timeLogoAux;
	public float timeLogo1;
	public float timeLogo2;

	public bool show;

	public Animator brocoli;
	public Animator onion;

	/// <summary>
	/// The loading plane.
	/// </summary>
	public GameObject loadingPlane;

	void Start(){
		colorAux = Color.black;
		colorAux.a = 0;
		logo1.GetComponent<Renderer>().material.color = colorAux;
		logo2.GetComponent<Renderer>().material.color = colorAux;
	}

	void OnTriggerEnter(){
		if (show)
			return;
		fadeIn = true;
		logo1.SetActive(true);
		// These inspector values are durations, turned into absolute times here; timeLogo2 is
		// counted from the end of logo 1. Only the first trigger counts, so they are turned once.
		timeToExit = Time.time + timeToExit;
		timeLogo1 = Time.time + timeLogo1;
		timeLogo2 = timeLogo1 + timeLogo2;
		show = true;
		brocoli.SetTrigger("stop");
		onion.SetTrigger("stop");
		source1.SetActive(true);
		source2.SetActive(true);
		legalText.SetActive (true);
	}

	void Update()
	{
		if(show){
			colorAux.a +=  Time.deltaTime * speedFade * (fadeIn? 1 : -1);

			if(colorAux.a > 1f)
				colorAux.a = 1f;
			
			if(colorAux.a < 0f)
				colorAux.a = 0f;		

			logo1.GetComponent<Renderer>().material.color = colorAux;
			logo2.GetComponent<Renderer>().material.color = colorAux;

			// Logo 1 fades out at timeLogo1; from 2 seconds later logo 2 fades in.
			if(Time.time > timeLogo1)
					fadeIn = false;
			if(Time.time > timeLogo1+2){
					fadeIn = true;
					logo1.SetActive(false);
					logo2.SetActive(true);
			}

			if(Time.time > timeLogo2){
				if (!loadingPlane.activeInHierarchy)
					loadingPlane.SetActive(true);
			}

			// Loading starts 4 seconds after timeToExit, once: the script stops there.
			if(Time.time > timeToExit+4){
					Application.LoadLevelAsync("menu");				
					enabled = false;
			}
		}
	}
}
