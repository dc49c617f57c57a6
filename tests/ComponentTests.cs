using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 13: the developer level picker, the old title screen and the small behaviours, each on a
/// few objects built as a scene would hold them.
/// </summary>
public class ComponentTests
{
    static T Make<T>(string name) where T : Component
    {
        T c = null;
        Host.Build(() => c = new GameObject(name).AddComponent<T>());
        return c;
    }

    static void PressP2(int key) { World.Press(Mapper.InputArray2p[key], 1); }

    [Fact]
    public void LevelPickerButtonsLoadTheirLevels()
    {
        World.Fresh();
        for (int i = 1; i <= 10; i++)
        {
            Make<gameLoader>("loader");
            // The middle of row i: rows start 3% of the height above 0 and are 9% apart, 8% high.
            Host.ClickGUI(Screen.width * 0.78f, Screen.height * (-0.03f + 0.09f * i + 0.04f));
            Host.Frame();
            Assert.Equal("LEVEL" + i.ToString("00"), Application.loadedLevelName);
        }
        // A click beside the buttons loads nothing.
        Make<gameLoader>("loader");
        Host.ClickGUI(Screen.width * 0.3f, Screen.height * 0.5f);
        World.Frames(2);
        Assert.Equal("LEVEL10", Application.loadedLevelName);
    }

    [Fact]
    public void OldTitleScreenStepsAndButtons()
    {
        World.Fresh();
        RenderImage image = null;
        Host.Build(() =>
        {
            new GameObject("gameManager").AddComponent<gameManager>();
            new GameObject("menu").AddComponent<menuTEST>();
            image = new GameObject("Main Camera").AddComponent<RenderImage>();
            image.enabled = false; // so only SAVE passes the settings on
        });
        World.Frames(2);
        settings s = gameManager.instance.currentSettings;
        // Start: A enters the main menu on CONTINUE, whatever was pressed before.
        PressP2(jKeys.DOWN);
        PressP2(jKeys.A);
        // Main: up from CONTINUE wraps to EXIT, down wraps back; two more downs reach OPTIONS.
        foreach (int key in new[] { jKeys.UP, jKeys.DOWN, jKeys.DOWN, jKeys.DOWN }) PressP2(key);
        s.brightness = 7f; s.contrast = 3f; s.saturation = 2f; s.musicVolume = 0.2f; s.fxVolume = 0.3f;
        PressP2(jKeys.A);
        Assert.Equal(7f, s.brightness); // entering options changes nothing
        // A click a quarter along the brightness slider (0 to 10) sets it there.
        Host.ClickGUI(Screen.width * 0.555f, Screen.height * 0.35f);
        World.Frames(2);
        Assert.Equal(2.5f, s.brightness, 4);
        // Options: RESET restores the default picture and volumes.
        PressP2(jKeys.A);
        Assert.Equal(new[] { 0.8f, 0.5f, 1f, 1f, 1f }, new[] { s.brightness, s.contrast, s.saturation, s.musicVolume, s.fxVolume });
        // Right to SAVE: the camera's image effect takes the settings.
        s.brightness = 1.3f; s.musicVolume = 0.4f;
        PressP2(jKeys.RIGHT);
        Assert.Equal(1f, image.brightnessAmount);
        PressP2(jKeys.A);
        Assert.Equal(1.5f, image.brightnessAmount, 4);
        Assert.Equal(0.4f, image.volume);
        // Right to BACK, right wraps to RESET, left wraps to BACK.
        foreach (int key in new[] { jKeys.RIGHT, jKeys.RIGHT, jKeys.LEFT }) PressP2(key);
        PressP2(jKeys.A);
        Assert.Equal(1.3f, s.brightness); // BACK, not RESET
        Assert.Equal("", Application.loadedLevelName);
        // Back on CONTINUE in the main menu: A loads the test level.
        PressP2(jKeys.A);
        Assert.Equal("navTEST", Application.loadedLevelName);
    }

