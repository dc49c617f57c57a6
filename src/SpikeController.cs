/*
 * Raises and lowers a spike block on a child object, either following the inherited active flag
 * (simple type) or on a repeating timer (timed type). Awake caches the spike and plank children
 * and picks the floor height; Update then calls Move or MoveInTime each frame. Both movers share
 * the allowAudio and allowAudioDown pair, so each direction's sound plays once per change of
 * direction rather than every frame.
 */
using UnityEngine;

public class SpikeController : externalActivationInterface
{

    public enum State { ACTIVE, DEACTIVE, NONE }
    /// <summary>
    /// Height added to the spikes' local y before comparing with posPlancha.y when lowering, so the
    /// spikes stop once their local y falls to posPlancha.y minus this value or lower.
    /// </summary>
    public float alturaPlancha=1;
    public Vector3 position_deactive;
    public Vector3 position_active;
    public GameObject spikes;
    public GameObject plancha;
    /// <summary>
    /// Floor reference for lowering. It is only computed in Awake when the object starts inactive;
    /// otherwise it keeps its serialized value.
    /// </summary>
    public Vector3 posPlancha;
    /// <summary>
    /// Timer for MoveInTime. It counts up from 0 and is reset only once the spikes have fully
    /// lowered.
    /// </summary>
    public float myTimeFrequency;
    public State currentState;
    public externalActivationInterface jumps;//objective to activate walls, stones, etc..
    public Texture2D[] textures;
    //PARA LAS MOVIDAS EN Y
    public float speedDown;
    public float speedUp;
    public ETypeOfSpikes typeOfSpykes;//0 normal 1 in time
    //FOR LAS CAIDAS
    public float timeFrequency;
    public float timeDuration;
    public Object audioDown;
    public bool allowAudio;
    public bool allowAudioDown;

    void Awake()
    {
        // Activates the linked target once at startup, whatever this object's own state is.
        if (jumps != null)
        {
            jumps.setActive(true);
        }
        currentState = State.NONE;
        if (transform.FindChild("YN_ENV_PINCHO") != null)
        {
            spikes = transform.FindChild("YN_ENV_PINCHO").gameObject;
        }
        if (transform.FindChild("YN_ENV_PLANCHA_PINCHO") != null)
        {
            plancha = transform.FindChild("YN_ENV_PLANCHA_PINCHO").gameObject;
        }
        if (!this.active)
        {
			if (transform.FindChild("YN_ENV_PLANCHA_PINCHO") != null) {
				// Without a plank child the floor is one unit below the spikes' starting local
				// height, e.g. spikes at y 0 give a floor of -1.
				posPlancha = transform.FindChild ("YN_ENV_PLANCHA_PINCHO").localPosition;
			} else {
				posPlancha = spikes.transform.localPosition;
				posPlancha.y --;
			}
        }
       
        myTimeFrequency = 0;
        allowAudio = true;
        allowAudioDown = true;
    }
    void Update()
    {
        // Simple spikes move every frame in both directions. Timed spikes only run their cycle
        // while active and freeze otherwise.
        if (typeOfSpykes == ETypeOfSpikes.SIMPLE)
        {
            Move();
        }
        else if (typeOfSpykes == ETypeOfSpikes.TIME && active)
        {
            MoveInTime();
        }
    }
    #region methods
    public State GetState()
    {
        return currentState;
    }
    public override void setActive(bool b, int number = 0)
    {
        active = b;
    }
    void Move()
    {
        if (active)
        {
            if (spikes.transform.localPosition.y < 0)
            {
                // Lerp closes a fraction of the gap to 0 each frame, e.g. y -1 with
                // deltaTime·speedUp 0.1 gives -0.9. The x and z local offsets are forced to 0.
                spikes.transform.localPosition = new Vector3(0f, Mathf.Lerp(spikes.transform.localPosition.y, 0, Time.deltaTime * speedUp), 0f);
                if (allowAudio)
                {
                    allowAudio = false;
                    allowAudioDown = true;
                    playFx(audioClip);
                }
            }
        }
        else
        {
            if (spikes.transform.localPosition.y + alturaPlancha > posPlancha.y)
            {
                // Lowering moves the spikes in world space at speedDown units per second until the
                // local-height check above fails.
                spikes.transform.position -= new Vector3(0f, Time.deltaTime * speedDown, 0f);
                if (allowAudioDown)
                {
                    allowAudio = true;
                    allowAudioDown = false;
                    playFx(audioDown);
                }
            }
        }
    }
    void MoveInTime()
    {
        myTimeFrequency += Time.deltaTime;
        // Cycle example with timeFrequency 2 and timeDuration 3: nothing happens for 0–2 s, the
        // spikes rise from 2–5 s, and after 5 s they lower until they reach the floor.
        if (myTimeFrequency >= timeFrequency && myTimeFrequency < timeDuration + timeFrequency)
        {
            if (spikes.transform.localPosition.y < 0)
            {
                spikes.transform.localPosition = new Vector3(0f, Mathf.Lerp(spikes.transform.localPosition.y, 0, Time.deltaTime * speedUp), 0f);
                if (allowAudio)
                {
                    allowAudio = false;
                    allowAudioDown = true;
                    playFx(audioClip);
                }
            }
        }
        else if (myTimeFrequency >= timeDuration + timeFrequency)
        {
            if (spikes.transform.localPosition.y + alturaPlancha > posPlancha.y)
            {
                spikes.transform.position -= new Vector3(0f, Time.deltaTime * speedDown, 0f);
                if (allowAudioDown)
                {
                    allowAudio = true;
                    allowAudioDown = false;
                    playFx(audioDown);
                }
            }
            else
            {
                // The timer restarts only when the spikes are down, so each cycle lasts as long as
                // the lowering takes past the rise window.
                myTimeFrequency = 0;
            }
        }
    }
    #endregion

}
