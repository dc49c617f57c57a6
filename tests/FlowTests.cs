/*
 * Tests the level's flow by driving scenes through the World and Host harness. Each fact starts a
 * scene and builds its own objects inside Host.Build. Link wires those objects into the level
 * manager's activation links. The fact then advances simulated time with Host.Run, World.Frames or
 * key presses and asserts the state at each checkpoint. The helpers build a vignette hierarchy and
 * trigger boxes, and compare positions within a tolerance. The heroes are read from
 * gameManager.instance on every access, so they always belong to the scene started last.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 9: the level's flow. The chapter intro (job 25), a cutscene with its conversations and the dialogue it
/// starts (job 26), a vignette trigger and the pop-ups (job 27), leaving a level and the intro video (job 28).
/// </summary>
public class FlowTests
{
    /// <summary>
    /// Reads playerOne afresh on each access, so a fact that calls World.StartAt gets that scene's
    /// hero rather than one from an earlier fact.
    /// </summary>
    static basePlayerController Onion { get { return gameManager.instance.playerOne; } }
    static basePlayerController Broccoli { get { return gameManager.instance.playerTwo; } }

    /// <summary>The level's links: when source calls ActivateObjects, target is switched on.</summary>
    static void Link(GameObject source, externalActivationInterface target)
    {
        // Each call appends a new link, even when a link for the same source already exists, so
        // several Link calls on one source give it several separate links.
        var link = new lvlManagerController.activationLink { source = source };
        link.targets.Add(target);
        lvlManagerController.instance.activationLinks.Add(link);
    }

    /// <summary>A vignette as a level holds it: its group with the shot's camera and the picture plane (with its
    /// border as first child), which slides from its start to the waiting point and out to the end point.</summary>
    static vignetteController Vignette(string name)
    {
        // The hierarchy is group, then camera and plane as siblings, with the border under the
        // plane. The controller sits on the plane, so its localPosition is measured against the
        // group, and the tests compare that value to waitPos and endPos.
        Transform group = new GameObject(name).transform;
        GameObject cam = new GameObject("cam");
        cam.transform.parent = group;
        cam.AddComponent<Camera>();
        GameObject plane = new GameObject("plane");
        plane.transform.parent = group;
        plane.AddComponent<MeshRenderer>();
        GameObject border = new GameObject("border");
        border.transform.parent = plane.transform;
        border.AddComponent<MeshRenderer>();
        vignetteController v = plane.AddComponent<vignetteController>();
        v.camType = camBehaviour.staticCamera;
        v.smoothMove = true;
        v.planeSpeed = 5f;
        // The plane starts at x 2, waits at (0.5, 0.3) and leaves to (2, 1). These values are the
        // ones the split-screen assertions later offset.
        v.originalPos = new Vector3(2f, 0f, 0f);
        v.waitPos = new Vector3(0.5f, 0.3f, 0f);
        v.endPos = new Vector3(2f, 1f, 0f);
        v.waitSize = new Vector3(1f, 0.6f, 1f);
        return v;
    }

    /// <summary>A trigger box of the level with its script.</summary>
    static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component
    {
        // The box is centred on the given position and size gives its full extent. For example, a
        // size of (4, 2, 6) at (8, 1, 0) spans x 6 to 10.
        GameObject go = new GameObject(name);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The comparison is strictly less than d, so a distance of exactly 0.05 fails with the default
    /// tolerance.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b, float d = 0.05f) { return Vector3.Distance(a, b) < d; }

    /// <summary>
    /// The fade checks read the alpha of the renderer's material. For a chapterInitializer this is
    /// its black plane; for a TextMesh it is the text itself.
    /// </summary>
    static Color ColorOf(Component c) { return c.GetComponent<Renderer>().material.color; }

    [Fact]
    public void ChapterIntroFadesTheChapterInHoldsItFadesOutAndActivatesTheLevelOnce()
    {
        World.StartAt("LEVEL02");
        chapterInitializer intro = Object.FindObjectOfType<chapterInitializer>();
        TextMesh title = intro.transform.Find("text").GetComponent<TextMesh>();
        TextMesh chapterName = intro.transform.Find("name").GetComponent<TextMesh>();
        Assert.Equal("Capítulo 2", title.text);
        Assert.Equal("Nivel 2", chapterName.text);
        // The damage flags are checked at start, before any fight, because the exit test later
        // expects the no-damage achievement to be stored.
        Assert.True(lvlManagerController.noDamage && !lvlManagerController.cauliflowerDamage);
        GameObject door = null;
        Host.Build(() =>
        {
            door = new GameObject("door");
            externalActivationInterface target = door.AddComponent<externalActivationInterface>();
            // The door starts inactive, so door.activeSelf shows directly whether the intro has
            // fired its links.
            target.deactivateObj = true;
            door.SetActive(false);
            Link(intro.gameObject, target);
        });

        // The texts fade in over the black plane (one second), then hold for two.
        Host.Run(0.5f);
        // Half a second into the one-second fade, the title's alpha is about 0.5. The black plane
        // stays fully opaque while the texts fade in.
        Assert.InRange(ColorOf(title).a, 0.4f, 0.7f);
        Assert.Equal(1f, ColorOf(intro).a);
        Host.Run(1f);
        // At 1.5 s the fade-in is over and the intro is in step 1, its hold.
        Assert.Equal(1, intro.step);
        Assert.InRange(ColorOf(chapterName).a, 0.95f, 1.05f);
        Host.Run(1.3f);
        // At 2.8 s the intro is still holding and has not yet activated anything.
        Assert.Equal(1, intro.step);
        Assert.False(door.activeSelf);

        // Then the level starts and everything fades out; the texts go at last.
        Host.Run(0.5f);
        // At 3.3 s, after about 1 s of fade-in plus 2 s of hold, the intro has entered step 2 and
        // has switched the door on at that moment.
        Assert.Equal(2, intro.step);
        Assert.True(door.activeSelf);
        Assert.InRange(ColorOf(intro).a, 0.2f, 0.9f);
        Assert.True(title.gameObject.activeSelf);
        Host.Run(1f);
        // At 4.3 s both texts are deactivated and the plane is almost transparent.
        Assert.False(title.gameObject.activeSelf || chapterName.gameObject.activeSelf);
        Assert.True(ColorOf(intro).a < 0.1f);

        // The level is activated once only.
        door.SetActive(false);
        // The door is switched off again by hand and three more seconds run. It stays off, which
        // shows the intro fires its links only once.
        Host.Run(3f);
        Assert.False(door.activeSelf);
    }

    [Fact]
    public void CutsceneMovesItsCameraPlaysItsConversationsAndHandsBackToTheDialogueItStarts()
    {
        World.StartAt("LEVEL02");
        chapterInitializer intro = Object.FindObjectOfType<chapterInitializer>();
        vignetteController shot = null;
        cinematicManager cutscene = null;
        dialogueManager talk = null;
        GameObject[] lines = new GameObject[2];
        Host.Build(() =>
        {
            shot = Vignette("shot");
            shot.camType = camBehaviour.goToPoint;
            shot.camTarget = new GameObject("shotTarget");
            shot.camTarget.transform.position = new Vector3(0f, 3f, -6f);
            shot.camSpeed = 3f;
            cutscene = new GameObject("Cinematic_1").AddComponent<cinematicManager>();
            // The cutscene has a single step. That step holds the one vignette, the destroyOn
            // index 0 and the two conversations added below.
            var step = new cinematicStruct { camera = new List<vignetteController> { shot }, destroyOn = new List<int> { 0 }, conversations = new List<conversationStruct>() };
            for (int i = 0; i < 2; i++)
            {
                lines[i] = new GameObject("Text_" + (i + 1));
                lines[i].transform.parent = cutscene.transform;
                Scenes.SpeechBubble(lines[i].transform);
                // The text objects start hidden so that their appearance can be tied to the
                // cutscene showing them.
                lines[i].SetActive(false);
                step.conversations.Add(new conversationStruct { conversation = lines[i], PNJ = new List<GameObject>(), anims = new List<AnimationClip>() });
            }
            cutscene.stepList = new List<cinematicStruct> { step };
            cutscene.currentVignetteControllers = new List<vignetteController>();
            cutscene.PNJs = new List<relocatePNJ>();
            foreach (basePlayerController hero in new[] { Onion, Broccoli })
            {
                GameObject mark = new GameObject("mark" + hero.name);
                // The onion's mark is at (4, 0, 5) and the broccoli's at (6, 0, 5). The tests
                // check both heroes land exactly on these.
                mark.transform.position = new Vector3(hero == Onion ? 4f : 6f, 0f, 5f);
                cutscene.PNJs.Add(new relocatePNJ { PNJ = hero.gameObject, PosRot = mark });
            }
            // The cutscene starts inactive, so only the intro's link can start it.
            cutscene.gameObject.SetActive(false);
            talk = new GameObject("dialogue01").AddComponent<dialogueManager>();
            // With a 0.5 s pause and 2 s visibility, the lines are expected as follows: the first
            // shows from 0.5 s to 2.5 s and the second from 3.0 s to 5.0 s. The checks at 0.6,
            // 2.6, 3.1 and 5.6 s match this.
            talk.timePause = 0.5f;
            talk.timeVisible = 2f;
            lvlManagerController.instance.dialogues.Add(new dialogue { keyCode = "txtD01L02S01", player = playerNumber.PLAYER_TWO });
            // These two links chain the flow: the intro ends and starts the cutscene, and the
            // cutscene ends and starts the dialogue.
            Link(intro.gameObject, cutscene);
            Link(cutscene.gameObject, talk);
        });

        // The chapter intro starts the cutscene: the heroes stand on their marks, the gameplay cameras go off and the
        // shot slides in; once it waits in place the first line shows.
        World.Until(() => lvlManagerController.isInCinematic, 300);
        // While the cutscene runs, both gameplay cameras are off and the shot's camera is the one
        // that renders.
        Assert.False(gameManager.instance.camOne.gameObject.activeSelf || gameManager.instance.camTwo.gameObject.activeSelf);
        Assert.Equal(new Vector3(4f, 0f, 5f), Onion.transform.position);
        Assert.True(shot.isActive && shot.cam.enabled && !lines[0].activeSelf);
        World.Until(() => lines[0].activeSelf);
        // The first line shows only once the plane waits at waitPos and the camera has nearly
        // reached its target.
        Assert.True(shot.waiting && Vector3.Distance(shot.cam.transform.position, shot.camTarget.transform.position) < 1f);
        Assert.True(Near(shot.transform.localPosition, shot.waitPos, 0.1f));
        // Two frames pass so the bubble's text is filled before it is read. Newlines are replaced
        // with spaces because the text may be wrapped.
        World.Frames(2);
        Assert.Equal("¡Por fin fuera de la celda!", lines[0].GetComponentInChildren<TextMesh>().text.Replace('\n', ' '));
        Assert.True(lines[0].transform.Find("bubble/Quad").gameObject.activeSelf);

        // A shows the next line, and after the last one the shot leaves and control comes back.
        World.Frames(30);
        // Thirty frames with no input leave the first line up, so the conversations advance only
        // on a press.
        Assert.True(lines[0].activeSelf && lvlManagerController.isInCinematic);
        World.Press("Return");
        Assert.False(lines[0].activeSelf);
        Assert.Equal("Aún nos falta encontrar al maestro.", lines[1].GetComponentInChildren<TextMesh>().text.Replace('\n', ' '));
        World.Press("Return", 1);
        // After the last line the cutscene turns itself off, clears the cinematic flag and hands
        // control back.
        Assert.False(lines[1].activeSelf || lvlManagerController.isInCinematic || cutscene.gameObject.activeSelf);
        Assert.True(gameManager.instance.camOne.gameObject.activeSelf);
        Assert.False(gameManager.instance.camTwo.gameObject.activeSelf || shot.isActive || shot.cam.enabled);
        // When the cutscene ends it is recorded as the level's last checkpoint.
        Assert.Same(cutscene, lvlManagerController.instance.lastCheckPoint);
        Assert.Equal(playerStates.IDLE, Onion.state);
        Assert.Equal(new Vector3(6f, 0f, 5f), Broccoli.transform.position);

        // The dialogue it starts: each line in a bubble above its speaker, the onion's first, then the broccoli's.
        Camera cam = gameManager.instance.usingCamera;
        // realBubble is the live bubble object. It is fetched again after each wait because it is
        // null between lines.
        floatingBubbleController bubble = talk.realBubble.GetComponent<floatingBubbleController>();
        Assert.Equal("Por aquí, sígueme.", bubble.GetComponentInChildren<TextMesh>().text.Replace('\n', ' '));
        Assert.Same(Onion, bubble.owner);
        Host.Run(0.6f);
        bubble = talk.realBubble.GetComponent<floatingBubbleController>();
        // Only the viewport x and y are compared. The bubble must project onto the point 3 units
        // above the onion's feet, within 0.01 of the screen.
        Vector3 seen = cam.WorldToViewportPoint(bubble.transform.position), head = cam.WorldToViewportPoint(Onion.transform.position + Vector3.up * 3f);
        Assert.True(Near(new Vector3(seen.x, seen.y, 0f), new Vector3(head.x, head.y, 0f), 0.01f), seen + " / " + head);
        // The bubble sits at three times the near clip distance from the camera, compared to 3
        // decimals. With a near plane of 0.3, for example, the distance is 0.9.
        Assert.Equal(cam.nearClipPlane * 3f, Vector3.Distance(bubble.transform.position, cam.transform.position), 3);
        Host.Run(2f);
        // At 2.6 s the first line's 2 s of visibility have ended and no bubble exists.
        Assert.Null(talk.realBubble);
        Host.Run(0.5f);
        bubble = talk.realBubble.GetComponent<floatingBubbleController>();
        Assert.Equal("Voy detrás de ti.", bubble.GetComponentInChildren<TextMesh>().text.Replace('\n', ' '));
        // The second line belongs to the broccoli, so the bubble follows him.
        Assert.Same(Broccoli, bubble.owner);
        Host.Run(2.5f);
        // After its last line the dialogue deactivates its own GameObject.
        Assert.False(talk.gameObject.activeSelf);

        // Switched off from outside, the cutscene stays over.
        cutscene.setActive(false);
        // Calling setActive(false) on a cutscene that has already ended must not restart it or
        // take control away again.
        World.Frames(2);
        Assert.False(lvlManagerController.isInCinematic || cutscene.gameObject.activeSelf);
        Assert.True(gameManager.instance.camOne.gameObject.activeSelf);
    }

    [Fact]
    public void VignetteWithoutSmoothMoveStopsAtItsPlaceAndHidesWhenSwitchedOff()
    {
        World.StartAt("LEVEL02");
        vignetteController view = null;
        Host.Build(() => { view = Vignette("view"); view.smoothMove = false; });
        // Calling setActive directly, without any trigger, starts the slide at once.
        view.setActive(true);
        Host.Run(4f);
        Assert.True(Near(view.transform.localPosition, view.waitPos), view.transform.localPosition.ToString());
        Host.Run(2f);
        // Two more seconds later the plane still sits at waitPos, so without smoothMove it does
        // not go on toward endPos.
        Assert.True(Near(view.transform.localPosition, view.waitPos), view.transform.localPosition.ToString());

        view.setActive(false);
        // Switching off takes effect in the same call: the flag, the camera, the plane's renderer
        // and the border's renderer are all off.
        Assert.False(view.isActive || view.cam.enabled || view.GetComponent<Renderer>().enabled || view.border.GetComponent<Renderer>().enabled);
    }

    /// <summary>Holds a key until the condition holds, then lets it go.</summary>
    static void Hold(string key, System.Func<bool> until)
    {
        // The key is held for up to 300 frames while the condition is polled. Two frames after
        // release let movement and the trigger's state settle.
        Host.SetKey(key, true);
        World.Until(until, 300);
        Host.SetKey(key, false);
        World.Frames(2);
    }

    [Fact]
    public void VignetteTriggerAndPopUpsInTwoPlayerMode()
    {
        // Two-player mode is set through PlayerPrefs in the setup callback, which runs before the
        // level starts.
        World.StartAt("LEVEL02", s => PlayerPrefs.SetInt("numberPlayers", 2));
        vignetteTrigger trigger = null;
        vignetteController view = null;
        tutorialActivator help = null;
        Host.Build(() =>
        {
            view = Vignette("view");
            view.activatedByTrigger = true;
            // This box spans x 6 to 10, so holding right walks the onion into it.
            trigger = Trigger<vignetteTrigger>("viewTrigger", new Vector3(8f, 1f, 0f), new Vector3(4f, 2f, 6f));
            trigger.vignette = view;
            help = Trigger<tutorialActivator>("tutorialTrigger", new Vector3(3f, 1f, 0.5f), Vector3.one);
            help.tutorial = Object.FindObjectOfType<tutorialInterfaceController>();
            // stepNumber 2 is a zero-based index: it selects the third option of the tutorial.
            help.stepNumber = 2;
        });
        tutorialInterfaceController tutorial = (tutorialInterfaceController)help.tutorial;

        // On his way the onion passes the tutorial: its step 3 slides in.
        Hold("RightArrow", () => trigger.onionIn);
        // The tutorial activator switches itself off after firing, so it fires only once.
        Assert.True(tutorial.active && !help.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true, false }, tutorial.options.ConvertAll(o => o.activeSelf).ToArray());
        // The onion opens the vignette on his side of the split screen, at half size.
        Assert.True(view.isActive && view.cam.enabled);
        Host.Run(1.5f);
        Assert.True(Near(tutorial.transform.localPosition, tutorial.showPos));
        // In split screen the wait point is shifted to the left half. With waitPos (0.5, 0.3) and
        // waitSize.x 1, this gives (0.5 - 0.79 + 0.25, 0.3 + 0.045) = (-0.04, 0.345).
        Vector3 waitOnLeft = view.waitPos + new Vector3(-0.79f + 0.25f * view.waitSize.x, 0.045f, 0f);
        Assert.True(Near(view.transform.localPosition, waitOnLeft), view.transform.localPosition.ToString());
        // The scale is half of waitSize, which is (0.5, 0.3, 0.5).
        Assert.True(Near(view.transform.localScale, view.waitSize * 0.5f));

        // The broccoli comes in too; the onion leaves and the vignette stays while the broccoli is inside.
        Hold("D", () => trigger.broccoliIn);
        Hold("LeftArrow", () => !trigger.onionIn);
        // With only the broccoli inside, the trigger is still active and the vignette has not
        // begun ending.
        Assert.True(trigger.active && !view.ending);
        Hold("A", () => !trigger.broccoliIn);
        // The vignette ends only once both heroes are out of the box.
        Assert.True(view.ending && !trigger.active);
        Host.Run(1.5f);
        // The exit point is shifted too: (2 - 0.79, 1 × 1.3, 0), which is (1.21, 1.3, 0).
        Assert.True(Near(view.transform.localPosition, new Vector3(view.endPos.x - 0.79f, view.endPos.y * 1.3f, view.endPos.z)));

        // The tutorial hid after its five seconds.
        Host.Run(2f);
        // About five seconds after it opened, the tutorial is hidden, all its options are off and
        // it is back at initPos.
        Assert.True(!tutorial.active && !tutorial.options.Exists(o => o.activeSelf) && Near(tutorial.transform.localPosition, tutorial.initPos));

        // Level up: both heroes reach stage 3 and the pop-up shows that stage for three seconds; a lower stage later
        // changes nothing.
        levelUpInterfaceController levelUp = Object.FindObjectOfType<levelUpInterfaceController>();
        // A single call raises both heroes. The level is stored on the controller and mirrored
        // into the animator's pjLevel.
        gameManager.subirDeNivel(3);
        Assert.Equal(3, Onion.level);
        Assert.Equal(3, Broccoli.anim.GetInteger("pjLevel"));
        // Stage 3 shows only the option at index 2.
        Assert.Equal(new[] { 2 }, levelUp.options.FindAll(o => o.activeSelf).ConvertAll(o => levelUp.options.IndexOf(o)).ToArray());
        Host.Run(1.5f);
        Assert.True(levelUp.active && Near(levelUp.transform.localPosition, levelUp.showPos));
        Host.Run(3f);
        // Three seconds after it is fully shown, the pop-up is back at initPos and inactive.
        Assert.True(!levelUp.active && Near(levelUp.transform.localPosition, levelUp.initPos));
        gameManager.subirDeNivel(2);
        World.Frames(2);
        // Asking for a lower stage neither shows the pop-up nor lowers a hero's level.
        Assert.False(levelUp.active);
        Assert.Equal(3, Onion.level);
    }

    [Fact]
    public void LeavingALevelFadesSavesUnlocksAndLoadsTheNextLevel()
    {
        // The setup callback opens levels up to 5, chooses two players and marks the Steam API as
        // running so that achievements are recorded.
        World.StartAt("LEVEL02", s => { s.maxLevelOpen = 5; PlayerPrefs.SetInt("numberPlayers", 2); SteamAPI.running = true; });
        exitScene exit = null;
        GameObject loading = null;
        Host.Build(() =>
        {
            // The end trigger is a unit box at the origin, where the onion stands at start. Its
            // button child is the prompt, which starts hidden.
            endTrigger end = Trigger<endTrigger>("end", new Vector3(0f, 1f, 0f), Vector3.one);
            end.btn = new GameObject("btn");
            end.btn.transform.parent = end.transform;
            end.btn.SetActive(false);
            exit = new GameObject("exitFader").AddComponent<exitScene>();
            exit.gameObject.AddComponent<MeshRenderer>();
            exit.deactivateObj = true;
            exit.waitForText = 1f;
            exit.textDuration = 1f;
            exit.fadeDuration = 1f;
            loading = new GameObject("loading");
            loading.SetActive(false);
            exit.loadingPlane = loading;
            // The fader starts inactive, so only the end trigger's link brings it in.
            exit.gameObject.SetActive(false);
            Link(end.gameObject, exit);
        });

        // The onion stands at the end and A leaves: the screen fades to black.
        World.Frames(2);
        // A single Return press while inside the end box activates the fader through the link.
        World.Press("Return", 0);
        Assert.True(exit.gameObject.activeSelf);
        Host.Run(0.5f);
        // Half a second into the one-second fade, the fader's alpha is about 0.5, and the loading
        // plane is not yet shown.
        Assert.InRange(ColorOf(exit).a, 0.4f, 0.7f);
        Assert.False(loading.activeSelf);

        // Two seconds in, the loading plane shows and the progress is saved.
        Host.Run(1.6f);
        // At 2.1 s the loading plane is on and the progress has been saved.
        Assert.True(loading.activeSelf);
        // The in-memory settings are cleared before the read, so the checks below see the settings
        // the getter returns after this reset, not the object set up at start.
        Loader.currentSettings = null;
        settings saved = Loader.currentSettings;
        // maxLevelOpen stays 5 because it was already above the next level, and actualLevelOpen
        // becomes 3.
        Assert.Equal(new[] { 5, 3 }, new[] { saved.maxLevelOpen, saved.actualLevelOpen });
        // Only the entry for this level, index 1, is marked as played in co-op; the entries on
        // either side stay false.
        Assert.True(saved.playedinCOOP[1]);
        Assert.False(saved.playedinCOOP[0] || saved.playedinCOOP[2]);
        Assert.Contains("ACH_THEESCAPE", SteamUserStats.StoredAchievements);
        Assert.Contains("ACH_INMORTAL", SteamUserStats.StoredAchievements);
        Assert.DoesNotContain("ACH_UNTOUCHABLE", SteamUserStats.StoredAchievements);

        // Three seconds later the next level loads.
        Host.Run(2.8f);
        // At 4.9 s the scene is still LEVEL02. By 5.2 s the next level has loaded.
        Assert.Equal("LEVEL02", Application.loadedLevelName);
        Host.Run(0.3f);
        Assert.Equal("LEVEL03", Application.loadedLevelName);
    }

    [Fact]
    public void IntroVideoFromTheMenuShowsItsSubtitlesAndBSkipsToLevel01()
    {
        World.StartAt("menu");
        World.Press("Return");
        MenuJuegoController main = null;
        // The main menu is looked up on each poll, and the wait ends only once that menu is active
        // and the menu flow has stopped scrolling.
        World.Until(() => (main = Object.FindObjectOfType<MenuJuegoController>()) != null && main.isActive && !MenuFlujoManager.instance.isDesplazandose);
        World.Press("Return");
        World.Press("Return");
        World.Until(() => Application.loadedLevelName == "introLevel01");
        // One frame lets the new scene's objects start before they are read.
        Host.Frame();
        playerLevel01 video = Object.FindObjectOfType<playerLevel01>();
        MovieTexture movie = (MovieTexture)video.GetComponent<Renderer>().material.mainTexture;
        Assert.True(movie.isPlaying && Camera.main.GetComponent<AudioSource>().isPlaying);

        // The first subtitle fades in after four seconds and out after its four.
        TextMesh first = video.texts[0];
        // At 4.3 s the first subtitle is on and partway through its fade-in.
        Host.Run(4.3f);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal("Hace años, el maestro entrenó a dos discípulos en su huerto.", first.text);
        Assert.InRange(first.color.a, 0.1f, 0.9f);
        Host.Run(4.5f);
        // At 8.8 s it has faded out and been deactivated.
        Assert.False(first.gameObject.activeSelf);

        // Any key shows the skip prompt for three seconds; B skips to the first level.
        exitSceneVideoController skip = Object.FindObjectOfType<exitSceneVideoController>();
        // Z is not a skip key, but any key shows the prompt.
        World.Press("Z");
        Assert.True(skip.btn.activeSelf);
        Host.Run(3.1f);
        Assert.False(skip.btn.activeSelf);
        // The prompt times out after three seconds without leaving the video scene.
        Assert.Equal("introLevel01", Application.loadedLevelName);
        // Backspace stands for B here. It stops the movie and loads LEVEL01, whose chapter intro
        // then reads chapter 1.
        World.Press("Backspace", 1);
        Assert.False(movie.isPlaying);
        Assert.Equal("LEVEL01", Application.loadedLevelName);
        Assert.Equal("Capítulo 1", Object.FindObjectOfType<chapterInitializer>().transform.Find("text").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void IntroVideoShowsEverySubtitleAndLoadsLevel01WhenItEnds()
    {
        World.StartAt("introLevel01");
        playerLevel01 video = Object.FindObjectOfType<playerLevel01>();
        var shown = new List<int>();
        // The loop records the order in which the subtitles first appear. The Time.time guard
        // fails the test if the loading plane has not shown within 25 s.
        while (video.loadingPlane == null || !video.loadingPlane.activeSelf)
        {
            Host.Frame();
            int on = video.texts.FindIndex(t => t.gameObject.activeSelf);
            if (on >= 0 && !shown.Contains(on)) shown.Add(on);
            Assert.True(Time.time < 25f);
        }
        Assert.Equal(new[] { 0, 1, 2 }, shown.ToArray());
        // index ends at 3, one past the last subtitle.
        Assert.Equal(3, video.index);
        // The next level loads about two seconds after the loading plane appears.
        Host.Run(1.9f);
        Assert.Equal("introLevel01", Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal("LEVEL01", Application.loadedLevelName);
    }

    [Fact]
    public void DialogueOnFromTheStartShowsItsBubbleInTheSideScroller()
    {
        World.StartAt("LEVEL02");
        // The camera is switched to the side-scrolling mode before the dialogue is built.
        gameManager.change2D3D(true);
        dialogueManager talk = null;
        Host.Build(() =>
        {
            talk = new GameObject("dialogue01").AddComponent<dialogueManager>();
            // The dialogue is set active directly, with no link, so it starts on its own once the
            // scene runs.
            talk.active = true;
        });
        World.Frames(2);
        floatingBubbleController bubble = talk.realBubble.GetComponent<floatingBubbleController>();
        // The bubble takes the camera that is in use at the time it is created.
        Assert.Same(gameManager.instance.usingCamera, bubble.cam);
        Assert.Equal("Por aquí, sígueme.", bubble.GetComponentInChildren<TextMesh>().text.Replace('\n', ' '));
        // In this mode the bubble is drawn at half scale.
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), bubble.transform.localScale);
    }
}
