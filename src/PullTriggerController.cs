using System.Collections.Generic;
using System;
using UnityEngine;

/**
 * This class handles the controller trigger of the lever.
 */
public class PullTriggerController : externalActivationInterface
{
    /**
     * Variables
     */

    public const float endPositionRope = 1.55f;     // End of rope when pulling lever
    public float speedOn = 0.8f;                    // Speed of lever movement

    public vignetteController vignettePropia;
    public Light lightCenter;                   // Light animation of the lever for chilly boss level
    public QuadButton quadBtn;              // Button indicator of lever

    public Transform handle;                // Handle transform of the lever
    public Transform rope;                          // Rope transform of the lever
    public Transform mascara;                   // Mask transform of the lever
    public Transform caseta;                        // House's lever transform of the lever
    public Vector3 initPositionRope;                // Rope's initial position
    public bool anim;                               // Are we animating it now?
    public bool down;                               // Does the lever go down?
    public bool activate;                   // True when the lever has been activated

    public EGame game = EGame.OTHER;        // Type of the game
    public int numberInSimon;               // Number of the lever for Simon game
    public bool puedeLlamar = true;         // Can be called
    public bool allowObjectsTouched = true;

    public SpikesGameScript spikesComponent;    // Spikes game lever
    public SimonGameScript simonComponent;          // Simon game lever

    public List<Texture2D> textures;            // List of available textures
    public List<Color> colors;                  // List of available colors
    /**
     * End variables
     */

    public Transform rightPosition;

    public Light lightLeft;
    public Light lightRight;

    public EColor color;

    public List<SpikeController> listOfSpikes;
    public List<externalActivationInterface> target;
    [HideInInspector]
    public basePlayerController basePlayerControllerComponent;

    /// <summary>
    /// Resets the cached player so a lever never acts for a player from before the scene started.
    /// </summary>
    private void Start()
    {
        basePlayerControllerComponent = null;

        textures = new List<Texture2D>();
        // Loads five textures, Pull_Wood_00 to Pull_Wood_04, one per entry of colors below, so the
        // index (int)color must stay between 0 and 4.
        for (int i = 0; i < 5; ++i)
        {
            textures.Add((Texture2D)Resources.Load("Materials/textures/Pull_Wood_" + i.ToString("00")));
        }

        // Order must match the texture order and the EColor values, since both lists are indexed
        // with (int)color.
        colors = new List<Color>();
        colors.Add(Color.blue);
        colors.Add(Color.green);
        colors.Add(Color.red);
        colors.Add(Color.yellow);
        colors.Add(Color.white);

        // Set some variables depending on the type of the game
        if (game == EGame.SPIKES) {
            // Spikes and Simon levers expect their game script on the direct parent; without it
            // these fields stay null and later calls fail.
            spikesComponent = transform.parent.GetComponent<SpikesGameScript>();
        } else if (game == EGame.SIMON) {
            simonComponent = transform.parent.GetComponent<SimonGameScript>();
        }

        // Search all transforms we need
        handle = gameObject.transform.FindChild("Tirador_2");
        rope = gameObject.transform.FindChild("CUERDA_EXTENSIBLE");
        mascara = gameObject.transform.FindChild("MASCARA");
        caseta = gameObject.transform.FindChild("YN_ENV_PULL_TRIGGER");
        // Stored after the rope is found; AnimatedMovement returns the rope to this local height.
        initPositionRope = rope.localPosition;

        // Initialize default values
        anim = false;
        down = false;

        // Set all textures and materials
        handle.GetComponent<Renderer>().material.mainTexture = textures[(int)color];
        rope.GetComponent<Renderer>().material.mainTexture = textures[(int)color];
        caseta.GetComponent<Renderer>().material.mainTexture = textures[(int)color];
        mascara.GetComponent<Renderer>().material.mainTexture = textures[(int)color];

        lightLeft.GetComponent<Light>().color = colors[(int)color];
        lightRight.GetComponent<Light>().color = colors[(int)color];

        // Both button hints start hidden until a player enters the trigger.
        quadBtn.DisableQuadOnion();
        quadBtn.DisableQuadBroccoli();
    }

