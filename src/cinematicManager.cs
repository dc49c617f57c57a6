/*
 * Runs a cutscene as an ordered list of steps, each with camera vignettes and conversation panels.
 * startCinematic hides the gameplay cameras, pins every PNJ to its marker with a cinematic
 * animation, and then nextStep loads the vignettes of step 0. Each frame, Update counts the
 * waiting vignettes; once all of them are waiting, a conversation opens and showBtn stops further
 * checks until conversationFinished. conversationFinished pages through the texts, then either
 * releases the vignettes or, if the step has none, advances at once. cameraFinished moves to the
 * next step, and endCinematic restores cameras, players and checkpoint state when the list runs
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

public class cinematicManager : externalActivationInterface
{
	/// <summary>
	/// Set while a conversation is on screen; while it is true, Update does nothing, so the step
	/// cannot advance until conversationFinished clears it.
	/// </summary>
	bool showBtn;
	public int step;
	public int conversationStep;
	/// <summary>
	/// Recounted from zero each frame in Update; cameraInPosition compares it with the step's
	/// camera count to decide when to open the conversation.
	/// </summary>
	public int numCamerasInPosition;
	/// <summary>
	/// Holds only the vignettes of the current step, refilled by nextStep; Update compares
	/// numCamerasInPosition against its count.
	/// </summary>
	public List<vignetteController> currentVignetteControllers;
	public List<cinematicStruct> stepList;
	public List<relocatePNJ> PNJs;
	public List<Vector3> pos;
	public List<Quaternion> rot;
	public bool saveState = true;

	/// <summary>
	/// Also called again from setActive(true), so a re-activated cutscene resets its camera planes and
	/// restarts from step 0.
	/// </summary>
	void Start()
	{
		lvlManagerController.isInCinematic = true;

		// put every camera plane back in its original place and size
		for (int i = 0; i < stepList.Count; i++)
		{
			// The vignettes of every step are reset, not just those of step 0, so a replay starts
			// from the position and size stored in each vignette.
			foreach (vignetteController vignette in stepList[i].camera)
			{
				vignette.renderPlane.transform.localPosition = vignette.originalPos;
				vignette.renderPlane.transform.localScale = vignette.initialSize;
			}
		}

		startCinematic();
		lvlManagerController.isInCinematic = true;

		currentVignetteControllers = new List<vignetteController>();
		// step is 0 here because startCinematic reset it, so this marks the vignettes of step 0 as
		// cinematic.
		foreach (vignetteController vignette in stepList[step].camera)
		{
			currentVignetteControllers.Add(vignette);
			currentVignetteControllers[currentVignetteControllers.Count - 1].isCinematic = true;
		}
	}

	void Update()
	{
		if (step < stepList.Count && !showBtn)
		{
			// A step with no vignettes goes straight to its conversation.
			if (currentVignetteControllers.Count == 0)
			{
				if (stepList[step].conversations.Count > 0 && stepList[step].conversations[conversationStep] != null && stepList[step].conversations.Count > conversationStep)
				{
					// Opening the conversation sets showBtn, which keeps this branch from running
					// again every frame.
					activeConversation(stepList[step].conversations[conversationStep]);
					showBtn = true;
				}
			}
			else if (numCamerasInPosition != currentVignetteControllers.Count)
			{
				// Example: with two vignettes and one waiting, the counter goes from 0 to 1, stays
				// below 2, and the check repeats next frame; when both wait it reaches 2 and
				// cameraInPosition opens the conversation.
				numCamerasInPosition = 0;
				foreach (vignetteController vignette in currentVignetteControllers)
				{
					if (vignette.waiting)
						cameraInPosition();
				}
			}
			else
			{
				// Reached once all vignettes are counted and no conversation holds showBtn, for
				// example after conversationFinished has released them or when the step has no
				// conversations; the step then advances.
				checkCameraFinished();
			}
		}
	}

	void LateUpdate()
	{
		// Runs after Update each frame, so each PNJ ends the frame on its PosRot marker, whatever
		// moved it during Update.
		if (PNJs != null)
		{
			for (int i = 0; i < PNJs.Count; i++)
			{
				PNJs[i].PNJ.transform.position = PNJs[i].PosRot.transform.position;
				PNJs[i].PNJ.transform.rotation = PNJs[i].PosRot.transform.rotation;
			}
		}
	}

	public void startCinematic()
	{
		combatManager.clearCombatManager();

		gameManager.instance.camOne.gameObject.SetActive(false);
		gameManager.instance.camTwo.gameObject.SetActive(false);

		if (GameObject.Find("lvlFader") != null)
			GameObject.Find("lvlFader").SetActive(false);

		if (gameManager.instance.playerOne.GetComponent<onionController>().pedestal_group_collider != null)
			gameManager.instance.playerOne.GetComponent<onionController>().pedestal_group_collider.GetComponent<PumpkinTriggerController>().exitParent();

		gameManager.startCinematic();
		step = 0;

		if (PNJs != null)
		{
			for (int i = 0; i < PNJs.Count; i++)
			{
				bool agentWasEnabled = false;
				// The agent is switched off while the transform is set and switched back on only
				// if it was on before, so agents that started disabled stay disabled.
				if (PNJs[i].PNJ.GetComponent<NavMeshAgent>() != null && PNJs[i].PNJ.GetComponent<NavMeshAgent>().enabled)
				{
					PNJs[i].PNJ.GetComponent<NavMeshAgent>().enabled = false;
					agentWasEnabled = true;
				}

				PNJs[i].PNJ.transform.position = PNJs[i].PosRot.transform.position;
				PNJs[i].PNJ.transform.rotation = PNJs[i].PosRot.transform.rotation;

				Animator animator = PNJs[i].PNJ.GetComponent<Animator>();
				// With a clip given, a new override controller built on the current one replaces
				// the clip named CINEMATIC, and the state of that name plays on layer 0; the
				// Animator is kept in oldAnimator for endCinematic.
				if (PNJs[i].anim != null)
				{
					PNJs[i].oldAnimator = animator;
					AnimatorOverrideController overrideController = new AnimatorOverrideController();
					overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
					overrideController["CINEMATIC"] = PNJs[i].anim;
					animator.runtimeAnimatorController = overrideController;
					animator.Play("CINEMATIC", 0);
				}
				else
				{
					// Without a clip the PNJ idles; player characters also get their animator
					// reset, and a name containing ONION sets sword 0.
					animator.Play("IDLE");
					if (PNJs[i].PNJ.GetComponent<basePlayerController>() != null)
					{
						PNJs[i].PNJ.GetComponent<basePlayerController>().resetAnimator();
						if (PNJs[i].PNJ.name.Contains("ONION"))
							PNJs[i].PNJ.GetComponent<onionController>().changeSword(0);
					}
				}

				if (PNJs[i].PNJ.GetComponent<NavMeshAgent>() != null && agentWasEnabled)
					PNJs[i].PNJ.GetComponent<NavMeshAgent>().enabled = true;
			}
		}

		gameManager.setCamsInPos();
		step = 0;
		conversationStep = 0;
		// nextStep needs step and conversationStep at 0 so that it fills
		// currentVignetteControllers with the first step's vignettes.
		nextStep();
	}

	public void cameraInPosition()
	{
		// Update calls this once per waiting vignette per frame, after zeroing the counter.
		numCamerasInPosition++;
		// The conversation opens only on the call that makes the count equal the step's camera
		// count; a step without conversations is simply advanced by Update on the next frame.
		if (stepList[step].conversations.Count > 0 && numCamerasInPosition == stepList[step].camera.Count)
		{
			activeConversation(stepList[step].conversations[conversationStep]);
			showBtn = true;
		}
	}

	public void cameraFinished()
	{
		step++;
		numCamerasInPosition = 0;

		foreach (cinematicStruct cinematicStep in stepList)
		{
			if (cinematicStep.camera.Count > 0)
			{
				// destroyOn holds step numbers, matched by position to the same entry's cameras.
				// Example: destroyOn[1] == 2 means that when step 2 finishes (step becomes 3),
				// camera[1] stops waiting and its Camera is disabled; entries beyond the camera
				// list are skipped.
				for (int i = 0; i < cinematicStep.destroyOn.Count; i++)
				{
					if (cinematicStep.destroyOn[i] == step - 1 && cinematicStep.camera.Count > i)
					{
						cinematicStep.camera[i].endWaiting();
						cinematicStep.camera[i].cam.enabled = false;
					}
				}
			}
		}

		// Ends the cutscene only after the last step finishes; otherwise the next step's vignettes
		// are loaded.
		if (step == stepList.Count)
		{
			endCinematic();
			return;
		}

		nextStep();
	}

	public void conversationFinished()
	{
		// Example: with three conversations, finishing index 0 or 1 pages to the next text, and
		// finishing index 2 closes the step.
		if (conversationStep < stepList[step].conversations.Count - 1)
		{
			nextTextStep();
		}
		else
		{
			activeConversation(stepList[step].conversations[conversationStep]);
			showBtn = false;
			// Releasing the vignettes lifts the showBtn hold, and the next Update, with all
			// vignettes still counted, calls cameraFinished; with no vignettes that path never
			// runs, so the step is finished here directly.
			if (currentVignetteControllers.Count > 0)
			{
				foreach (vignetteController vignette in currentVignetteControllers)
					vignette.endWaiting();
			}
			else
			{
				cameraFinished();
			}
		}
	}

	void nextStep()
	{
		showBtn = false;
		// Vignettes become active and cinematic only when their step starts.
		currentVignetteControllers.Clear();
		foreach (vignetteController vignette in stepList[step].camera)
		{
			currentVignetteControllers.Add(vignette);
			currentVignetteControllers[currentVignetteControllers.Count - 1].setActive(true);
			currentVignetteControllers[currentVignetteControllers.Count - 1].isCinematic = true;
		}
		conversationStep = 0;
	}

	void nextTextStep()
	{
		// The current panel is hidden before the index moves, so only one text of the step is
		// visible at a time.
		stepList[step].conversations[conversationStep].conversation.SetActive(false);
		conversationStep++;
		activeConversation(stepList[step].conversations[conversationStep]);
	}

	void checkCameraFinished()
	{
		cameraFinished();
	}

	public void activeConversation(conversationStruct conv)
	{
		// Each PNJ listed in the conversation gets the clip at the same index in anims, through a
		// fresh override controller, as in startCinematic.
		conv.conversation.SetActive(true);
		if (conv.PNJ != null)
		{
			for (int i = 0; i < conv.PNJ.Count; i++)
			{
				Animator animator = conv.PNJ[i].GetComponent<Animator>();
				AnimatorOverrideController overrideController = new AnimatorOverrideController();
				overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
				overrideController["CINEMATIC"] = conv.anims[i];
				animator.runtimeAnimatorController = overrideController;
				animator.Play("CINEMATIC", 0);
			}
		}
	}

	public void endCinematic()
	{
		// In 3D one-player mode only the active player's camera comes back; in two-player mode
		// both do; in 2D both stay as startCinematic left them.
		if (gameManager.instance.isOnePlayerMode && !gameManager.is2D)
		{
			if (gameManager.instance.activePlayer == gameManager.instance.playerOne.gameObject)
			{
				gameManager.instance.camOne.gameObject.SetActive(true);
				gameManager.instance.camTwo.gameObject.SetActive(false);
			}
			else
			{
				gameManager.instance.camOne.gameObject.SetActive(false);
				gameManager.instance.camTwo.gameObject.SetActive(true);
			}
		}

		if (!gameManager.instance.isOnePlayerMode && !gameManager.is2D)
		{
			gameManager.instance.camOne.gameObject.SetActive(true);
			gameManager.instance.camTwo.gameObject.SetActive(true);
		}

		// With saveState, the level state is saved, and at the end this cutscene becomes the
		// level's last checkpoint.
		if (saveState)
			ResetObjectManager.SaveState();

		gameManager.endCinematic();
		lvlManagerController.ActivateObjects(gameObject, true);
		lvlManagerController.isInCinematic = false;

		basePlayerController playerCtrl;
		for (int i = 0; i < PNJs.Count; i++)
		{
			if (PNJs[i].oldAnimator != null)
				PNJs[i].PNJ.GetComponent<Animator>().runtimeAnimatorController = PNJs[i].oldAnimator.runtimeAnimatorController;

			// Uses an exact name match, unlike the Contains test in startCinematic; each player
			// character returns to idle, and one with zero life is given 1.
			if (PNJs[i].PNJ.name == "ONION")
			{
				playerCtrl = PNJs[i].PNJ.GetComponent<basePlayerController>();
				PNJs[i].PNJ.GetComponent<Animator>().Play("IDLE");
				playerCtrl.isTurbo = false;
				playerCtrl.speed = 0f;
				if (playerCtrl.actualLife == 0)
					playerCtrl.actualLife = 1;
				playerCtrl.state = playerStates.IDLE;
				playerCtrl.haveToHelp = false;
				playerCtrl.isInDamage = false;
				PNJs[i].PNJ.GetComponent<Animator>().ResetTrigger("inCombo");
			}

			if (PNJs[i].PNJ.name == "BROCCOLI")
			{
				playerCtrl = PNJs[i].PNJ.GetComponent<basePlayerController>();
				PNJs[i].PNJ.GetComponent<Animator>().Play("IDLE");
				playerCtrl.isTurbo = false;
				playerCtrl.speed = 0f;
				if (playerCtrl.actualLife == 0)
					playerCtrl.actualLife = 1;
				playerCtrl.state = playerStates.IDLE;
				playerCtrl.haveToHelp = false;
				playerCtrl.isInDamage = false;
			}

			// In 3D the PNJs are snapped to their markers once more before play resumes.
			if (!gameManager.is2D)
			{
				PNJs[i].PNJ.transform.position = PNJs[i].PosRot.transform.position;
				PNJs[i].PNJ.transform.rotation = PNJs[i].PosRot.transform.rotation;
			}
		}

		// Every vignette of every step is ended and disabled, whichever steps were reached.
		for (int i = 0; i < stepList.Count; i++)
		{
			foreach (vignetteController vignette in stepList[i].camera)
			{
				vignette.endWaiting();
				vignette.endCamera();
				vignette.Disable();
			}
		}

		if (saveState)
			lvlManagerController.instance.lastCheckPoint = this;

		// Deactivating the object also stops its Update and LateUpdate.
		gameObject.SetActive(false);
	}

	public override void setActive(bool active)
	{
		base.setActive(active);
		// The GameObject is turned on first, since endCinematic leaves it inactive.
		gameObject.SetActive(active);
		if (active)
			Start();
	}

	public override void setActive(bool active, int stepNumber, int player)
	{
		base.setActive(active, stepNumber, player);
		// The step number and player are passed only to the base; the cutscene itself ignores
		// them.
		setActive(active);
	}
}
