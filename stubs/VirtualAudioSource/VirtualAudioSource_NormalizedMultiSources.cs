// Stand-in for the split-screen audio package: VirtualAudioSource_NormalizedMultiSources, a component over an AudioSource that plays through it; nothing is heard.
using UnityEngine;

public class VirtualAudioSource_NormalizedMultiSources : MonoBehaviour
{
    /// <summary>The source that plays; this object's own AudioSource when left unset.</summary>
    public AudioSource mySource;

    void Awake()
    {
        if (mySource == null) mySource = GetComponent<AudioSource>();
    }

    public bool isPlaying => mySource != null && mySource.isPlaying;

    public void Play() => mySource.Play();
}
