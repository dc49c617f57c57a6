// Stand-in for the Unity engine (UnityEngine): Animator as a parameter store with a current state by name and its time, no real state machine; controllers and clips are blank assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float, Int, Bool, Trigger }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>A controller whose clips are swapped by state name; the swaps are only kept.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimationClip this[string name]
        {
            get { AnimationClip clip; return clips.TryGetValue(name, out clip) ? clip : null; }
            set { clips[name] = value; }
        }
    }

    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    /// <summary>The current state: its name (also its tag) and time, one second a loop.</summary>
    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;
        public bool IsName(string name) { return name != null && (name == stateName || name == "Base Layer." + stateName); }
        public bool IsTag(string tag) { return tag != null && tag == stateName; }
        public float length { get { return 1f; } }
    }

    /// <summary>Scripts on animator states; whoever drives the state (a test or the host) calls them.</summary>
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonCloned] readonly List<AnimatorControllerParameter> known = new List<AnimatorControllerParameter>();
        [NonCloned] readonly Dictionary<string, float> values = new Dictionary<string, float>();
        [NonCloned] string state = "";
        [NonCloned] float stateTime;
        // The host's root motion of the clips (Host.SetRootMotion): a velocity in the object's own axes.
        internal System.Func<Animator, Vector3> rootMotion;

        void Set(string name, AnimatorControllerParameterType type, float value)
        {
            if (!values.ContainsKey(name)) known.Add(new AnimatorControllerParameter { name = name, type = type });
            else known.Find(p => p.name == name).type = type;
            values[name] = value;
        }
        float Get(string name) { float v; return name != null && values.TryGetValue(name, out v) ? v : 0f; }

        public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float, value); }
        public void SetInteger(string name, int value) { Set(name, AnimatorControllerParameterType.Int, value); }
        public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
        /// <summary>A trigger stays set until ResetTrigger (no transition consumes it here).</summary>
        public void SetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 1f); }
        public void ResetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 0f); }
        public float GetFloat(string name) { return Get(name); }
        public int GetInteger(string name) { return (int)Get(name); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        /// <summary>The parameters ever set, in the order first set, with default values.</summary>
        public AnimatorControllerParameter[] parameters { get { return known.ToArray(); } }

        /// <summary>Makes the named state current from its start; a state already current goes on.</summary>
        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer)
        {
            if (stateName == state) return;
            state = stateName ?? "";
            stateTime = 0f;
        }
        public void StopPlayback() { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = state, time = stateTime }; }
        /// <summary>There are no transitions here, so no next clip.</summary>
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        /// <summary>Advances the state's time and, with applyRootMotion, moves the object by the clips' root motion
        /// (through its enabled CharacterController when it has one, as the engine does).</summary>
        internal override void EngineUpdate()
        {
            if (!enabledField) return;
            stateTime += Time.deltaTime * speed;
            if (!applyRootMotion || rootMotion == null || Time.deltaTime <= 0f) return;
            Vector3 delta = transform.rotation * rootMotion(this) * (Time.deltaTime * speed);
            CharacterController cc = GetComponent<CharacterController>();
            if (cc != null && cc.enabled) cc.Move(delta);
            else transform.position += delta;
        }
    }
}