    private void Update()
    {
        if (anim)
        {
            AnimatedMovement();
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag == "player")
        {
            // The pulled flag is cleared right after use, so one pull toggles activate only once
            // even though OnTriggerStay runs every physics step.
            if (collider.GetComponent<basePlayerController>().pulled)
            {
                activate = !activate;

                if (game == EGame.SIMON && simonComponent.stateOfGame != EnumStateOfGame.FINISHED)
                {
                    simonComponent.CheckSimonGame(number);
                }

                collider.GetComponent<basePlayerController>().pulled = false;

            }

            // Refreshed on every stay, so setActive always reports the player who was last inside
            // the zone.
            basePlayerControllerComponent = collider.gameObject.GetComponent<basePlayerController>();
            basePlayerControllerComponent.isInPullZone = true;
            basePlayerControllerComponent.pullObject = this;
            basePlayerControllerComponent.positionForPull = rightPosition.position;

            // Turns a standing player towards the lever, and only while mechanisms may be used.
            if (basePlayerControllerComponent.speed == 0 && combatManager.puedoActivarMecanismos())
                collider.transform.LookAt(transform.position);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject == gameManager.getPlayer(true) && combatManager.puedoActivarMecanismos())
        {
            quadBtn.EnableQuadOnion();
        }
        if (collider.gameObject == gameManager.getPlayer(false) && combatManager.puedoActivarMecanismos())
        {
            quadBtn.EnableQuadBroccoli();
        }

        // When mechanisms are blocked, either player gets a refusal bubble: 0 for the first
        // player, 1 for the second.
        if (!combatManager.puedoActivarMecanismos() && collider.GetComponent<basePlayerController>() != null)
            collider.GetComponent<basePlayerController>().createNotBubble(collider.gameObject == gameManager.getPlayer(true) ? 0 : 1);
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "player")
        {
            if (collider.gameObject == gameManager.getPlayer(true))
            {
                quadBtn.DisableQuadOnion();
            }
            if (collider.gameObject == gameManager.getPlayer(false))
            {
                quadBtn.DisableQuadBroccoli();
            }

            // Clears the pull state on the leaving player, so a pull started outside the zone
            // cannot hit this lever.
            basePlayerControllerComponent = collider.gameObject.GetComponent<basePlayerController>();
            basePlayerControllerComponent.isInPullZone = false;
            basePlayerControllerComponent.pullObject = null;
            basePlayerControllerComponent.positionForPull = Vector3.zero;
            basePlayerControllerComponent.anim.ResetTrigger("pull");
        }
    } //OnTriggerExit

    /**
     * Movement of the spikes, activating/deactivating when necessary.
     */
    private void DoSpikesMovement()
    {
        // Flips each spike, so pulling twice brings every spike back to how it was.
        for (int i = 0; i < listOfSpikes.Count; i++)
        {
            listOfSpikes[i].setActive(!listOfSpikes[i].active);
        }
    }


    /**
	 * Move the ring itself
	 */
    public void moveRing(bool b)
    {
        // A single flag starts the descent and the animation; AnimatedMovement clears down once
        // the rope reaches its end.
        anim = b;
        down = b;
    }


    public override void setActive(bool active)
    {
        if(allowObjectsTouched)
        {
            // Counts every activation for the stats, unless AllowObjectsTouched(false) was called.
            Loader.currentSettings.objectsTouched++;
            SteamManager.SetStat(SteamManager.NameStats.STAT_OBJECTSTOUCHED,1);
        }


		// Once puedeLlamar has been cleared, the side lights keep their last state.
		if(puedeLlamar){
			lightLeft.enabled=active;  
			lightRight.enabled=active;
		}
		this.active=active;

        playFx(audioClip);

        switch (game)
        {

            case EGame.SPIKES:

                DoSpikesMovement();
                if (spikesComponent.IsGameFinished())
                    spikesComponent.stateOfGame = EnumStateOfGameSpikes.FINISHED;

                break;

            case EGame.SIMON:

                simonComponent.CheckSimonGame(number);

                break;

            case EGame.DOOR:

                if (active)
                {
                    // Every target gets a call; puedeLlamar is cleared after the loop, so after that
                    // the lever never opens anything again.
                    foreach (externalActivationInterface ex in target)
                    {
                        if (puedeLlamar)
						{
                            // The player index is 0 when the cached player is player one and 1
                            // otherwise; this needs OnTriggerStay to have cached a player.
                            ex.setActive(true, number, basePlayerControllerComponent.gameObject == gameManager.instance.playerOne.gameObject ? 0 : 1);
						}
                    }
					puedeLlamar=false;
                }

                break;


            case EGame.OTHER:

                // Passes the lever's current state, but like DOOR it fires only once, for every
                // target.
                foreach (externalActivationInterface ex in target)
                {
                    if (puedeLlamar)
                    {	ex.setActive(this.active, number, basePlayerControllerComponent.gameObject == gameManager.instance.playerOne.gameObject ? 0 : 1);
                        lvlManagerController.ActivateObjects(this.gameObject, true);
					}
                }
                puedeLlamar=false;

                break;

            case EGame.CHILIBOSS:

                // Every target is switched off on every call, with no one-shot guard.
                foreach (externalActivationInterface ex in target)
                {
							ex.setActive(false, number, basePlayerControllerComponent.gameObject == gameManager.instance.playerOne.gameObject ? 0 : 1);
							lvlManagerController.ActivateObjects(this.gameObject, true);
                }

                // After the boss switch the centre light and both button hints go off.
                lightCenter.enabled = false;

                quadBtn.DisableQuadOnion();
                quadBtn.DisableQuadBroccoli();

                break;
			case EGame.PUZZLELEVEL4:{
				foreach (externalActivationInterface ex in target)
				{	ex.setActive(true, number, basePlayerControllerComponent.gameObject == gameManager.instance.playerOne.gameObject ? 0 : 1);
					lvlManagerController.ActivateObjects(this.gameObject, true);
				}

				break;

            }
        }
    }

    public int GetNumberInSimon()
    {
        return numberInSimon;
    }

    public void SetNumberInSimon(int n)
    {
        numberInSimon = n;
    }

    /**
     * Animate the lever depending on the current state.
     */
    private void AnimatedMovement()
    {
        // The rope and handle both move in local space at speedOn units per second until the
        // rope's local y reaches 1.55.
        if (down)
        {
            if (rope.localPosition.y > endPositionRope)
            {
                // Animate pulling lever
                rope.localPosition -= new Vector3(0f, Time.deltaTime * speedOn, 0f);
                handle.localPosition -= new Vector3(0f, Time.deltaTime * speedOn, 0f);
                return;
            }
        }
        down = false;

        // Animate returning to idle position
        if (rope.localPosition.y < initPositionRope.y)
        {
            rope.localPosition += new Vector3(0f, Time.deltaTime * 0.75f, 0f);
            handle.localPosition += new Vector3(0f, Time.deltaTime * 0.75f, 0f);
        }
        else {
            // End of the range
            anim = false;
            // A Simon lever that returns to rest after a wrong pull (FAILED) resets the round.
            if (game == EGame.SIMON && simonComponent.stateOfGame == EnumStateOfGame.FAILED)
            {
                // User failed at Simon mode
                simonComponent.fail();
            }
        }
    }

    public void AllowObjectsTouched(bool op)
    {
        allowObjectsTouched=op;
    }

}
