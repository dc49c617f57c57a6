/*
 * Handles a collectible that a human-controlled player picks up. Start hides it if its slot is
 * already marked collected. Picking it shows particles and marks the slot in the saved settings.
 * It then checks completion and collection achievements and saves the settings.
 */
using UnityEngine;

public class collectibleController : MonoBehaviour {

	public int collectibleNumber;
	public GameObject particlesPicKUp;
	
	void Start(){
		// Slots are indexed by collectibleNumber, which must be within the settings list.
		if(Loader.currentSettings.collectibles[collectibleNumber]){
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "player"&&other.gameObject.GetComponent<basePlayerController>().mode!=controllingMode.IA) {
			pickItem();
		}
	}
	
	public void pickItem() {
        int collectedCount = 0;
		particlesShow ();
		GetComponent<Animator>().SetTrigger ("pickUp");
        lvlManagerController.picked(collectibleNumber);
        Loader.currentSettings.collectibles[collectibleNumber] = true;
        // Completion adds 6.8 per open level and 2 per collected item, e.g. 10 levels give 68 and
        // 16 items give 32, reaching 100.
        float completionScore = Loader.currentSettings.maxLevelOpen * 6.8f;
        for (int i = 0; i < Loader.currentSettings.collectibles.Count; i++)
        {
            completionScore=completionScore+(Loader.currentSettings.collectibles[i] ? 2 : 0);
        }
        
        if (completionScore >= 100 && Loader.currentSettings.gameCompleted == true)
        {
            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_COMPLETIONIST);
        }
        bool allCollected = true;
        for (int i = 0; i < Loader.currentSettings.collectibles.Count; i++)
        {
            if (!Loader.currentSettings.collectibles[i])
            {
                allCollected = false;
            }
            else
            {
                collectedCount++;
            }
        }
        
        if (allCollected)
        {
            Loader.currentSettings.allCollectibles = true;
            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_VENERABLE);
        }
        else
        {
            int tier = 0;
            // Integer thresholds: with 20 slots, more than 15 collected gives tier 3, more than 10
            // tier 2 and more than 5 tier 1. Five or fewer unlocks nothing.
            if (collectedCount > Loader.currentSettings.collectibles.Count * 3 / 4)
            {
                tier = 3;
            }
            else if (collectedCount > Loader.currentSettings.collectibles.Count * 2 / 4)
            {
                tier = 2;
            }
            else if (collectedCount > Loader.currentSettings.collectibles.Count * 1 / 4)
            {
                tier = 1;
            }
            switch (tier)
            {
                case 1:
                    SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_APRENTTICE);
                    break;
                case 2:
                    
                    SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_MASTER);
                    break;
                case 3:
                    
                    SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_WISEMAN);
                    break;
                default:
                    
                    break;
            }
        }
        
		// Saves after every pickup, including the flags set above.
		Loader.saveSettings (Loader.currentSettings);
	}
	
	public void particlesShow(){
		GameObject instParticles = Instantiate(particlesPicKUp, transform.position, Quaternion.identity) as GameObject;
		instParticles.transform.localPosition = instParticles.transform.localPosition + new Vector3 (0, 0.5f, 0);
	}
	
}
