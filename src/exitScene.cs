/*
 * Ends a level when activated. It fades in its own material while a timer runs, and after
 * waitForText and then textDuration seconds it shows the loading plane once. For LEVELnn scenes it
 * opens the next level, awards level and run achievements, saves settings and loads the next level
 * three seconds later; in other scenes it loads the menu. Activation through either setActive
 * override restarts the timer and step.
 */
using UnityEngine;

public class exitScene : externalActivationInterface {
	public bool fadeIn = false;
	public GameObject loadingPlane;
	public float waitForText;
	public float fadeDuration;
	public float textDuration;
	public float timeAux;
	private Color transpFactorText;
	private Color transpFactorTitle;
	public int step = 0;
	private TextMesh title,text;
	private bool callDone = false;
	/// <summary>
	/// Set only from a LEVEL scene name, then read by ChangeLevel.
	/// </summary>
	private string levelToLoad = string.Empty;

	void OnEnable()
	{
		// Re-enabling runs the sequence again, since callDone and step start over.
		callDone = false;
		step = 0;
		GetComponent<Renderer> ().material.color = transpFactorText;
		setActive(active);
	}

	void Update()
	{
		if (active) {
			// Alpha grows by 1 every waitForText seconds; for example, with waitForText 2 it goes
			// from 0 to 1 in two seconds.
			transpFactorText.a += Time.deltaTime / waitForText;
			GetComponent<Renderer>().material.color = transpFactorText;
			
			if(transpFactorText.a < 0)
				transpFactorText.a = 0;
			
			if(Time.time > timeAux)
			{
				// The first deadline is waitForText. Passing it moves step to 1 and waits
				// textDuration; passing that makes step 2 and triggers loading just once, guarded
				// by callDone.
				timeAux = Time.time + (step == 0 ? textDuration : fadeDuration);
				step ++;
				if(step > 1 && !callDone)
				{
					loadingPlane.SetActive(true);
					callDone = true;
					if(Application.loadedLevelName.Contains("LEVEL"))
					{
                        // Reads the two digits after LEVEL, so LEVEL03 gives 3; if they don't
                        // parse, actInt stays 0.
                        string act = Application.loadedLevelName.Substring(5, 2);
                        int actInt = 0;
                        int.TryParse(act, out actInt);

                        int nextLevel = actInt + 1;
                        Loader.currentSettings.actualLevelOpen = nextLevel;
                        // maxLevelOpen only grows: it keeps the larger of its value and nextLevel.
                        Loader.currentSettings.maxLevelOpen = Loader.currentSettings.maxLevelOpen >= nextLevel ? Loader.currentSettings.maxLevelOpen : nextLevel;

                        //Logros con un nivel
                        if (actInt == 1 && lvlManagerController.pacifista)
                        {
                            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_PACIFIST);
                        }

                        if (actInt != 2 && actInt != 9 && lvlManagerController.noDamage)
                        {
                            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_UNTOUCHABLE);
                        }

                        if (lvlManagerController.noDeath)
                        {
                            Debug.Log("LOGRO DE NO MORIR");
                            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_INMORTAL);
                        }

                        if (actInt == 4 || actInt == 6)
                        {
                            if (!lvlManagerController.cauliflowerDamage)
                            {
                                SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_IMTOOFASTFORYOU);
                            }
                        }

                        // Unlocks the achievement whose enum value equals the level number.
                        SteamManager.UnlockAchievement((SteamManager.NameAchievements)(actInt));

                        if (!gameManager.instance.isOnePlayerMode)
                        {
                            // The arrays are zero-based, so level 3 marks index 2; the loop below
                            // needs all of the first ten entries set.
                            Loader.currentSettings.playedinCOOP[actInt - 1] = true;

                            bool doneAllLevels = true;

                            for (int i = 0; i < 10; i++)
                            {
                                if (!Loader.currentSettings.playedinCOOP[i])
                                {
                                    doneAllLevels = false;
                                    break;
                                }
                            }

                            if (doneAllLevels)
                            {
                                SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_BROSTOTHEEND);
                            }
                        }                        

                        if (gameManager.ProMode)
                        {
                            // Same bookkeeping as co-op but for PRO mode, unlocking its own
                            // achievement when all ten are done.
                            Loader.currentSettings.playedinPRO[actInt - 1] = true;

                            bool doneAllLevels = true;

                            for (int i = 0; i < 10; i++)
                            {
                                if (!Loader.currentSettings.playedinPRO[i])
                                {
                                    doneAllLevels = false;
                                    break;
                                }
                            }

                            if (doneAllLevels)
                            {
                                SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_IMAPRO);
                            }
                        }

                        // Saved once the level's flags (co-op, PRO) are set too.
                        Loader.saveSettings(Loader.currentSettings);
						Debug.Log("MaxLevelOpen: " + Loader.currentSettings.maxLevelOpen);
						// Two-digit name of the next level; for example, actInt 3 gives LEVEL04.
						levelToLoad = "LEVEL" + (actInt + 1).ToString("00");
						// Leaves the loading plane on screen for three seconds before the async
						// load starts.
						Invoke("ChangeLevel",3f);
					}
					else
					{
						Application.LoadLevelAsync("menu");
					}
				}
			}
		
		}
	}

	public override void setActive(bool active, int stepNumber, int player)
	{
		// Calls the single-flag base version, so no step counting applies here. The timer restarts
		// so the sequence begins anew.
		base.setActive (active);
		timeAux = Time.time + waitForText;
		step = 0;
	}

	public override void setActive (bool _active)
	{
		base.setActive (_active);
		
		timeAux = Time.time + waitForText;
		step = 0;
	}

	void ChangeLevel()
	{
		Application.LoadLevelAsync(levelToLoad);
	}
}
