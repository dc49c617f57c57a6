/*
 * Tests for trap and mechanism components: each test builds its objects inside Build or
 * Host.Build, advances time with World.Frames, World.Until or Host.Run, and then checks positions,
 * activation flags and the heroes' actualLife. Spike, Platform, EnemyPrefab and ArrowAsset build
 * the fixtures that several tests share. Most tests start with Level() and then refer to the
 * heroes Onion and Broccoli. Activation goes either through a component's own setActive overloads
 * or through Link and lvlManagerController.ActivateObjects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Mechanisms;

/// <summary>
/// Issue 8: spikes, doors, mills, platforms, boilers, gears, cages, shooters and spawners.
/// </summary>
public class TrapTests
{
    /// <summary>A spike trap: the plate at its local zero and the spikes a metre below, their hurting trigger on them.</summary>
    static SpikeController Spike(string name, Vector3 position, ETypeOfSpikes type, bool active, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so the position passed in stays a world position
        // even when the spike hangs under a game object.
        go.transform.parent = parent;
        go.transform.position = position;
        Part(go.transform, "YN_ENV_PLANCHA_PINCHO", Vector3.zero);
        // The spikes start a metre under the plate, which is the lowered height the first test
        // expects while the spike is inactive.
        GameObject spikes = Part(go.transform, "YN_ENV_PINCHO", new Vector3(0f, -1f, 0f));
        // The trigger box together with SpikeControllerColliders on the spikes is what hurts a
        // hero standing over them once they rise.
        Box(spikes, new Vector3(1f, 0.8f, 1f), true);
        spikes.AddComponent<SpikeControllerColliders>();
        SpikeController spike = go.AddComponent<SpikeController>();
        spike.typeOfSpykes = type;
        spike.active = active;
        // Rising is faster than sinking. With a one-second frequency and duration, the TIME spike
        // in the first test is still down 30 frames after activation and up 60 frames later.
        spike.speedUp = 5f;
        spike.speedDown = 2f;
        spike.timeFrequency = 1f;
        spike.timeDuration = 1f;
        return spike;
    }

    /// <summary>A platform: its trigger, the two points it travels between, and the child that riders hang from.</summary>
    static PlatformController Platform(string name, Vector3 a, Vector3 b, platformType type, Movements movement)
    {
        GameObject go = new GameObject(name);
        go.transform.position = a;
        Box(go, new Vector3(2f, 1f, 2f), true);
        Part(go.transform, "pointA", Vector3.zero);
        // pointB is local to a root that sits at a, so the offset b - a puts it at world b. For
        // the lift, (-20,10,0) - (-20,5,0) gives a local offset of (0,5,0).
        Part(go.transform, "pointB", b - a);
        PlatformController platform = go.AddComponent<PlatformController>();
        // The breakable-platform test expects a hero riding the platform to be parented to this
        // child.
        platform.sonForScale = Part(go.transform, "riders", Vector3.zero);
        platform.platformType = type;
        platform.movementType = movement;
        // One test clears this flag afterwards so that the platform starts at B.
        platform.startsInAPos = true;
        return platform;
    }

    /// <summary>An enemy prefab of kind T registered under prefabs/enemies/NAME (built as the enemies' tests build them).</summary>
    static void EnemyPrefab<T>(string name) where T : IABase
    {
        // The enemy is built at y -50, away from the heroes, and registered as a resource under
        // prefabs/enemies/ plus the given name.
        Host.Build(() => Host.RegisterResource("prefabs/enemies/" + name, Enemies.Build<T>(name, new Vector3(0f, -50f, 0f)).gameObject));
    }

    /// <summary>The arrow that arrow shooters copy: a small trigger with its trail and sound.</summary>
    static GameObject ArrowAsset()
    {
        GameObject arrow = new GameObject("Arrow");
        // The arrow gets its tag, a 0.1-radius trigger, a disabled trail and an audio source whose
        // multi-source wrapper is handed to Arrow as realAudio.
        arrow.tag = "arrow";
        arrow.AddComponent<SphereCollider>().radius = 0.1f;
        arrow.GetComponent<SphereCollider>().isTrigger = true;
        arrow.AddComponent<TrailRenderer>().enabled = false;
        arrow.AddComponent<AudioSource>();
        arrow.AddComponent<Arrow>().realAudio = arrow.AddComponent<VirtualAudioSource_NormalizedMultiSources>();
        // MakeAsset turns the arrow into a template. Shooters receive it through their arrow field
        // rather than using it directly.
        Host.MakeAsset(arrow);
        return arrow;
    }

    [Fact]
    public void SpikesRiseWithTheirFlagOrOnTheirCycleAndHurtHumanHeroes()
    {
        Level();
        // Both spikes start inactive, so after 30 frames the simple one is still at -1 and the
        // onion keeps all 10 life.
        SpikeController simple = Build(() => Spike("simple", new Vector3(0f, 0f, 0f), ETypeOfSpikes.SIMPLE, false));
        SpikeController timed = Build(() => Spike("timed", new Vector3(-2f, 0f, -1f), ETypeOfSpikes.TIME, false));
        World.Frames(30);
        Assert.Equal(-1f, simple.spikes.transform.localPosition.y, 2);
        Assert.Equal(10, Onion.actualLife);

        // Up with the flag: the onion standing on them is hurt; the broccoli, driven by the computer, is not.
        Broccoli.mode = controllingMode.IA;
        // Only the simple spike comes straight up. The timed one stays down for the first 30
        // frames and has risen after 60 more.
        simple.setActive(true);
        timed.setActive(true);
        World.Frames(30);
        Assert.True(simple.spikes.transform.localPosition.y > -0.1f);
        Assert.Equal(9, Onion.actualLife);
        Assert.Equal(-1f, timed.spikes.transform.localPosition.y, 2);
        World.Frames(60);
        Assert.True(timed.spikes.transform.localPosition.y > -0.1f);
        Assert.Equal(10, Broccoli.actualLife);
        // After 60 frames the simple spike, now switched off, and the timed one, at the low point
        // of its cycle, are both at or below -1.
        simple.setActive(false);
        World.Frames(60);
        Assert.True(simple.spikes.transform.localPosition.y <= -1f);
        Assert.True(timed.spikes.transform.localPosition.y <= -1f);

        // In 2D a spike kills both heroes.
        Broccoli.mode = controllingMode.controlled;
        // After the switch to 2D, an active spike placed where the onion now stands leaves both
        // heroes dying. The broccoli is affected too, although he was not moved onto it.
        gameManager.change2D3D(true);
        Put(Onion, new Vector3(6f, 0f, 0f));
        Build(() => Spike("spike2D", new Vector3(6f, 0f, 0f), ETypeOfSpikes.SIMPLE, true));
        World.Frames(30);
        Assert.True(Onion.is2DDying);
        Assert.True(Broccoli.is2DDying);
    }

    [Fact]
    public void SpikesLeverLowersTheSpikesAndTheGameOpensItsGate()
    {
        Level();
        SpikesGameScript game = Build(() =>
        {
            GameObject go = new GameObject("SpikesGame_prefab");
            go.transform.position = new Vector3(0f, 0f, 6f);
            SpikesGameScript g = go.AddComponent<SpikesGameScript>();
            // Both spikes start active and are parented under the game object, and the lever
            // shares the same list object as the game.
            g.listOfSpikeController = new List<SpikeController> { Spike("spike0", new Vector3(-3f, 0f, 8f), ETypeOfSpikes.SIMPLE, true, go.transform), Spike("spike1", new Vector3(-4f, 0f, 8f), ETypeOfSpikes.SIMPLE, true, go.transform) };
            PullTriggerController lever = Lever("lever", new Vector3(4f, 0f, 0f), EGame.SPIKES, 1, go.transform);
            lever.listOfSpikes = g.listOfSpikeController;
            g.listOfPullTriggerController = new List<PullTriggerController> { lever };
            // The gate is only built and parented here. The test reads it back later through
            // game.finalDoor.
            Gate("BambooGate_prefab", new Vector3(0f, 0f, 12f), go.transform);
            return g;
        });
        World.Frames(2);
        Assert.False(game.IsGameFinished());
        Put(Onion, new Vector3(4f, 0f, -0.5f));
        // The single pull on Return by the onion beside the lever finishes the game, sets its
        // state to FINISHED and opens the gate, with no frame run in between.
        Pull(Onion, "Return");
        Assert.True(game.IsGameFinished());
        Assert.Equal(EnumStateOfGameSpikes.FINISHED, game.stateOfGame);
        Assert.True(game.finalDoor.GetComponent<BambooGateController>().open);
    }

    [Fact]
    public void StoneDoorRollsAndBackWhileMillAndGearCarryHeroes()
    {
        Level();
        StoneDoorController door = Build(() =>
        {
            GameObject go = new GameObject("stoneDoor");
            go.transform.position = new Vector3(10f, 0f, 10f);
            Part(go.transform, "stone", Vector3.zero);
            StoneDoorController d = go.AddComponent<StoneDoorController>();
            // The door's JumpObject must be switched on in the same call that activates the door.
            d.JumpObject = new GameObject("jump").AddComponent<externalActivationInterface>();
            return d;
        });
        door.setActive(true);
        Assert.True(door.JumpObject.active);
        World.Frames(90);
        // After 90 frames the stone has rolled from x 10 to about 11.2 and turned. After it is
        // switched off, 90 more frames bring it back to x 10.
        Assert.Equal(11.2f, door.door.transform.position.x, 1);
        Assert.NotEqual(Quaternion.identity, door.door.transform.rotation);
        door.setActive(false);
        World.Frames(90);
        Assert.Equal(10f, door.door.transform.position.x, 1);

        // The mill spins and pushes the onion in its water along its forward axis (4 units a second at speed 100).
        WaterMillController mill = Build(() =>
        {
            GameObject go = new GameObject("mill");
            go.transform.position = new Vector3(0f, 0f, 0f);
            Box(go, new Vector3(2f, 2f, 2f), true);
            WaterMillController m = go.AddComponent<WaterMillController>();
            m.mill = Part(go.transform, "wheel", Vector3.zero).transform;
            m.active = true;
            return m;
        });
        // The broccoli is moved out of the mill's 2x2x2 trigger, so only the onion is pushed. Its
        // z grows past 0.4 within 10 frames.
        Put(Broccoli, new Vector3(-20f, 0f, 0f));
        World.Frames(10);
        Assert.NotEqual(Quaternion.identity, mill.mill.rotation);
        Assert.True(Onion.transform.position.z > 0.4f);

        // An active wheel platform turns the hero in it round its centre.
        planeGearController gear = Build(() =>
        {
            GameObject go = new GameObject("gear");
            // The broccoli stands at (-20,0,0), so he starts at offset (0,0,-2) from the gear's
            // centre. The checks need that radius of 2 kept and the hero swung round to the -x
            // side.
            go.transform.position = new Vector3(-20f, 0f, 2f);
            Box(go, new Vector3(6f, 2f, 6f), true);
            planeGearController g = go.AddComponent<planeGearController>();
            g.rotationSpeed = 90f;
            g.active = true;
            return g;
        });
        World.Frames(60);
        Vector3 fromCentre = Broccoli.transform.position - gear.transform.position;
        Assert.Equal(2f, fromCentre.magnitude, 1);
        Assert.True(fromCentre.x < -1.5f);
    }

    [Fact]
    public void PlatformsLoopSwitchOnActivationAndBreakUnderAHero()
    {
        Level();
        // The loop runs between x 20 and x 24 by itself. The SWITCH lift stays at (-20,5,0) until
        // it is switched on.
        PlatformController loop = Build(() => Platform("loop", new Vector3(20f, 5f, 0f), new Vector3(24f, 5f, 0f), platformType.movable, Movements.LOOP));
        PlatformController lift = Build(() => Platform("lift", new Vector3(-20f, 5f, 0f), new Vector3(-20f, 10f, 0f), platformType.movable, Movements.SWITCH));
        Host.Run(3.2f, 0.05f);
        Assert.True(loop.transform.position.x > 23.8f);
        Assert.Equal(-20f, lift.transform.position.x);
        Assert.Equal(5f, lift.transform.position.y);
        Host.Run(3f, 0.05f);
        // After 3.2 more seconds the loop has reached B, and after 3 more it is back near A.
        Assert.True(loop.transform.position.x < 20.2f);

        // The lift goes to its other end once switched on, then stops there and switches off; again, and it comes back.
        lift.setActive(true);
        Host.Run(2f, 0.05f);
        Assert.Equal(new Vector3(-20f, 10f, 0f), lift.transform.position);
        Assert.False(lift.active);
        lift.setActive(true, 0, 0);
        Host.Run(2f, 0.05f);
        Assert.Equal(new Vector3(-20f, 5f, 0f), lift.transform.position);

        // A breakable platform under the onion: he rides it, and a second later it lets him go and falls.
        PlatformController breakable = Build(() => Platform("breakable", new Vector3(0f, -0.5f, 0f), new Vector3(0f, -0.5f, 0f), platformType.breakable, Movements.NONE));
        World.Frames(3);
        // Three frames are enough for the onion to be parented to the riders child and for entered
        // to be set.
        Assert.Equal(breakable.sonForScale.transform, Onion.transform.parent);
        Assert.True(breakable.entered);
        // After 1.2 seconds the onion is unparented, the trigger is disabled and the platform has
        // fallen below y -2.
        Host.Run(1.2f, 0.05f);
        Assert.Null(Onion.transform.parent);
        Assert.False(breakable.GetComponent<Collider>().enabled);
        Assert.True(breakable.transform.position.y < -2f);
    }

    [Fact]
    public void BoilerSwitchesItsListAndCagesCounterActivatesAtTheTotal()
    {
        Level();
        GameObject fire = new GameObject("fire");
        boilerController boiler = Build(() =>
        {
            boilerController b = new GameObject("boiler").AddComponent<boilerController>();
            // The fire object is created active, yet it is inactive two frames after the boiler
            // starts. Each setActive afterwards switches it at once, without a frame.
            b.activables = new List<GameObject> { fire };
            return b;
        });
        World.Frames(2);
        Assert.False(fire.activeSelf);
        boiler.setActive(true, 1, 0);
        Assert.True(fire.activeSelf);
        boiler.setActive(false);
        Assert.False(fire.activeSelf);

        // Two cages (doors that roll open) linked to the counter; the counter's own link snaps the cinematic door.
        cageDoorCinematic01 exit = null;
        List<StoneDoorController> cages = new List<StoneDoorController>();
        cagesCounter counter = Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject cage = new GameObject("cage" + i);
                Part(cage.transform, "door", Vector3.zero);
                // The cages are collected inside the lambda and used after Build returns, so they
                // rely on Build having run the lambda already.
                cages.Add(cage.AddComponent<StoneDoorController>());
            }
            exit = new GameObject("cageDoor").AddComponent<cageDoorCinematic01>();
            exit.endPos = Enemies.Point("endPos", new Vector3(3f, 0f, 30f)).transform;
            GameObject go = new GameObject("counter");
            go.transform.position = new Vector3(0f, 1f, 0f);
            cagesCounter c = go.AddComponent<cagesCounter>();
            // The counter tracks the cages themselves, and its text shows how many of the total
            // are active.
            c.objects = new List<externalActivationInterface>(cages.ToArray());
            c.text = Part(go.transform, "text", Vector3.zero).AddComponent<TextMesh>();
            c.timeShow = 1f;
            return c;
        });
        foreach (StoneDoorController cage in cages) Link(cage.gameObject, counter);
        // Linking the counter to the cinematic door makes the counter's completion snap the door
        // to endPos.
        Link(counter.gameObject, exit);
        World.Frames(2);
        // One cage of two shows "1 / 2" and leaves the exit door where it was.
        cages[0].setActive(true);
        Assert.Equal("1 / 2", counter.text.text);
        Assert.NotEqual(exit.endPos.position, exit.transform.position);
        World.Frames(90);
        // After 90 frames, longer than timeShow, the counter reports itself inactive. The second
        // cage then makes "2 / 2" and moves the exit to endPos in the same call.
        Assert.False(counter.active);
        cages[1].setActive(true, 0, 1);
        Assert.Equal("2 / 2", counter.text.text);
        Assert.Equal(exit.endPos.position, exit.transform.position);
    }

    [Fact]
    public void ArrowAndFireballShootersFireAtTheHeroInTheirTriggerAndHurtHim()
    {
        Level();
        GameObject arrow = ArrowAsset();
        GameObject ball = new GameObject("bolaFuego");
        ball.AddComponent<ParticleSystem>();
        // The fireball template is a 0.2-radius trigger with a particle system and the chili
        // fireball behaviour.
        ball.AddComponent<SphereCollider>().radius = 0.2f;
        ball.GetComponent<SphereCollider>().isTrigger = true;
        ball.AddComponent<bolaFuegoChiliBehaviour>();
        Host.MakeAsset(ball);

        // Each zone lies behind its hero, away from the shots' path.
        fireBallShooterController fireballs = null;
        arrowShooterController arrows = Build(() =>
        {
            GameObject go = new GameObject("arrowZone");
            // The arrow zone spans x -1..1 and z -1.2..0, and its arrows come from (-1,2,8) in
            // front. The fireball zone spans x -2.8..-1.2 and z -1..0.2, with shots from
            // (-2,1.5,-5) behind.
            go.transform.position = new Vector3(0f, 0f, -0.6f);
            Box(go, new Vector3(2f, 2f, 1.2f), true);
            arrowShooterController a = go.AddComponent<arrowShooterController>();
            a.arrow = arrow;
            a.arrowNumber = 2;
            a.pointFrom = Enemies.Point("arrowsFrom", new Vector3(-1f, 2f, 8f)).transform;
            GameObject fz = new GameObject("fireballZone");
            fz.transform.position = new Vector3(-2f, 0f, -0.4f);
            Box(fz, new Vector3(1.6f, 2f, 1.2f), true);
            fireballs = fz.AddComponent<fireBallShooterController>();
            fireballs.bolaFuegoSource = ball;
            // The test sets fireBallNumber to 0, yet still expects the broccoli to lose exactly 2
            // life.
            fireballs.fireBallNumber = 0;
            fireballs.pointFrom = Enemies.Point("fireballsFrom", new Vector3(-2f, 1.5f, -5f)).transform;
            return a;
        });
        World.Frames(3);
        Assert.True(arrows.active);
        Assert.True(fireballs.active);
        // After 90 frames the onion has lost between one and three life and the broccoli exactly
        // two, and no fireball behaviour is found in the scene.
        World.Frames(90);
        Assert.InRange(Onion.actualLife, 7, 9);
        Assert.Equal(8, Broccoli.actualLife);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<bolaFuegoChiliBehaviour>());
    }

    [Fact]
    public void ChiliShooterBurnsTheHeroEnteringItAndSpawnerSpawnsOnItsTimer()
    {
        Level();
        GameObject flames = new GameObject("fire");
        flames.AddComponent<ParticleSystem>();
        Host.MakeAsset(flames);
        ShooterControllerChili shooter = Build(() =>
        {
            GameObject go = new GameObject("shooter");
            go.transform.position = new Vector3(0f, 0f, 4f);
            for (int i = 0; i < 3; i++)
            {
                // Three capsules, each 2 tall and centred 1 up, sit on the shooter next to an
                // obstacle and an Exit point at y 1.
                CapsuleCollider c = go.AddComponent<CapsuleCollider>();
                c.center = new Vector3(0f, 1f, 0f);
                c.height = 2f;
            }
            go.AddComponent<NavMeshObstacle>();
            Part(go.transform, "Exit", new Vector3(0f, 1f, 0f));
            ShooterControllerChili sc = go.AddComponent<ShooterControllerChili>();
            sc.luz = Part(go.transform, "luz", Vector3.zero).AddComponent<Light>();
            sc.fireParticles = flames.GetComponent<ParticleSystem>();
            sc.damage = 1;
            return sc;
        });
        World.Frames(2);
        // GetComponentInChildren searches only the shooter's own hierarchy, so this particle
        // system sits under the shooter and is not the flames template. Its emission stays off
        // until activation.
        ParticleSystem fire = shooter.GetComponentInChildren<ParticleSystem>();
        Assert.False(fire.enableEmission);
        shooter.setActive(true, 0, 0);
        World.Frames(1);
        Assert.True(fire.enableEmission && shooter.luz.enabled);
        Put(Onion, new Vector3(0f, 0f, 3.8f));
        // The onion is placed at z 3.8, just in front of the shooter at z 4, and loses exactly the
        // shooter's damage of 1, going from 10 to 9.
        Assert.Equal(9, Onion.actualLife);

        // The spawner sends a patrol of its enemy timeWait seconds after it is switched on.
        EnemyPrefab<IAPepinoBase>("PEPINO1");
        spawnerController spawner = Build(() =>
        {
            GameObject go = new GameObject("spawner");
            go.transform.position = new Vector3(30f, 0f, 30f);
            spawnerController sp = go.AddComponent<spawnerController>();
            sp.prefabName = enemieType.PEPINO1;
            sp.timeWait = 1f;
            return sp;
        });
        // These 1.5 seconds pass before activation and already exceed timeWait. The checks at 0.9
        // and 1.1 seconds after activation therefore show that the wait counts from activation.
        Host.Run(1.5f);
        Link(0, spawner.gameObject, spawner);
        lvlManagerController.ActivateObjects(spawner.gameObject, true);
        Host.Run(0.9f);
        Assert.Null(GameObject.Find("Patrol"));
        Host.Run(0.2f);
        GameObject patrol = GameObject.Find("Patrol");
        // The first patrol holds one enemy within half a unit of the spawner, and combat becomes
        // active.
        Assert.Equal(1, patrol.transform.childCount);
        Assert.True(Vector3.Distance(new Vector3(30f, 0f, 30f), patrol.transform.GetChild(0).position) < 0.5f);
        Assert.True(combatManager.instance.isCombatActive);
        // Still active, it sends the next patrol one timeWait later.
        Host.Run(1f);
        // Still active, the spawner sends a second patrol one timeWait later.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<PatrolBean>().Length);
    }

    [Fact]
    public void ChiliStageSendsPatrolsUntilTheyRunOutThenARandomLeverAndSingleChilisMeanwhile()
    {
        Level();
        EnemyPrefab<IAChili>("CHILI");
        stageChiliController stage = Build(() =>
        {
            GameObject hidden = new GameObject("hidden");
            // The boss and the vignettes sit under an inactive object.
            hidden.SetActive(false);
            fireChiliBoss fire = new GameObject("fireChiliBoss").AddComponent<fireChiliBoss>();
            fire.boss = Part(hidden.transform, "boss", Vector3.zero).AddComponent<IAChiliBoss>();
            stageChiliController st = new GameObject("stage").AddComponent<stageChiliController>();
            st._fireChiliBoss = fire;
            // Two chilis per patrol and a single patrol remaining make one patrol wave before the
            // stage runs out.
            st.chilisPorPatrulla = 2;
            st.patrullasRestantes = 1;
            st.pullTriggersAux = new List<PullTriggerController>();
            for (int i = 0; i < 2; i++)
            {
                GameObject platform = new GameObject("platform" + i);
                // The platforms stand at x -10 and x 10, y -3, z 20. Each lifts 3 units to B when
                // switched, and carries an inactive CHILIBOSS lever numbered by its index.
                platform.transform.position = new Vector3(20f * i - 10f, -3f, 20f);
                Part(platform.transform, "pointA", Vector3.zero);
                Part(platform.transform, "pointB", new Vector3(0f, 3f, 0f));
                platform.AddComponent<PlatformController>().movementType = Movements.SWITCH;
                platform.GetComponent<PlatformController>().startsInAPos = true;
                PullTriggerController lever = Lever("lever" + i, platform.transform.position, EGame.CHILIBOSS, i, platform.transform);
                GameObject vignette = Part(hidden.transform, "vignette" + i, Vector3.zero);
                vignette.AddComponent<MeshRenderer>();
                Part(vignette.transform, "border", Vector3.zero).AddComponent<MeshRenderer>();
                lever.vignettePropia = vignette.AddComponent<vignetteController>();
                lever.vignettePropia.cam = Part(vignette.transform, "cam", Vector3.zero).AddComponent<Camera>();
                lever.vignettePropia.renderPlane = vignette;
                lever.gameObject.SetActive(false);
                st.pullTriggersAux.Add(lever);
            }
            // The spawn points are at (30,0,30) and (45,0,30).
            for (int i = 0; i < 2; i++) st.chilisSpawnPoints.Add(Enemies.Point("spawn" + i, new Vector3(15f * i + 30f, 0f, 30f)));
            return st;
        });
        World.Frames(2);
        Link(0, stage.gameObject, stage);
        lvlManagerController.ActivateObjects(stage.gameObject, true);
        // After activation, one lever is the boss fire's trigger: it is active, its platform is
        // active, and it is the only entry in pullTriggers.
        PullTriggerController first = stage._fireChiliBoss.trigger;
        Assert.True(first.gameObject.activeSelf && first.transform.parent.GetComponent<PlatformController>().active);
        Assert.Single(stage.pullTriggers);
        Assert.True(stage.isTriggerFuera);

        // While the lever is out, single chilis drop in from the air.
        World.Until(() => stage.listaChilis.Count == 1, 700);
        Assert.Equal(31f, stage.listaChilis[0].transform.position.y, 1);

        // The boss calls the fire: patrols come once the chilis are gone, and when they run out, another lever.
        stage.isTriggerFuera = false;
        // Frames are run after each Destroy, so the stage sees the chilis gone before the checks.
        foreach (IABase chili in stage.listaChilis) UnityEngine.Object.Destroy(chili.gameObject);
        World.Frames(3);
        // The first clearance brings one patrol of two chilis, leaves no patrols remaining and
        // hides the first lever.
        Assert.Equal(2, stage.listaChilis.Count);
        Assert.Equal(0, stage.patrullasRestantes);
        Assert.False(stage.pullTriggers[0].gameObject.activeSelf);
        foreach (IABase chili in stage.listaChilis) UnityEngine.Object.Destroy(chili.gameObject);
        World.Frames(3);
        // The second clearance ends the patrols: a different lever becomes the trigger and is
        // active, and pullTriggers is empty.
        Assert.True(stage.isTriggerFuera);
        Assert.Empty(stage.pullTriggers);
        Assert.NotEqual(first, stage._fireChiliBoss.trigger);
        Assert.True(stage._fireChiliBoss.trigger.gameObject.activeSelf);
    }

    [Fact]
    public void ShootersThatDoDamageGetADamageColliderOnTheirFlames()
    {
        Level();
        GameObject flames = new GameObject("fire");
        flames.AddComponent<ParticleSystem>();
        Host.MakeAsset(flames);
        ShooterController shooter = null;
        ShooterControllerChili chili = Build(() =>
        {
            GameObject go = new GameObject("shooter");
            go.transform.position = new Vector3(30f, 0f, 30f);
            // Each shooter root has three default capsule colliders besides the ones on its
            // flames.
            for (int i = 0; i < 3; i++) go.AddComponent<CapsuleCollider>();
            Part(go.transform, "Exit", new Vector3(0f, 1f, 0f));
            shooter = go.AddComponent<ShooterController>();
            shooter.luz = Part(go.transform, "luz", Vector3.zero).AddComponent<Light>();
            shooter.fireParticles = flames.GetComponent<ParticleSystem>();
            shooter.doDamage = true;
            GameObject gc = new GameObject("chiliShooter");
            gc.transform.position = new Vector3(-30f, 0f, 30f);
            for (int i = 0; i < 3; i++) gc.AddComponent<CapsuleCollider>();
            Part(gc.transform, "Exit", new Vector3(0f, 1f, 0f));
            ShooterControllerChili sc = gc.AddComponent<ShooterControllerChili>();
            sc.luz = Part(gc.transform, "luz", Vector3.zero).AddComponent<Light>();
            sc.fireParticles = flames.GetComponent<ParticleSystem>();
            sc.doDamage = true;
            return sc;
        });
        World.Frames(2);
        // For ShooterController, the damage collider belongs to the same object as its current
        // particle system.
        Assert.Same(shooter.currentParticlesSystem.gameObject, shooter.damageCollider.gameObject);
        // For the chili shooter, the test looks for a capsule collider on the particle system
        // beneath it.
        Assert.NotNull(chili.GetComponentInChildren<ParticleSystem>().GetComponent<CapsuleCollider>());
    }

    [Fact]
    public void SpikeWithoutPlateSinksAndRisesAndMillPushesEachHeroOnce()
    {
        Level();
        SpikeController spike = Build(() =>
        {
            GameObject go = new GameObject("bare");
            go.transform.position = new Vector3(30f, 0f, 30f);
            // Without a plate, the spikes start at local zero instead of a metre down. While
            // inactive, 90 frames sink them below -1.5, and 60 frames after activation they are
            // above -0.1.
            Part(go.transform, "YN_ENV_PINCHO", Vector3.zero);
            SpikeController s = go.AddComponent<SpikeController>();
            s.typeOfSpykes = ETypeOfSpikes.SIMPLE;
            s.speedUp = 5f;
            s.speedDown = 2f;
            return s;
        });
        World.Frames(90);
        Assert.True(spike.spikes.transform.localPosition.y < -1.5f);
        spike.setActive(true);
        World.Frames(60);
        Assert.True(spike.spikes.transform.localPosition.y > -0.1f);

        // Both heroes in the mill's water: each goes 4 units a second, not twice that.
        Build(() =>
        {
            GameObject go = new GameObject("mill");
            // The 6x2x6 trigger centred at (-1,0,-0.5) takes in both heroes.
            go.transform.position = new Vector3(-1f, 0f, -0.5f);
            Box(go, new Vector3(6f, 2f, 6f), true);
            WaterMillController m = go.AddComponent<WaterMillController>();
            m.mill = Part(go.transform, "wheel", Vector3.zero).transform;
            m.active = true;
            return m;
        });
        float onionZ = Onion.transform.position.z, broccoliZ = Broccoli.transform.position.z;
        Host.Run(0.25f);
        // At 4 units a second, 0.25 seconds moves each hero about 1 unit, within 0.8..1.2. Pushing
        // a hero twice would give about 2.
        Assert.InRange(Onion.transform.position.z - onionZ, 0.8f, 1.2f);
        Assert.InRange(Broccoli.transform.position.z - broccoliZ, 0.8f, 1.2f);
    }

    [Fact]
    public void SwitchPlatformStartingAtBGoesToAOnItsFirstActivation()
    {
        Level();
        PlatformController lift = Build(() =>
        {
            PlatformController p = Platform("lift", new Vector3(-20f, 5f, 0f), new Vector3(-20f, 10f, 0f), platformType.movable, Movements.SWITCH);
            // With startsInAPos cleared, two frames put the lift at B, (-20,10,0), although its
            // root was built at A.
            p.startsInAPos = false;
            return p;
        });
        World.Frames(2);
        Assert.Equal(new Vector3(-20f, 10f, 0f), lift.transform.position);
        // The first activation goes to A and the second back to B, each within 2 seconds.
        lift.setActive(true);
        Host.Run(2f, 0.05f);
        Assert.Equal(new Vector3(-20f, 5f, 0f), lift.transform.position);
        lift.setActive(true);
        Host.Run(2f, 0.05f);
        Assert.Equal(new Vector3(-20f, 10f, 0f), lift.transform.position);
    }

    [Fact]
    public void ArrowShooterFiresOnlyWhenAHeroEntersAndItsArrowsStayNailed()
    {
        Level();
        GameObject arrow = ArrowAsset();
        // The onion is moved to (6,0,6), outside the zone's x -1..1 and z -1.2..0, before the
        // shooter is built.
        Put(Onion, new Vector3(6f, 0f, 6f));
        arrowShooterController shooter = Build(() =>
        {
            GameObject go = new GameObject("arrowZone");
            go.transform.position = new Vector3(0f, 0f, -0.6f);
            Box(go, new Vector3(2f, 2f, 1.2f), true);
            arrowShooterController a = go.AddComponent<arrowShooterController>();
            a.arrow = arrow;
            a.arrowNumber = 1;
            a.pointFrom = Enemies.Point("arrowsFrom", new Vector3(-1f, 2f, 8f)).transform;
            return a;
        });
        // Switched on with no hero in it, it has no one to aim at and waits.
        shooter.setActive(true);
        World.Frames(30);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Arrow>());

        // The onion walks in: the burst hits him and its arrows stay stuck for a while.
        Put(Onion, Vector3.zero);
        World.Frames(90);
        Assert.True(Onion.actualLife < 10);
        int nailed = UnityEngine.Object.FindObjectsOfType<Arrow>().Length;
        Assert.True(nailed > 0);

        // Switched off, it does not fire again.
        shooter.setActive(false);
        World.Frames(30);
        // For 30 frames after the shooter is switched off, the arrow count stays exactly the same:
        // none are added and none are removed.
        Assert.Equal(nailed, UnityEngine.Object.FindObjectsOfType<Arrow>().Length);
    }

    [Fact]
    public void DraggedPieceFollowsTheCursorAtItsDepthUnderAPerspectiveCamera()
    {
        // World.Fresh is used here instead of Level: the test needs only a tagged main camera 10
        // units in front of the piece and the piece with its collider.
        World.Fresh();
        Camera cam = null;
        dragDropController drag = null;
        Host.Build(() =>
        {
            GameObject camGo = new GameObject("cam") { tag = "MainCamera" };
            camGo.transform.position = new Vector3(0f, 0f, -10f);
            cam = camGo.AddComponent<Camera>();
            drag = new GameObject("piece").AddComponent<dragDropController>();
            drag.gameObject.AddComponent<BoxCollider>();
            drag.transform.position = new Vector3(2f, 1f, 0f);
        });
        Host.Frame();
        // The start and target points are turned into viewport coordinates and then scaled by the
        // screen size to get the mouse positions in pixels.
        Vector3 on = cam.WorldToViewportPoint(new Vector3(2f, 1f, 0f)), to = cam.WorldToViewportPoint(new Vector3(-1f, 3f, 0f));
        Host.SetMouse(new Vector3(on.x * Screen.width, on.y * Screen.height, 0f));
        // The button is pressed over the piece, and the mouse then moves to the target. Two frames
        // later the piece must be within 0.01 of (-1,3,0), at the same depth of z 0 it started at.
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMouse(new Vector3(to.x * Screen.width, to.y * Screen.height, 0f));
        World.Frames(2);
        Assert.True(Vector3.Distance(new Vector3(-1f, 3f, 0f), drag.transform.position) < 0.01f);
    }
}
