using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemies as their prefabs hold them (the prefabs are engine art): tagged "enemie", a solid body and a hit
/// trigger (in that order: IAChili switches the second), an agent, an animator, audio and the "eyes" child, with
/// the weapons and parts each kind's Awake/Start and animation events look up. Built inside Host.Build, so the
/// fields are set before Awake, as a scene load does.
/// </summary>
public static class Enemies
{
    /// <summary>Two-player mode: both heroes stand where play puts them and neither is driven by the computer.</summary>
    public static void StartLevel()
    {
        World.StartAt("LEVEL02", s => PlayerPrefs.SetInt("numberPlayers", 2));
        UnityEngine.Random.seed = 7;
    }

    public static basePlayerController Onion { get { return gameManager.instance.playerOne; } }
    public static basePlayerController Broccoli { get { return gameManager.instance.playerTwo; } }

    /// <summary>An enemy of kind T; parent is its patrol (or null), set runs on the fresh enemy before Awake.</summary>
    public static T Build<T>(string name, Vector3 position, Transform parent = null, Action<T> set = null) where T : IABase
    {
        T enemy = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject(name);
            go.tag = "enemie";
            go.layer = 10;
            go.transform.parent = parent;
            go.transform.position = position;
            Body(go, false);
            Body(go, true);
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            VirtualAudioSource_NormalizedMultiSources audio = go.AddComponent<VirtualAudioSource_NormalizedMultiSources>();
            enemy = go.AddComponent<T>();
            enemy.realAudio = audio;
            // Fields the prefab holds: the eyes, sight, life, pace.
            // The garlic ninja's body mesh is its first child (its smoke bomb hides child 0).
            if (enemy is IAGarlic) Part(go.transform, "body", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
            enemy.eyes = Part(go.transform, "eyes", new Vector3(0f, 1.5f, 0f));
            enemy.isLooking = true;
            enemy.active = true;
            enemy.targetDeath = Prefab("prefabs/enemies/death");
            enemy.totalLife = enemy.actualLife = 6;
            enemy.fov = 120f;
            enemy.viewDistance = 18f;
            enemy.timeWait = 0.5f;
            enemy.timeAttack = 1f;
            enemy.walkSpeed = 1.5f;
            enemy.runSpeed = 3f;
            enemy.type = enemy is IAPepinoArcher ? enemieType.ARQUERO : enemy is IAPepinoAcorazado ? enemieType.ACORAZADO : enemy is IANabo ? enemieType.NABO : enemy is IAChili ? enemieType.CHILI
                : enemy is IAPuerro ? enemieType.PUERRO : enemy is IAShogun ? enemieType.SHOGUN : enemy is IAChiliBoss ? enemieType.CHILIBOSS : enemieType.PEPINO1;
            if (enemy is IAPepinoBase soldier) soldier.katana = Katana(go.transform);
            if (enemy is IAPepinoAcorazado armoured) armoured.katana = Katana(go.transform);
            if (enemy is IANabo nabo)
            {
                nabo.kamaL = Blade(go.transform, "kamaL");
                nabo.kamaR = Blade(go.transform, "kamaR");
            }
            if (enemy is IAPepinoArcher archer)
            {
                archer.arrowSource = ArrowPrefab();
                archer.arrowPosition = Part(go.transform, "arrowPosition", new Vector3(0.3f, 1.4f, 0.5f)).transform;
                GameObject push = Part(go.transform, "push", new Vector3(0f, 1f, 1f));
                push.AddComponent<SphereCollider>().isTrigger = true;
                push.AddComponent<pushTriggerArcherController>();
                push.SetActive(false);
                archer.pushGO = push;
            }
            if (enemy is IAChili chili)
            {
                GameObject maza = Part(go.transform, "maza", new Vector3(0f, 1f, 1f));
                maza.AddComponent<BoxCollider>().isTrigger = true;
                chili.maza = maza.AddComponent<mazaChiliDamageBehaviour>();
                chili.trailMaza = Part(maza.transform, "trail", Vector3.zero).AddComponent<TrailRenderer>();
                chili.explosionParticles = Prefab("prefabs/particles/explosion");
                chili.bolaFuegoPosition = Part(go.transform, "mouth", new Vector3(0f, 1.5f, 0.5f));
                chili.fuerzaExplosion = 3;
            }
            if (enemy is IAPuerro puerro)
            {
                puerro.weaponR = Edge(go.transform, "hand_R", new Vector3(0.4f, 1f, 0.3f));
                puerro.weaponL = Edge(go.transform, "hand_L", new Vector3(-0.4f, 1f, 0.3f));
                puerro.weaponStick = Edge(go.transform, "stick", new Vector3(0f, 1f, 0.3f));
            }
            if (enemy is IAGarlic ninja)
            {
                // Its clips drive it (its own Awake leaves IABase's sight unset): it does not look.
                ninja.isLooking = false;
                ninja.tallo = Part(go.transform, "tallo", new Vector3(0f, 2f, 0f)).AddComponent<SkinnedMeshRenderer>();
                ninja.kunaiL = Part(go.transform, "kunaiL", new Vector3(-0.4f, 1f, 0.3f)).AddComponent<SkinnedMeshRenderer>();
                ninja.kunaiR = Part(go.transform, "kunaiR", new Vector3(0.4f, 1f, 0.3f)).AddComponent<SkinnedMeshRenderer>();
                ninja.ObjectKunaiL = HandKunai(go.transform, "hand_L", -0.4f);
                ninja.ObjectKunaiR = HandKunai(go.transform, "hand_R", 0.4f);
                ninja.humo = Part(go.transform, "humo", Vector3.zero).AddComponent<ParticleSystem>();
            }
            if (enemy is IAGarlicOld bulb)
            {
                bulb.ObjectKunaiL = HandKunai(go.transform, "hand_L", -0.4f);
                bulb.ObjectKunaiR = HandKunai(go.transform, "hand_R", 0.4f);
                bulb.kunaiR = Part(go.transform, "kunaiR", new Vector3(0.4f, 1.2f, 0.3f));
                bulb.kunaiPosition = Part(go.transform, "kunaiPosition", new Vector3(0.4f, 1.2f, 0.6f)).transform;
                bulb.kunaiSource = KunaiPrefab();
                GameObject tele = new GameObject("teletransport");
                bulb.teletransport = tele.AddComponent<ParticleSystem>();
                Host.MakeAsset(tele);
            }
            if (enemy is IAChiliBoss boss)
            {
                GameObject maza = Part(go.transform, "maza", new Vector3(0f, 1f, 1.2f));
                CapsuleCollider c = maza.AddComponent<CapsuleCollider>();
                c.isTrigger = true;
                c.height = 2f;
                c.direction = 2;
                maza.AddComponent<NavMeshObstacle>();
                boss.maza = maza.AddComponent<mazaChiliBossDamageBehaviour>();
                boss.trailMaza = Part(maza.transform, "trail", Vector3.zero).AddComponent<TrailRenderer>();
                boss.onion = Onion;
                boss.broccoli = Broccoli;
            }
            if (set != null) set(enemy);
        });
        return enemy;
    }

    /// <summary>A patrol: an object with PatrolBean whose children are its enemies.</summary>
    public static PatrolBean Patrol(string name, Vector3 position)
    {
        PatrolBean patrol = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            patrol = go.AddComponent<PatrolBean>();
            patrol.active = true;
        });
        return patrol;
    }

    /// <summary>The friendly master at (3, 0, 3): an idle step, a walk through the points, then any further steps.</summary>
    public static IAMaestro Maestro(Transform[] walk, params transformList[] more)
    {
        IAMaestro maestro = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("maestro");
            go.transform.position = new Vector3(3f, 0f, 3f);
            go.AddComponent<NavMeshAgent>().stoppingDistance = 0.2f;
            go.AddComponent<Animator>();
            maestro = go.AddComponent<IAMaestro>();
            maestro.steps.Add(new transformList { stepStatus = maestroState.IDLE, stepList = new List<Transform>() });
            maestro.steps.Add(new transformList { stepStatus = maestroState.WALKING, stepList = new List<Transform>(walk) });
            maestro.steps.AddRange(more);
        });
        return maestro;
    }

    public static GameObject Point(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    /// <summary>A blank prefab asset registered under its path.</summary>
    public static GameObject Prefab(string path)
    {
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Host.RegisterResource(path, go);
        return go;
    }

    /// <summary>The katana in the soldier's hand: its cutting capsule (on layer 23, which the enemies' sight rays
    /// leave out), switched on by setCanDamage.</summary>
    static katanaPepinoController Katana(Transform enemy)
    {
        GameObject hand = Part(enemy, "hand_R", new Vector3(0.4f, 1f, 0.3f));
        GameObject katana = Part(hand.transform, "katana", Vector3.zero);
        katana.AddComponent<Rigidbody>().isKinematic = true;
        katanaPepinoController k = katana.AddComponent<katanaPepinoController>();
        k.dmgCapsule = Blade(katana.transform, "dmgCapsule");
        return k;
    }

    static weaponDamageBehaviour Blade(Transform parent, string name)
    {
        GameObject go = Part(parent, name, new Vector3(0f, 0f, 0.6f));
        go.layer = 23;
        CapsuleCollider c = go.AddComponent<CapsuleCollider>();
        c.radius = 0.05f;
        c.height = 1f;
        c.direction = 2;
        c.isTrigger = true;
        c.enabled = false;
        return go.AddComponent<weaponDamageBehaviour>();
    }

    /// <summary>The leek's long edges and stick (reaching 2.7 ahead): their objects are off until its clips' events.</summary>
    static weaponDamageBehaviour Edge(Transform enemy, string hand, Vector3 at)
    {
        weaponDamageBehaviour w = Blade(Part(enemy, hand, at).transform, "edge");
        CapsuleCollider c = w.GetComponent<CapsuleCollider>();
        c.height = 2.4f;
        c.center = new Vector3(0f, 0f, 0.6f);
        c.enabled = true;
        w.gameObject.SetActive(false);
        return w;
    }

    /// <summary>A garlic's kunai in its hand (side: x of the hand), reaching 1.4 ahead: its object is off until its
    /// clips' setCanDamageL/R.</summary>
    static weaponDamageBehaviour HandKunai(Transform enemy, string hand, float side)
    {
        weaponDamageBehaviour w = Blade(Part(enemy, hand, new Vector3(side, 1f, 0.3f)).transform, "kunai");
        w.GetComponent<CapsuleCollider>().enabled = true;
        w.gameObject.SetActive(false);
        return w;
    }

    /// <summary>The thrown kunai prefab: the heroes' one from the level, with a blade-sized box.</summary>
    public static GameObject KunaiPrefab()
    {
        GameObject go = Scenes.Kunai();
        go.GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.3f);
        return go;
    }

    /// <summary>The archer's arrow prefab: a trigger sphere, a trail and audio.</summary>
    static GameObject ArrowPrefab()
    {
        GameObject go = new GameObject("Arrow");
        go.tag = "arrow";
        go.AddComponent<SphereCollider>().radius = 0.1f;
        go.GetComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<TrailRenderer>().enabled = false;
        go.AddComponent<AudioSource>();
        Arrow arrow = go.AddComponent<Arrow>();
        arrow.realAudio = go.AddComponent<VirtualAudioSource_NormalizedMultiSources>();
        Host.MakeAsset(go);
        return go;
    }

    static void Body(GameObject go, bool trigger)
    {
        CapsuleCollider c = go.AddComponent<CapsuleCollider>();
        c.center = new Vector3(0f, 1f, 0f);
        c.height = 2f;
        c.radius = 0.5f;
        c.isTrigger = trigger;
    }

    public static GameObject Part(Transform parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    /// <summary>A blow as the heroes' weapons send it.</summary>
    public static void Hit(Component target, basePlayerController by, int dmg)
    {
        target.gameObject.SendMessage("damage", new damageStruct(by.gameObject, dmg, Vector3.zero), SendMessageOptions.DontRequireReceiver);
    }
}
