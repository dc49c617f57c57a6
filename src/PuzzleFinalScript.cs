/*
 * Drives the final stage of a puzzle room. Start looks up the named children and their
 * controllers, so Update depends on Start having run and on each named child existing. Each frame,
 * the lockpick activator for each placed side pumpkin slides down. When the final pumpkin is
 * placed, the room object is passed once to the level manager's activation call.
 */
using UnityEngine;

public class PuzzleFinalScript : MonoBehaviour 
{
	
	public SimonGameScript simonPuzzle;
	public SpikesGameScript spikesPuzzle;

	public float speedUp;

	public Transform simon;
	public Transform spikes;

	public Transform pumpkinSimon;
	public Transform pumpkinSpikes;

	public Transform door1;
	public Transform door2;

	public Transform lockpickTrigger1;
	public Transform lockpickTrigger2;

	public Transform pumpkinFinal;

	public PumpkinPlacedController pumpkinSimonComp;
	public PumpkinPlacedController pumpkinSpikesComp;

	public LockPickTriggerController lockpickTrigger1Comp;
	public LockPickTriggerController lockpickTrigger2Comp;

	public BambooGateController door1Comp;
	public BambooGateController door2Comp;

	public PumpkinPlacedController pumpkinFinalComp;

	public bool puzzleFinished;

	public float pullTriggerYPos;

	/// <summary>
	/// Overwrites any inspector values for these references; a missing child gives a null
	/// Transform, and the GetComponent calls below then throw.
	/// </summary>
	void Start () 
	{
		simon = gameObject.transform.FindChild ("SimonGame_prefab");
		spikes = gameObject.transform.FindChild ("SpikesGame_prefab");

		pumpkinSimon = gameObject.transform.FindChild("PUMPKIN_00");
		pumpkinSpikes = gameObject.transform.FindChild("PUMPKIN_01");

		door1 = gameObject.transform.FindChild ("BambooGate_prefab_1");
		door2 = gameObject.transform.FindChild ("BambooGate_prefab_2");

		lockpickTrigger1 = gameObject.transform.FindChild("QTEActivator1/lockPickTrigger03");
		lockpickTrigger2 = gameObject.transform.FindChild("QTEActivator2/lockPickTrigger03");

		pumpkinFinal = gameObject.transform.FindChild ("PUMPKIN_02");

		pumpkinSimonComp = pumpkinSimon.GetComponent<PumpkinPlacedController> ();
		pumpkinSpikesComp = pumpkinSpikes.GetComponent<PumpkinPlacedController> ();

		lockpickTrigger1Comp = lockpickTrigger1.GetComponent<LockPickTriggerController>();
		lockpickTrigger2Comp = lockpickTrigger2.GetComponent<LockPickTriggerController>();

		pumpkinFinalComp = pumpkinFinal.GetComponent<PumpkinPlacedController>();

		puzzleFinished = false;

		// Target local Y that both activators ease toward.
		pullTriggerYPos = -1.3f;
	}

	void Update () 
	{
		if(pumpkinSimonComp.located)
		{
			// Moves the trigger's parent, the activator object, not the trigger itself; this
			// repeats every frame while the pumpkin stays located.
			MovePullTrigger(lockpickTrigger1.parent);
		}		

		if(pumpkinSpikesComp.located)
		{
			MovePullTrigger(lockpickTrigger2.parent);
		}

		// The flag limits the activation call to the first frame the final pumpkin is located.
		if(pumpkinFinalComp.located && !puzzleFinished)
		{
			puzzleFinished = true;
			lvlManagerController.ActivateObjects(gameObject, true);
		}
	}

	private void MovePullTrigger(Transform lockpickTrigger)
	{
		// Lerp takes the fraction deltaTime*speedUp, clamped to 1, of the remaining gap. For
		// example, from y 0 with a fraction of 0.1, y becomes -0.13, then -0.247, and keeps
		// approaching -1.3 without overshoot; x and z are kept.
		lockpickTrigger.transform.localPosition = new Vector3(	lockpickTrigger.transform.localPosition.x,
		                                                      	Mathf.Lerp(lockpickTrigger.transform.localPosition.y,
		           															pullTriggerYPos, Time.deltaTime * speedUp),
		                                                      	lockpickTrigger.transform.localPosition.z);
	}
}
