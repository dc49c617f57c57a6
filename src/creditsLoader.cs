/*
 * Runs when the credits trigger fires: it first checks level-10 achievements, then flags a
 * cinematic, loads the credits scene, hides both players and saves the settings with the game
 * marked complete. The achievement pass runs before the save, so the co-op and pro flags it sets
 * get persisted.
 */
using UnityEngine;

public class creditsLoader : externalActivationInterface {
	public override void setActive (bool active, int stepNumber, int player) {

		AchievementsLvl10 ();


		
		lvlManagerController.isInCinematic = true;
		gameObject.SetActive (true);
		PlayerPrefs.SetInt ("credits", 1);
		Application.LoadLevel ("credits");
		gameManager.instance.playerTwo.gameObject.SetActive (false);
        gameManager.instance.playerOne.gameObject.SetActive(false);
        Loader.currentSettings.gameCompleted = true;
        Loader.saveSettings(Loader.currentSettings);
	}


		void AchievementsLvl10 () {
		int lvl = 10;

			// lvl is fixed at 10, so the level 2 and 9 exclusion never applies and noDamage alone
			// decides.
			if(lvl != 2 && lvl != 9 && lvlManagerController.noDamage){
				SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_UNTOUCHABLE);
			}
			if(lvlManagerController.noDeath){
				Debug.Log("LOGRO DE NO MORIR");
				SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_INMORTAL);
			}
			SteamManager.UnlockAchievement ((SteamManager.NameAchievements)lvl);
			
			// With maxLevelOpen 10 this gives 68. Each collected item adds 2, so 16 of them reach
			// 100.
			float completion = Loader.currentSettings.maxLevelOpen * 6.8f;
			for (int i = 0; i < Loader.currentSettings.collectibles.Count; i++) {
				completion += Loader.currentSettings.collectibles[i] ? 2 : 0;
			}
			if(completion >= 100){
				SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_COMPLETIONIST);
			}
			
			if (!gameManager.instance.isOnePlayerMode) {
				// Index lvl - 1 is slot 9. The loop then needs all slots 0 to 9 set.
				Loader.currentSettings.playedinCOOP[lvl - 1] = true;
				bool allplayedInCoop = true;
				for (int i = 0; i < 10; i++) {
					if(Loader.currentSettings.playedinCOOP[i] == false){
						allplayedInCoop = false;
						break;
					}
				}
				if(allplayedInCoop){
					SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_BROSTOTHEEND);
				}
			}
			
			if (gameManager.ProMode) {
				Loader.currentSettings.playedinPRO[lvl - 1] = true;
				bool allplayedInPro = true;
				for (int i = 0; i < 10; i++) {
					if(Loader.currentSettings.playedinPRO[i] == false){
						allplayedInPro = false;
						break;
					}
				}
				if(allplayedInPro){
					SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_IMAPRO);
				}
			}
		}
	}
