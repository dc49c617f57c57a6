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

        onionController onion = Hero<onionController>("ONION", new Vector3(0f, 0f, 0f));
        onion.rightHandKatana = Weapon(onion, "katana_R", true);
        onion.leftHandKatana = Part(onion.transform, "katana_L", Vector3.zero);
        onion.sheath = Weapon(onion, "sheath", true);
        onion.sheath.SetActive(false);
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

        onion.kunai = broccoli.kunai = Kunai();
        gm.playerOne = onion;
        gm.playerTwo = broccoli;
        onion.otherPlayer = broccoli;
        broccoli.otherPlayer = onion;
        onion.usingCamera = gm.camOne = GameplayCamera("CAMERA_ONION", cameraTarget.ONION, onion);
        broccoli.usingCamera = gm.camTwo = GameplayCamera("CAMERA_BROCCOLI", cameraTarget.BROCCOLI, broccoli);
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
        return hero;
    }

    /// <summary>The knife prefab that a hero's help animation throws from his dummyKunai: its trail and collider
    /// wait for the throw.</summary>
    static GameObject Kunai()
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

    /// <summary>An empty child at a local position.</summary>
    static GameObject Part(Transform parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }
}
