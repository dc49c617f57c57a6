/*
 * Starts and stops a boss fire phase. startFire turns on every shooter with its obstacle and first
 * capsule collider. stopFire halts the boss, clears both heroes' pull-zone flags, and turns off
 * the pull trigger and the shooters' capsules. activarTriggers turns the capsules back on without
 * reactivating the shooters.
 */
using UnityEngine;

public class fireChiliBoss: MonoBehaviour {
	public ShooterControllerChili[] shooters;
	public IAChiliBoss boss;
	public PullTriggerController trigger;
	public onionController onion;
	public broccoliController broccoli;

	public void startFire(){
		foreach(ShooterControllerChili shooter in shooters){
			shooter.setActive(true);
			// Only the first capsule collider on each shooter is switched, here and below.
			shooter.GetComponent<NavMeshObstacle>().enabled=true;
				(shooter.GetComponents<CapsuleCollider>())[0].enabled=true;

		}

	}
	public void stopFire(){
		boss.stopFire();
		onion.isInPullZone=false;
		broccoli.isInPullZone=false;
		if(trigger!=null){
			(trigger.GetComponents<BoxCollider>())[0].enabled=false;
			// Dropping the reference means later stopFire calls skip the pull trigger.
			trigger=null;
		}
		foreach(ShooterControllerChili shooter in shooters){
				(shooter.GetComponents<CapsuleCollider>())[0].enabled=false;
		}
	}
	public void activarTriggers(){
		foreach(ShooterControllerChili shooter in shooters){
				(shooter.GetComponents<CapsuleCollider>())[0].enabled=true;
		}
	}
}
