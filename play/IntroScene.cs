using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Seconds each subtitle of the intro video shows and the pause after it; the video's length.</summary>
    static readonly float[] IntroSubtitleShow = { 4f, 4f, 4f }, IntroSubtitleSleep = { 1f, 1f, 1f };
    const float IntroVideoLength = 20f;

    /// <summary>
    /// The intro video before the first level ("introLevel01"): the camera that plays the video's sound, the screen
    /// "Quad" with playerLevel01 (the video, its subtitles, hidden until their turn, and the loading text), and the
    /// skip prompt of exitSceneVideoController, which loads LEVEL01 on B.
    /// </summary>
    public static void IntroLevel01()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        AudioClip sound = Resources.Load<AudioClip>("Audio/introLevel01");
        sound.length = IntroVideoLength;
        camera.AddComponent<AudioSource>().clip = sound;
        camera.transform.position = new Vector3(0f, 0f, -10f);

        GameObject loading = Label(null, "LoadingScreen", new Vector3(0f, -3f, -1f));
        loading.AddComponent<textLocalizator>().text = "txtMenuCargando";
        loading.SetActive(false);

        GameObject screen = new GameObject("Quad");
        screen.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { mainTexture = Resources.Load<MovieTexture>("video/introLevel01") };
        var texts = new List<TextMesh>();
        for (int i = 1; i <= IntroSubtitleShow.Length; i++)
        {
            GameObject subtitle = Label(null, "subtitle" + i, new Vector3(0f, -2f, -1f));
            subtitle.AddComponent<textLocalizator>().text = "txtIntroL01S" + i.ToString("00");
            subtitle.SetActive(false);
            texts.Add(subtitle.GetComponent<TextMesh>());
        }
        playerLevel01 video = screen.AddComponent<playerLevel01>();
        video.loadingPlane = loading;
        video.texts = texts;
        video.timeShowing = new List<float>(IntroSubtitleShow);
        video.timeSleep = new List<float>(IntroSubtitleSleep);
        video.speedFade = 2f;
        video.timeWait = IntroVideoLength;

        exitSceneVideoController skip = new GameObject("skip").AddComponent<exitSceneVideoController>();
        skip.btn = Child(null, "skipButton", new Vector3(3f, -3f, -1f));
        skip.btn.AddComponent<MeshRenderer>();
        skip.btn.SetActive(false);
        skip.loading = loading;
        skip.timeHide = 3f;
        skip.sceneToLoad = "LEVEL01";
    }
}
