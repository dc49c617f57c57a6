// Stand-in for the Unity engine (UnityEngine): ParticleSystem; its settings are kept and read back and its clock runs while it plays, no particle exists.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public ParticleSystemSimulationSpace simulationSpace;
        /// <summary>Seconds since Play, advanced with game time while playing.</summary>
        public float time;
        /// <summary>Read-back only: true after Play.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Plays this system and those under it.</summary>
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
        /// <summary>Removes the particles alive, of which there are none here.</summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        internal override void EngineUpdate() { if (isPlaying) time += Time.deltaTime; }
    }
}
