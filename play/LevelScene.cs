using UnityEngine;

public static partial class Scenes
{
    /// <summary>The heroes' run: how fast the run clip carries a hero at animator speed 1, the pace of the computer
    /// partner's agent too (basePlayerController scales its speed by 7).</summary>
    const float RunSpeed = 7f;
    /// <summary>The camera points around a hero: CLOSER, CLOSE, MEDIUM and FAR, as (distance behind, height).</summary>
    static readonly Vector2[] CameraDistances = { new Vector2(3f, 1.5f), new Vector2(5f, 2.5f), new Vector2(8f, 4f), new Vector2(11f, 5.5f) };

    /// <summary>
    /// A level ("LEVEL" + two digits): the ground, the level's managers, the onion (player one) and the broccoli
    /// (player two), and a gameplay camera for each. gameManager reads the number of players and sets who drives
    /// whom when the level starts.
    /// </summary>
    public static void Level(string name)
    {
        GameObject ground = new GameObject("ground");
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);

        gameManager gm = new GameObject("gameManager").AddComponent<gameManager>();
        new GameObject("lvlManager").AddComponent<lvlManagerController>();
        new GameObject("combatManager").AddComponent<combatManager>();
        GameObject audio = new GameObject("audioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<audioManager>();
        new GameObject("ResetObjectManager").AddComponent<ResetObjectManager>();
        // Side-scrolling deaths: Manager2D and its black plane, which closes on a death and opens on the heroes back.
        Manager2D deaths2D = new GameObject("Manager2D").AddComponent<Manager2D>();
        deaths2D.fader = new GameObject("scrollFader").AddComponent<scrollCameraFader>();
        deaths2D.fader.gameObject.AddComponent<MeshRenderer>();
        deaths2D.fader.gameObject.SetActive(false);
        PauseMenu();
        // Steam, for the level's stats and achievements (kept across loads; a second one removes itself).
        new GameObject("SteamManager").AddComponent<SteamManager>();

        onionController onion = Hero<onionController>("ONION", new Vector3(0f, 0f, 0f));
        onion.rightHandKatana = Weapon(onion, "katana_R", true);
        onion.leftHandKatana = Part(onion.transform, "katana_L", Vector3.zero);
        onion.sheath = Weapon(onion, "sheath", true);
        onion.sheath.SetActive(false);
        // The shield effect a blocked blow shows.
        onion.particleDefense = new GameObject("particleDefense");
        Host.MakeAsset(onion.particleDefense);
        onion.hardMoveObject = HitZone<hardMoveOnion>(onion, "hardMove");
        onion.hardMoveEndObject = HitZone<hardMoveFinishOnion>(onion, "hardMoveEnd");
        onion.hardMoveObject.parent = onion.hardMoveEndObject.parent = onion.gameObject;
        onion.hardMoveObject.gameObject.SetActive(false);
        onion.hardMoveEndObject.gameObject.SetActive(false);

        broccoliController broccoli = Hero<broccoliController>("BROCCOLI", new Vector3(-2f, 0f, -1f));
        broccoli.canLockpick = true;
        broccoli.weapon = Part(broccoli.transform, "nunchakos", Vector3.zero);
        broccoli.nunchakoDerecho = Weapon(broccoli, "nunchako_R", false).GetComponent<weaponDamageBehaviour>();
        broccoli.nunchakoIzquierdo = Weapon(broccoli, "nunchako_L", false).GetComponent<weaponDamageBehaviour>();
        broccoli.pushTrigger = HitZone<pushTriggerController>(broccoli, "pushTrigger").gameObject;
        broccoli.soryukenTrigger = HitZone<soryukenTriggerController>(broccoli, "soryukenTrigger").gameObject;
        broccoli.wushuTrigger = HitZone<wushuTriggerController>(broccoli, "wushuTrigger").gameObject;
        broccoli.kickTrigger = HitZone<kickTriggerController>(broccoli, "kickTrigger").gameObject;
        // The soryuken and wushu zones' owner (push and kick look theirs up) and the soryuken's fixed rotation; her
        // weapons and blow zones wait, switched off, for the animation event of a blow.
        broccoli.soryukenTrigger.GetComponent<soryukenTriggerController>().parent = broccoli.wushuTrigger.GetComponent<wushuTriggerController>().parent = broccoli.gameObject;
        broccoli.soryukenTrigger.GetComponent<soryukenTriggerController>().initRotation = Quaternion.identity;
        broccoli.reiniciaDamages();

        onion.kunai = broccoli.kunai = Kunai();
        gm.playerOne = onion;
        gm.playerTwo = broccoli;
        onion.otherPlayer = broccoli;
        broccoli.otherPlayer = onion;
        onion.usingCamera = gm.camOne = GameplayCamera("CAMERA_ONION", cameraTarget.ONION, onion);
        broccoli.usingCamera = gm.camTwo = GameplayCamera("CAMERA_BROCCOLI", cameraTarget.BROCCOLI, broccoli);
        ScrollCameras(gm, onion, broccoli);
        Interface();
    }