    [Fact]
    public void CagesCounterStaysInItsPlaceUntilShown()
    {
        World.Fresh();
        cagesCounter counter = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("counter");
            go.transform.position = new Vector3(0f, 1f, 0f);
            counter = go.AddComponent<cagesCounter>();
        });
        World.Frames(30);
        Assert.Equal(new Vector3(0f, 1f, 0f), counter.transform.localPosition);
    }

    [Fact]
    public void ActiveFalseSelfHidesItsObjectAfterItsDelay()
    {
        World.Fresh();
        GameObject go = Make<ActiveFalseSelf>("flash").gameObject;
        Host.Run(1.05f);
        Assert.True(go.activeSelf);
        Host.Run(0.1f);
        Assert.False(go.activeSelf);
        // Shown again, it hides again after the same delay.
        Host.Run(2f);
        go.SetActive(true);
        Host.Run(1.05f);
        Assert.True(go.activeSelf);
        Host.Run(0.1f);
        Assert.False(go.activeSelf);
    }

    static Vector3 ToScreen(Camera cam, Vector3 world)
    {
        Vector3 v = cam.WorldToViewportPoint(world);
        return new Vector3(v.x * Screen.width, v.y * Screen.height, 0f);
    }

    [Fact]
    public void DragDropFollowsTheMouseWhileHeldAfterAClickOnIt()
    {
        World.Fresh();
        Camera cam = null;
        dragDropController drag = null;
        Host.Build(() =>
        {
            var camGo = new GameObject("cam") { tag = "MainCamera" };
            camGo.transform.position = new Vector3(0f, 0f, -10f);
            cam = camGo.AddComponent<Camera>();
            cam.orthographic = true;
            drag = new GameObject("piece").AddComponent<dragDropController>();
            drag.gameObject.AddComponent<BoxCollider>();
            drag.transform.position = new Vector3(2f, 1f, 0f);
            new GameObject("other").AddComponent<BoxCollider>().transform.position = new Vector3(-3f, -2f, 0f);
        });
        Host.Frame();
        // A click on another collider does not pick the piece up.
        Host.SetMouse(ToScreen(cam, new Vector3(-3f, -2f, 0f)));
        Host.SetMouseButton(0, true);
        World.Frames(2);
        Assert.False(drag.dragging);
        Assert.Equal(new Vector3(2f, 1f, 0f), drag.transform.position);
        Host.SetMouseButton(0, false);
        Host.Frame();
        // Clicked on, it follows the mouse while the button is held.
        Host.SetMouse(ToScreen(cam, new Vector3(2f, 1f, 0f)));
        Host.SetMouseButton(0, true);
        Host.Frame();
        Assert.True(drag.dragging);
        Host.SetMouse(ToScreen(cam, new Vector3(-1f, 3f, 0f)));
        World.Frames(2);
        Assert.Equal(-1f, drag.transform.position.x, 3);
        Assert.Equal(3f, drag.transform.position.y, 3);
        // Released, it stays where it was dropped.
        Host.SetMouseButton(0, false);
        Host.Frame();
        Assert.False(drag.dragging);
        Host.SetMouse(ToScreen(cam, new Vector3(4f, -4f, 0f)));
        World.Frames(2);
        Assert.Equal(-1f, drag.transform.position.x, 3);
        Assert.Equal(3f, drag.transform.position.y, 3);
    }

    [Fact]
    public void MeshCombinatorCollectsChildMeshesDepthFirst()
    {
        World.Fresh();
        meshCombinator combinator = null;
        var filters = new Dictionary<string, MeshFilter>();
        Host.Build(() =>
        {
            combinator = new GameObject("root").AddComponent<meshCombinator>();
            Transform a = Child(combinator.transform, "a"), b = Child(combinator.transform, "b");
            Transform a1 = Child(a, "a1"), a2 = Child(a, "a2");
            Child(a2, "a2x");
            Child(b, "b1");
            foreach (Transform t in new[] { a, a1, a2, b })
                filters[t.name] = t.gameObject.AddComponent<MeshFilter>();
        });
        filters["root"] = combinator.GetComponent<MeshFilter>(); // the required one
        Host.Frame();
        combinator.getMeshes(combinator.gameObject);
        var expected = new[] { filters["a1"], filters["a2"], filters["a"], filters["b"], filters["root"] };
        Assert.Equal(expected, combinator.meshes);
        // Collecting again appends to the same list.
        combinator.getMeshes(combinator.transform.Find("b").gameObject);
        Assert.Equal(6, combinator.meshes.Count);
        Assert.Same(filters["b"], combinator.meshes[5]);
    }

    static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.transform;
    }

    [Fact]
    public void JInputSingletonAttachKeepsOneInstanceAcrossLevelLoads()
    {
        World.Fresh();
        // Every level holds its own copy, as each scene would.
        Host.SceneBuilder = level => new GameObject("jInput").AddComponent<jInputSingletonAttach>();
        jInputSingletonAttach first = Make<jInputSingletonAttach>("jInput");
        Host.Frame();
        Assert.Same(first, jInputSingletonAttach.Instance);
        foreach (string level in new[] { "LEVEL01", "LEVEL02" })
        {
            Application.LoadLevel(level);
            World.Frames(2);
            Assert.Equal(level, Application.loadedLevelName);
            jInputSingletonAttach[] all = Object.FindObjectsOfType<jInputSingletonAttach>();
            Assert.Single(all);
            Assert.Same(first, all[0]);
            Assert.True(first.gameObject.activeInHierarchy);
        }
    }

    [Fact]
    public void AudioAutoPlayAndWaterfallLoopTheirSoundsThroughTheSplitScreenSource()
    {
        World.Fresh();
        AudioClip hum = Resources.Load<AudioClip>("Audio/hum"), drop = Resources.Load<AudioClip>("Audio/drop");
        audioAutoPlay auto = null;
        waterfall fall = null;
        Host.Build(() =>
        {
            var a = new GameObject("auto");
            a.AddComponent<AudioSource>();
            a.AddComponent<VirtualAudioSource_PanByListenerIndex>();
            auto = a.AddComponent<audioAutoPlay>();
            auto.audio = hum;
            var w = new GameObject("waterfall");
            w.AddComponent<AudioSource>();
            fall = w.AddComponent<waterfall>();
            fall.realAudio = w.AddComponent<VirtualAudioSource_NormalizedMultiSources>();
            fall.audioClip = drop;
        });
        AudioSource autoSource = auto.GetComponent<AudioSource>(), fallSource = fall.GetComponent<AudioSource>();
        Assert.False(autoSource.isPlaying || fallSource.isPlaying);
        // From Start both loop their sound, well past the clip's length.
        Host.Frame();
        Host.Run(3f);
        Assert.Same(auto.GetComponent<VirtualAudioSource_PanByListenerIndex>(), auto.realAudio);
        Assert.True(autoSource.isPlaying && autoSource.loop);
        Assert.Same(hum, autoSource.clip);
        Assert.True(fallSource.isPlaying && fallSource.loop);
        Assert.Same(drop, fallSource.clip);
        // Stopped, they fall silent; a single sound then plays once, or until stopped.
        auto.stopFx();
        fall.stopFx();
        Host.Frame();
        Assert.False(autoSource.isPlaying || fallSource.isPlaying);
        auto.playFx(drop);
        fall.playFx(hum);
        Host.Run(0.5f);
        Assert.True(autoSource.isPlaying && !autoSource.loop);
        Assert.Same(drop, autoSource.clip);
        Assert.True(fallSource.isPlaying && !fallSource.loop);
        Assert.Same(hum, fallSource.clip);
        auto.stopFx();
        fall.stopFx();
        Assert.False(autoSource.isPlaying || fallSource.isPlaying);
        auto.playFx(drop);
        fall.playFx(hum);
        Host.Run(1.5f);
        Assert.False(autoSource.isPlaying || fallSource.isPlaying);
    }
}
