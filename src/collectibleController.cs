using UnityEngine;

/// <summary>
/// Collectible that stays picked across sessions and unlocks progress achievements.
/// </summary>
public class collectibleController : MonoBehaviour {

	public int collectibleNumber;
	public GameObject particlesPicKUp;
	
	void Start(){
		// Already collected in the saved settings, so hidden at load.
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
        int n = 0;
		particlesShow ();
		GetComponent<Animator>().SetTrigger ("pickUp");
        lvlManagerController.picked(collectibleNumber);
        Loader.currentSettings.collectibles[collectibleNumber] = true;
        // Completion score: 6.8 per open level plus 2 per collectible. Example: 10 levels and 16
        // items give 68 + 32 = 100.
        float audi = Loader.currentSettings.maxLevelOpen * 6.8f;
        for (int n2 = 0; n2 < Loader.currentSettings.collectibles.Count; n2++)
        {
            audi=audi+(Loader.currentSettings.collectibles[n2] ? 2 : 0);
        }
        
        if (audi >= 100 && Loader.currentSettings.gameCompleted == true)
        {
            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_COMPLETIONIST);
        }
        bool flag = true;
        for (int i3 = 0; i3 < Loader.currentSettings.collectibles.Count; i3++)
        {
            if (!Loader.currentSettings.collectibles[i3])
            {
                flag = false;
            }
            else
            {
                n++;
            }
        }
        
        if (flag)
        {
            Loader.currentSettings.allCollectibles = true;
            SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_VENERABLE);
        }
        else
        {
            int i3 = 0;
            // Integer math tiers. With 20 collectibles, more than 15 gives tier 3, more than 10
            // tier 2, and more than 5 tier 1.
            if (n > Loader.currentSettings.collectibles.Count * 3 / 4)
            {
                i3 = 3;
            }
            else if (n > Loader.currentSettings.collectibles.Count * 2 / 4)
            {
                i3 = 2;
            }
            else if (n > Loader.currentSettings.collectibles.Count * 1 / 4)
            {
                i3 = 1;
            }
            switch (i3)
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
        
		// Saved on every pickup so progress survives a quit.
		Loader.saveSettings (Loader.currentSettings);
	}
	
	public void particlesShow(){
		GameObject instParticles = Instantiate(particlesPicKUp, transform.position, Quaternion.identity) as GameObject;
		instParticles.transform.localPosition = instParticles.transform.localPosition + new Vector3 (0, 0.5f, 0);
	}
	
}