    /// <summary>
    /// A hero as its scene object holds it: on layer 11 tagged "player", a CharacterController standing on the
    /// ground, a NavMeshAgent and NavMeshObstacle, an Animator whose run carries it forward, audio, and the children
    /// that the hero and its camera look up (the help prompt "Quad", "auxCamLookAt", "ray_findPlayer", the mesh, the
    /// direction pointers, the lock-picking view).
    /// </summary>
    static T Hero<T>(string name, Vector3 position) where T : basePlayerController
    {
        GameObject go = new GameObject(name);
        go.tag = "player";
        go.layer = 11;
        go.transform.position = position;
        CharacterController controller = go.AddComponent<CharacterController>();
        controller.center = new Vector3(0f, 1f, 0f);
        go.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
        go.AddComponent<NavMeshObstacle>();
        Animator anim = go.AddComponent<Animator>();
        Host.SetRootMotion(anim, a => Vector3.forward * a.GetFloat("speed") * RunSpeed);
        go.AddComponent<AudioSource>();
        T hero = go.AddComponent<T>();
        hero.realAudio = go.GetComponent<VirtualAudioSource_NormalizedMultiSources>();
        hero.totalLife = hero.actualLife = 10;
        hero.rotationSpeed = 50f;
        // The 3D jump values (basePlayerController.change2D3D(false) sets the same).
        hero.gravity = -9.8f;
        hero.jumpSpeed = 4f;
        hero.speedInJump = 2.5f;
        hero.vSpeed = 0f;

        Part(go.transform, "Quad", new Vector3(0f, 2.5f, 0f)).AddComponent<MeshRenderer>().enabled = false;
        Part(go.transform, "auxCamLookAt", new Vector3(0f, 1f, 0f));
        Part(go.transform, "ray_findPlayer", new Vector3(0f, 1f, 0f));
        hero.visualMesh = Part(go.transform, "mesh", Vector3.zero);
        hero.visualMesh.AddComponent<SkinnedMeshRenderer>();
        hero.rayTarget = Part(go.transform, "rayTarget", new Vector3(0f, 0.5f, 0f));
        hero.pointer = Part(go.transform, "pointer", new Vector3(0f, 0.5f, 0f));
        hero.cameraLockPicking = Part(go.transform, "cameraLockPicking", new Vector3(0f, 2f, -2f));
        hero.dummyKunai = Part(go.transform, "dummyKunai", new Vector3(0.3f, 1.2f, 0.3f));
        Repulsion(hero);
        return hero;
    }

    /// <summary>
    /// The hero's "repulsion" trigger, a capsule over his head on layer 23 (which the enemies' sight rays leave out)
    /// that pushes the other hero off it (RepulsionTrigger, tagged RepulsionOnion or RepulsionBroccoli); shots pass
    /// through it by its name.
    /// </summary>
    static void Repulsion(basePlayerController hero)
    {
        GameObject repulsion = Part(hero.transform, "repulsion", Vector3.zero);
        repulsion.layer = 23;
        repulsion.tag = hero.name == "ONION" ? "RepulsionOnion" : "RepulsionBroccoli";
        hero.repulsion = repulsion.AddComponent<CapsuleCollider>();
        hero.repulsion.center = new Vector3(0f, 2.5f, 0f);
        hero.repulsion.height = 1.6f;
        hero.repulsion.radius = 0.6f;
        hero.repulsion.isTrigger = true;
        repulsion.AddComponent<RepulsionTrigger>();
    }

    /// <summary>The knife prefab that a hero's help animation throws from his dummyKunai: its trail and collider
    /// wait for the throw.</summary>
    public static GameObject Kunai()
    {
        GameObject go = new GameObject("kunai");
        go.AddComponent<MeshRenderer>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.enabled = false;
        go.AddComponent<TrailRenderer>().enabled = false;
        go.AddComponent<kunaiController>();
        Host.MakeAsset(go);
        return go;
    }

    /// <summary>A hand weapon's hit zone, a small trigger (its first child is the trail), switched off until a blow.</summary>
    static GameObject Weapon(basePlayerController hero, string name, bool onionBlade)
    {
        GameObject go = Part(hero.transform, name, new Vector3(0.5f, 1f, 0.5f));
        go.layer = 2;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.enabled = !onionBlade;
        go.AddComponent<weaponDamageBehaviour>().parent = hero.gameObject;
        Part(go.transform, "trail", Vector3.zero).SetActive(false);
        return go;
    }

