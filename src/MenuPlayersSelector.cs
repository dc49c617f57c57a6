/*
 * Chooses the game mode from four values: 0 is one player, 1 is two players, and 2 and 3 are the
 * same counts with playingPRO set. Values 2 and 3 are reachable only when both allCollectibles and
 * gameCompleted are set. Each accepted left or right step calls changeValue, which stores the
 * player count in PlayerPrefs, sets playingPRO, saves the settings and relabels the text.
 */
using UnityEngine;

public class MenuPlayersSelector : MonoBehaviour {
	private Animator anim;
	public bool active;
	public int actualValue;
	public float minValue = 0;
	public float maxValue = 1.0f;
	public float minPos = 0;
	public float maxPos = 1.71f;
	public float speed;
	public float auxY;
	public TextMesh text;
	public GameObject leftArrow;
	public GameObject rightArrow;

	public float timeDelay = 0.3f;
	public float actualTimeDelay;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		changeValue ();
		actualValue = 0;
		actualTimeDelay = timeDelay;

	}
	
	// Update is called once per frame
	void Update () {
		if (active) {
			actualTimeDelay -= Time.deltaTime;
			// In the locked range 0..1, value 1 is the last entry and hides the right arrow; in
			// the unlocked range 0..3, value 3 does.
			if(!Loader.currentSettings.allCollectibles || !Loader.currentSettings.gameCompleted)
			{

				switch(actualValue){
				case 0:
					firstOption();
					break;
				case 1:
					lastOption();
					break;
				default:
					middleOption();
					break;
				}
			}

			else{
				switch(actualValue){
				case 0:
					firstOption();
					break;
				case 3:
					lastOption();
					break;
				default:
					middleOption();
					break;
				}
			}

			// Input is accepted once actualTimeDelay, counted down by Time.deltaTime, reaches 0.
			// Each step restarts it at timeDelay, so a held direction steps about once every 0.3
			// s.
			if(actualTimeDelay <= 0){


				if(jInput.GetAxis(Mapper.InputArray[jKeys.LEFT]) > 0.3f){
					if(actualValue > 0){
						actualValue --;
						changeValue();
						actualTimeDelay = timeDelay;
					}
				}
				else if(jInput.GetAxis(Mapper.InputArray[jKeys.RIGHT]) > 0.3f){
					if(actualValue < 3){
						actualValue ++;
						if(!Loader.currentSettings.allCollectibles || !Loader.currentSettings.gameCompleted)
						{
							// When locked, stepping right from 1 gives 2, which is clamped back to
							// 1 and saved again.
							if(actualValue > 1)
							{
								actualValue = 1;
							}
						}
						changeValue();
						actualTimeDelay = timeDelay;
					}
				}
			}
		}
	}

	public void activate(bool active, float initialValue, float height){
		if (this.active == true && active == false)
			anim.SetTrigger ("out");

		this.active = active;	
		if (active) {
			auxY = height;
			anim.SetTrigger (active ? "in" : "out");
			float auxPos = initialValue * maxPos / maxValue;

		}

	}


	public void changeValue(){
		// Example: value 3 gives 2 players and the key "txtMenuJugar2PAU"; value 0 gives 1 player
		// and "txtMenuJugar1P".
		int auxNumPlayers =  (actualValue == 0 || actualValue == 2) ? 1 : 2;
		PlayerPrefs.SetInt("numberPlayers", auxNumPlayers);

		switch (actualValue) {
		case 0:
		case 1:
			text.text = LocalizationManager.getText("txtMenuJugar" +  PlayerPrefs.GetInt("numberPlayers") + "P");
			Loader.currentSettings.playingPRO = false;
			Loader.saveSettings(Loader.currentSettings);
			break;
		case 2:
		case 3:
			text.text = LocalizationManager.getText("txtMenuJugar" +  PlayerPrefs.GetInt("numberPlayers") + "PAU");
			Loader.currentSettings.playingPRO = true;
			Loader.saveSettings(Loader.currentSettings);
			break;
		}
	}


	public void firstOption(){
		leftArrow.SetActive (false);
		rightArrow.SetActive (true);
	}

	public void middleOption(){
		leftArrow.SetActive (true);
		rightArrow.SetActive (true);
	}

	public void lastOption(){
		leftArrow.SetActive (true);
		rightArrow.SetActive (false);
	}
}