    /// <summary>A blow zone in front of a hero: a trigger whose force his animation events set.</summary>
    static T HitZone<T>(basePlayerController hero, string name) where T : MonoBehaviour
    {
        GameObject go = Part(hero.transform, name, new Vector3(0f, 1f, 1f));
        go.layer = 2;
        go.AddComponent<SphereCollider>().isTrigger = true;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A hero's gameplay camera rig, as gameplayCamera looks it up: the camera (tagged MainCamera, with its own
    /// CharacterController and the "ZoomPoints" child) beside the rig's "damage_plane", "CamPoints" (16 rotations
    /// round the hero, each CLOSE, MEDIUM and FAR, in that order) and "CloserPoints" (the 16 rotations at CLOSER).
    /// The camera starts behind its hero at MEDIUM, as SetDefault puts it.
    /// </summary>
    static Camera GameplayCamera(string name, cameraTarget target, basePlayerController hero)
    {
        Transform rig = new GameObject(name).transform;
        GameObject cam = Part(rig, "gameplayCamera", Vector3.zero);
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        CharacterController controller = cam.AddComponent<CharacterController>();
        controller.radius = 0.2f;
        controller.height = 0.4f;
        cam.AddComponent<AudioListener>();
        Transform zoom = Part(cam.transform, "ZoomPoints", Vector3.zero).transform;
        for (int i = 0; i < 4; i++) Part(zoom, "zoomPoint" + i, Vector3.zero);
        Part(rig, "damage_plane", Vector3.zero).AddComponent<MeshRenderer>();

        Transform points = Part(rig, "CamPoints", hero.transform.position).transform;
        Transform closer = Part(rig, "CloserPoints", hero.transform.position).transform;
        for (int r = 0; r < 16; r++)
        {
            Quaternion round = Quaternion.Euler(0f, -22.5f * r, 0f);
            for (int z = 1; z <= 3; z++)
                Part(points, ((rotation)r) + "_" + ((zoom)z), round * new Vector3(0f, CameraDistances[z].y, -CameraDistances[z].x));
            Part(closer, ((rotation)r) + "_CLOSER", round * new Vector3(0f, CameraDistances[0].y, -CameraDistances[0].x));
        }
        cam.transform.position = hero.transform.TransformPoint(new Vector3(0f, CameraDistances[2].y, -CameraDistances[2].x));
        cam.transform.LookAt(hero.transform.Find("auxCamLookAt"));
        cam.AddComponent<gameplayCamera>().playerTarget = target;
        return camera;
    }

    /// <summary>
    /// What the level shows in front of the player (held by mainCameraController): the chapter intro (a black plane
    /// with the chapter's "text" and "name"), the tutorial pop-up (one picture a step) and the level-up pop-up (one
    /// a hero level stage), and the speech bubble prefab that dialogues and heroes load.
    /// </summary>
    static void Interface()
    {
        Transform hud = new GameObject("interface").AddComponent<mainCameraController>().transform;
        GameObject intro = Part(hud, "chapterIntro", new Vector3(0f, 0f, 1f));
        intro.AddComponent<MeshRenderer>();
        intro.AddComponent<AudioSource>();
        foreach (string text in new[] { "text", "name" })
        {
            GameObject label = Part(intro.transform, text, new Vector3(0f, text == "text" ? 0.1f : -0.1f, -0.01f));
            label.AddComponent<MeshRenderer>();
            label.AddComponent<TextMesh>();
        }
        chapterInitializer chapter = intro.AddComponent<chapterInitializer>();
        chapter.waitForText = 1f;
        chapter.textDuration = 2f;
        chapter.fadeDuration = 1f;

        tutorialInterfaceController tutorial = Part(hud, "tutorialInterface", new Vector3(0f, -1f, 1f)).AddComponent<tutorialInterfaceController>();
        tutorial.options = PopUpOptions(tutorial.transform, "interface/tutorial/step", 4);
        tutorial.initPos = tutorial.transform.localPosition;
        tutorial.showPos = new Vector3(0f, -0.4f, 1f);
        tutorial.timeShow = 5f;
        levelUpInterfaceController levelUp = Part(hud, "levelUpInterface", new Vector3(0f, 1f, 1f)).AddComponent<levelUpInterfaceController>();
        levelUp.options = PopUpOptions(levelUp.transform, "interface/levelUp/stage", 10);
        levelUp.initPos = levelUp.transform.localPosition;
        levelUp.showPos = new Vector3(0f, 0.4f, 1f);
        levelUp.timeShow = 3f;
        Part(hud, "bossLife", Vector3.zero).AddComponent<GUIBossLifeScript>();

        GameObject bubble = new GameObject("dialogue");
        SpeechBubble(bubble.transform);
        floatingBubbleController floating = bubble.AddComponent<floatingBubbleController>();
        floating.pointer = Part(bubble.transform, "pointer", Vector3.zero);
        floating.t = Part(bubble.transform, "t", Vector3.zero).transform;
        Host.RegisterResource("prefabs/bubbles/dialogue", bubble);
    }

    /// <summary>A pop-up's pictures, hidden, the first one numbered 1.</summary>
    static System.Collections.Generic.List<GameObject> PopUpOptions(Transform popUp, string pictures, int count)
    {
        var options = new System.Collections.Generic.List<GameObject>();
        for (int i = 1; i <= count; i++)
        {
            GameObject option = Part(popUp, "option" + i, Vector3.zero);
            option.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { mainTexture = Resources.Load<Texture>(pictures + i.ToString("00")) };
            option.SetActive(false);
            options.Add(option);
        }
        return options;
    }

    /// <summary>
    /// A speech bubble as a cutscene's conversation or the bubble prefab holds it: the balloon ("bocadillo", a
    /// trigger box with its picture as first child), the tail ("pincho"), the text and the button prompt "Quad".
    /// </summary>
    public static textBubbleController SpeechBubble(Transform parent)
    {
        GameObject go = Part(parent, "bubble", Vector3.zero);
        textBubbleController bubble = go.AddComponent<textBubbleController>();
        bubble.bocadillo = Part(go.transform, "bocadillo", Vector3.zero);
        bubble.bocadillo.AddComponent<BoxCollider>().isTrigger = true;
        Part(bubble.bocadillo.transform, "picture", Vector3.zero).AddComponent<MeshRenderer>();
        bubble.pincho = Part(go.transform, "pincho", new Vector3(0f, -0.5f, 0f));
        GameObject text = Part(go.transform, "text", Vector3.zero);
        text.AddComponent<MeshRenderer>();
        text.AddComponent<TextMesh>().characterSize = 0.02f;
        bubble.text = text.AddComponent<Text3DController>();
        GameObject button = Part(go.transform, "Quad", Vector3.zero);
        button.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        button.SetActive(false);
        return bubble;
    }

    /// <summary>
    /// The side-scrolling part of a level: the scroll camera rigs of one and two players (a camera2D with its Camera as
    /// first child, 20 behind on X looking along +X, so the route runs along Z), the two-player frustum that holds the
    /// heroes inside the view, the scroll entry (setInScroll, which puts both heroes on its point) and exit (setIn3D).
    /// The cameras wait at the entry, switched off until the level switches to 2D.
    /// </summary>
    static void ScrollCameras(gameManager gm, onionController onion, broccoliController broccoli)
    {
        Vector3 start = new Vector3(0f, 0f, 30f);
        camera2D[] rigs = new camera2D[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject rig = new GameObject(i == 0 ? "SCROLL_CAMERA_1P" : "SCROLL_CAMERA_2P");
            rig.transform.position = start;
            GameObject cam = Part(rig.transform, "scrollCamera", new Vector3(-20f, 5.5f, 0f));
            cam.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            cam.tag = "MainCamera";
            rigs[i] = rig.AddComponent<camera2D>();
            rigs[i].cam = cam.AddComponent<Camera>();
            rigs[i].target = onion.gameObject;
            rigs[i].OnionReference = onion;
            rigs[i].BroccoliReference = broccoli;
            rigs[i].limitDownY = -20f;
            rig.SetActive(false);
        }
        gm.scrollCam1P = rigs[0].gameObject;
        gm.scrollCam2P = rigs[1].gameObject;

        GameObject frustum = new GameObject("CAMERA_FRUSTRUM");
        GameObject frustumCam = Part(frustum.transform, "frustumCamera", new Vector3(-20f, 1f, 0f));
        frustumCam.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        camera2DFrustrum holder = frustum.AddComponent<camera2DFrustrum>();
        holder.cam = frustumCam.AddComponent<Camera>();
        holder.cam.enabled = false;
        holder.OnionReference = onion;
        holder.BroccoliReference = broccoli;
        holder.limitDownY = -20f;
        frustum.transform.position = start;
        frustum.SetActive(false);
        onion.camara2DFrustrum = broccoli.camara2DFrustrum = frustum;

        setInScroll entry = new GameObject("SCROLL_ENTRY").AddComponent<setInScroll>();
        entry.transform.position = start;
        entry.point = Part(entry.transform, "point", Vector3.zero).transform;
        entry.camera1p = rigs[0];
        entry.camera2p = rigs[1];
        entry.cameraFustrum = holder;
        setIn3D exit = new GameObject("SCROLL_EXIT").AddComponent<setIn3D>();
        exit.transform.position = new Vector3(0f, 0f, 60f);
        exit.point = exit.transform;
    }

    /// <summary>An empty child at a local position.</summary>
    static GameObject Part(Transform parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }
}
