/*
 * Builds puzzle mechanisms (levers, bamboo gates, pumpkin places, press prompts) from plain
 * GameObjects and registers activation links with lvlManagerController. PuzzleTests imports the
 * builders through using static and calls them inside Build, which runs the factory through
 * Host.Build and returns what it made. Each fact first calls Level, which restarts LEVEL02 in
 * two-player mode with a fixed random seed. The fact then moves the heroes with Put, triggers
 * mechanisms with key presses or Pull, and steps frames before reading the activation flags, gate
 * states and saved counters. Links registered with Link make lvlManagerController switch on
 * further targets whenever their source is activated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Mechanisms;

/// <summary>
/// The mechanisms as their prefabs hold them (the prefabs are engine art), built in the level that play builds.
/// </summary>
public static class Mechanisms
{
    /// <summary>
    /// Read from gameManager.instance on each access, so they follow whichever level instance is
    /// current.
    /// </summary>
    public static basePlayerController Onion { get { return gameManager.instance.playerOne; } }
    public static basePlayerController Broccoli { get { return gameManager.instance.playerTwo; } }

    /// <summary>LEVEL02 in two-player mode: both heroes stand still where play puts them.</summary>
    public static void Level()
    {
        World.StartAt("LEVEL02", s => PlayerPrefs.SetInt("numberPlayers", 2));
        // A fixed seed makes any random choices repeat from run to run, which keeps orders such as
        // the Simon sequence stable.
        UnityEngine.Random.seed = 3;
    }

    /// <summary>
    /// The factory's result is captured in a local through the closure; if the callback never ran,
    /// default(T) comes back.
    /// </summary>
    public static T Build<T>(Func<T> build) { T t = default(T); Host.Build(() => t = build()); return t; }

    public static GameObject Part(Transform parent, string name, Vector3 localPosition)
    {
        return Enemies.Part(parent, name, localPosition);
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Raising the center by half the height makes the box stand on the object's origin: a size
        // of 2 gives center y 1, so the box spans y 0 to 2.
        box.center = new Vector3(0f, size.y / 2f, 0f);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A "press A" prompt: QuadOnion and QuadBroccoli with their renderers.</summary>
    public static QuadButton Quad(Transform parent)
    {
        // The prompt floats 3 units above its parent, with the two quads the lever and grab zone
        // show or hide.
        GameObject go = Part(parent, "quadBtn", new Vector3(0f, 3f, 0f));
        Part(go.transform, "QuadOnion", Vector3.zero).AddComponent<MeshRenderer>();
        Part(go.transform, "QuadBroccoli", Vector3.zero).AddComponent<MeshRenderer>();
        return go.AddComponent<QuadButton>();
    }

    /// <summary>A lever: its trigger, rope, handle, mask and house, two lights, the prompt and the pulling spot.</summary>
    public static PullTriggerController Lever(string name, Vector3 position, EGame game, int number, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        // A 2 by 2 by 2 trigger around the lever: a hero at (4, 0, -0.5) is inside a lever placed
        // at (4, 0, 0), since the trigger covers x 3 to 5 and z -1 to 1.
        Box(go, new Vector3(2f, 2f, 2f), true);
        foreach (string p in new[] { "Tirador_2", "CUERDA_EXTENSIBLE", "MASCARA", "YN_ENV_PULL_TRIGGER" })
            Part(go.transform, p, new Vector3(0f, 2f, 0f)).AddComponent<MeshRenderer>();
        PullTriggerController lever = go.AddComponent<PullTriggerController>();
        lever.game = game;
        lever.number = number;
        // The three lights are what the Simon fact reads, through lightLeft, to see which lever is
        // being shown.
        lever.lightLeft = Part(go.transform, "lightL", Vector3.zero).AddComponent<Light>();
        lever.lightRight = Part(go.transform, "lightR", Vector3.zero).AddComponent<Light>();
        lever.lightCenter = Part(go.transform, "lightC", Vector3.zero).AddComponent<Light>();
        // The pulling spot lies 0.8 units in front of the lever along -z.
        lever.rightPosition = Part(go.transform, "rightPosition", new Vector3(0f, 0f, -0.8f)).transform;
        lever.quadBtn = Quad(go.transform);
        // Fresh empty lists, so callers can add gates or other targets after building.
        lever.target = new List<externalActivationInterface>();
        lever.listOfSpikes = new List<SpikeController>();
        return lever;
    }

    /// <summary>A bamboo gate: its blocking collider and the gate that rises.</summary>
    public static BambooGateController Gate(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        // A solid collider that is not a trigger, so the closed gate blocks movement.
        Box(go, new Vector3(3f, 3f, 0.5f), false);
        Part(go.transform, "bamboo", Vector3.zero);
        return go.AddComponent<BambooGateController>();
    }

    /// <summary>
    /// A pumpkin's place (its trigger where the pedestal must go) holding the pedestal group at start: the onion's
    /// grab zone (COLLIDERS' child, with the prompt) and the pedestal itself, tagged "pumpkin".
    /// </summary>
    public static PumpkinPlacedController Pumpkin(string name, Vector3 place, Vector3 start, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = place;
        // The place's trigger, where the pedestal must arrive to count as located.
        Box(go, new Vector3(1.5f, 2f, 1.5f), true);
        GameObject group = Part(go.transform, "PEDESTAL_GROUP", Vector3.zero);
        // Set as a world position after parenting, so the group starts at the start point rather
        // than on the place.
        group.transform.position = start;
        GameObject colliders = Part(group.transform, "COLLIDERS", Vector3.zero);
        GameObject pedestal = Part(group.transform, "YN_ENV_BUDDAH_PEDESTAL", Vector3.zero);
        pedestal.tag = "pumpkin";
        // The pedestal's solid body is handed to the grab zone as colliderBase.
        BoxCollider body = Box(pedestal, Vector3.one, false);
        // The grab zone sits 1.2 units on -z of the pedestal; with a start at z 2 it spans roughly
        // z 0.3 to 1.3, where the pumpkin fact expects the onion to stand already.
        GameObject zone = Part(colliders.transform, "grab", new Vector3(0f, 0f, -1.2f));
        Box(zone, new Vector3(1.5f, 2f, 1f), true);
        PumpkinTriggerController grab = zone.AddComponent<PumpkinTriggerController>();
        grab.colliderBase = body;
        grab.quadBtn = Quad(zone.transform);
        return go.AddComponent<PumpkinPlacedController>();
    }

    /// <summary>
    /// Without an explicit step, links are registered with stepNumber -1.
    /// </summary>
    public static void Link(GameObject source, params externalActivationInterface[] targets) { Link(-1, source, targets); }

    public static void Link(int stepNumber, GameObject source, params externalActivationInterface[] targets)
    {
        // When this source is activated through ActivateObjects, every target in the link is
        // switched too.
        lvlManagerController.activationLink link = new lvlManagerController.activationLink { source = source, stepNumber = stepNumber };
        link.targets.AddRange(targets);
        lvlManagerController.instance.activationLinks.Add(link);
    }

    /// <summary>The hero pulls the lever he stands at: A, then the pull clip's events (startPull, isPulling, finishPull).</summary>
    public static void Pull(basePlayerController hero, string key)
    {
        // Two frames let the lever react to A; the hero must then be pulling.
        World.Press(key, 2);
        Assert.True(hero.pulling);
        // The clip's events are called by hand in clip order instead of playing the animation; the
        // final two frames let the lever and its targets respond.
        hero.startPull();
        World.Frames(10);
        hero.isPulling(1);
        hero.finishPull();
        World.Frames(2);
    }

    public static void Put(basePlayerController hero, Vector3 position)
    {
        hero.transform.position = position;
        // Three frames let triggers notice the new position before the caller checks zones.
        World.Frames(3);
    }
}

/// <summary>
/// Issue 8: activation steps and links, levers, pumpkins, the memory floor game and the final puzzle.
/// </summary>
public class PuzzleTests
{
    [Fact]
    public void ActivationCountsDistinctStepsAndLinksSwitchOnTargets()
    {
        Level();
        externalActivationInterface door = Build(() => new GameObject("door").AddComponent<externalActivationInterface>());
        // The door needs two distinct steps.
        door.activationSteps = 2;
        door.deactivateObj = true;
        // One frame lets the new component start before it is activated.
        World.Frames(1);
        // Both calls are step 1, the second with an extra argument, and together they count once,
        // so the door stays inactive; step 2 then makes two distinct steps.
        door.setActive(true, 1);
        door.setActive(true, 1, 0);
        Assert.False(door.active);
        door.setActive(true, 2);
        Assert.True(door.active);

        externalActivationInterface target = Build(() => new GameObject("target").AddComponent<externalActivationInterface>());
        GameObject source = new GameObject("source");
        Link(source, target);
        // Only the link's own source switches the target; an unrelated source leaves it off.
        lvlManagerController.ActivateObjects(new GameObject("other"), true);
        Assert.False(target.active);
        lvlManagerController.ActivateObjects(source, true);
        Assert.True(target.active);
    }

    [Fact]
    public void OnionPullsLeverOnceOutOfCombatAndItOpensItsTargets()
    {
        Level();
        BambooGateController gate = null;
        PullTriggerController lever = Build(() =>
        {
            gate = Gate("gate", new Vector3(0f, 0f, 8f));
            PullTriggerController l = Lever("lever", new Vector3(4f, 0f, 0f), EGame.OTHER, 1);
            l.target.Add(gate);
            return l;
        });
        externalActivationInterface linked = Build(() => new GameObject("linked").AddComponent<externalActivationInterface>());
        Link(lever.gameObject, linked);

        // In combat the lever refuses: no pull.
        IABase foe = Enemies.Build<IAPepinoBase>("PEPINO", new Vector3(60f, 0f, 60f), null, e => e.active = false);
        combatManager.addEnemies(foe);
        Put(Onion, new Vector3(4f, 0f, -0.5f));
        Assert.True(Onion.isInPullZone);
        // During combat A starts no pull and the onion's prompt stays hidden.
        World.Press("Return", 2);
        Assert.False(Onion.pulling);
        Assert.False(lever.quadBtn.quadOnionActive);

        UnityEngine.Object.Destroy(foe.gameObject);
        // Steam is started so that the stat written on the pull can be read back.
        Steamworks.SteamAPI.running = true;
        Steamworks.SteamAPI.Init();
        World.Frames(2);
        Pull(Onion, "Return");
        Assert.True(lever.active);
        Assert.True(gate.open);
        Assert.True(linked.active);
        Assert.Equal(1, Loader.currentSettings.objectsTouched);
        int stat;
        Steamworks.SteamUserStats.GetStat("STAT_OBJECTSTOUCHED", out stat);
        Assert.Equal(1, stat);
        // 120 frames give the opened gate time to rise above 2 local units.
        World.Frames(120);
        Assert.True(gate.gate.localPosition.y > 2f);

        // A door lever opens every door in its list.
        List<BambooGateController> doors = new List<BambooGateController>();
        Build(() =>
        {
            // A DOOR lever with two gates, one at x -4 and one at x 0, both opened by a single
            // pull.
            PullTriggerController l = Lever("doorLever", new Vector3(-4f, 0f, 0f), EGame.DOOR, 2);
            for (int i = 0; i < 2; i++) doors.Add(Gate("door" + i, new Vector3(-4f + 4f * i, 0f, -8f)));
            l.target.AddRange(doors.ToArray());
            return l;
        });
        Put(Onion, new Vector3(-4f, 0f, -0.5f));
        Pull(Onion, "Return");
        Assert.True(doors[0].open && doors[1].open);
    }

    [Fact]
    public void OnionCarriesPumpkinToItsPlaceWhichOpensItsDoor()
    {
        Level();
        BambooGateController gate = null;
        PumpkinPlacedController place = Build(() =>
        {
            gate = Gate("gate", new Vector3(0f, 0f, 14f));
            PumpkinPlacedController p = Pumpkin("PUMPKIN", new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, 2f));
            p.door = gate;
            return p;
        });
        externalActivationInterface linked = Build(() => new GameObject("linked").AddComponent<externalActivationInterface>());
        Link(place.gameObject, linked);

        // Three frames let the onion's contact with the grab zone register.
        World.Frames(3);
        onionController onion = (onionController)Onion;
        Assert.True(onion.isInMagicZone);
        // A grabs the pumpkin: the onion starts pushing and the pedestal group becomes his child.
        World.Press("Return", 2);
        Assert.True(onion.pushing);
        Assert.Equal(onion.transform, place.pumpkinGroup.parent);
        Assert.Equal(1, Loader.currentSettings.objectsTouched);

        // Holding Up pushes the pumpkin from z 2 toward its place at z 8, allowing up to 300
        // frames.
        Host.SetKey("UpArrow", true);
        World.Until(() => place.located, 300);
        Host.SetKey("UpArrow", false);
        World.Frames(2);
        // Once located, the group is handed back to the place and snapped to its exact position.
        Assert.Equal(place.transform, place.pumpkinGroup.parent);
        Assert.Equal(place.transform.position, place.pumpkinGroup.position);
        Assert.False(onion.pushing);
        Assert.True(place.active);
        Assert.True(gate.open);
        Assert.True(linked.active);
    }

    [Fact]
    public void SimonFloorShowsTheLeversThenRightOrderFinishesAndWrongOrderFails()
    {
        Level();
        BambooGateController gate = null;
        PlatformSimonGameScript tile = null;
        SimonGameScript simon = Build(() =>
        {
            GameObject go = new GameObject("SimonGame_prefab");
            go.transform.position = new Vector3(10f, 0f, 0f);
            // The game gets an AudioSource plus the source assigned as realAudio.
            go.AddComponent<AudioSource>();
            SimonGameScript s = go.AddComponent<SimonGameScript>();
            s.realAudio = go.AddComponent<VirtualAudioSource_NormalizedMultiSources>();
            s.arrayPullTriggerController = new List<PullTriggerController>();
            // Three SIMON levers, numbered 1 to 3 and spaced 4 units apart along x, are children
            // of the game.
            for (int i = 0; i < 3; i++)
                s.arrayPullTriggerController.Add(Lever("lever" + i, new Vector3(10f + 4f * i, 0f, 6f), EGame.SIMON, i + 1, go.transform));
            // The floor tile is a shallow trigger; standing on it starts the showing.
            GameObject floor = Part(go.transform, "tile", new Vector3(0f, 0f, -6f));
            Box(floor, new Vector3(2f, 0.5f, 2f), true);
            tile = floor.AddComponent<PlatformSimonGameScript>();
            s.prize = gate = Gate("gate", new Vector3(14f, 0f, 12f));
            return s;
        });
        World.Frames(2);
        List<PullTriggerController> order = simon.arrayPullTriggerController;
        // With the fixed seed the order is 1, 2, 3.
        Assert.Equal(new[] { 1, 2, 3 }, order.ConvertAll(l => l.GetNumberInSimon()));

        // Standing on the tile shows the sequence: the first lever in the order lights first, then the second.
        Put(Onion, tile.transform.position);
        Assert.Equal(EnumStateOfGame.SHOWING, simon.stateOfGame);
        Assert.True(order[0].lightLeft.enabled && !order[1].lightLeft.enabled);
        // Sixty frames move the light from the first lever to the second.
        World.Frames(60);
        Assert.True(!order[0].lightLeft.enabled && order[1].lightLeft.enabled);
        // Leaving the tile ends the showing: play begins and the lights go out.
        Put(Onion, Vector3.zero);
        Assert.Equal(EnumStateOfGame.PLAYING, simon.stateOfGame);
        Assert.False(order[1].lightLeft.enabled);

        // The second lever first: the round fails, and once the rope is back the game waits to be shown again.
        Put(Onion, order[1].transform.position);
        Pull(Onion, "Return");
        Assert.Equal(EnumStateOfGame.FAILED, simon.stateOfGame);
        // Ninety frames let the rope return; the pull count then resets to 0 and the lever goes
        // inactive.
        World.Frames(90);
        Assert.Equal(EnumStateOfGame.PLAYING, simon.stateOfGame);
        Assert.Equal(0, simon.numberOfPulls);
        Assert.False(order[1].active);
        Put(Onion, tile.transform.position);
        Assert.Equal(EnumStateOfGame.SHOWING, simon.stateOfGame);
        Put(Onion, Vector3.zero);

        // In order: each pull holds, the last one finishes the game and opens the gate.
        foreach (PullTriggerController lever in order)
        {
            Put(Onion, lever.transform.position);
            Pull(Onion, "Return");
            // Each pull is followed by 90 frames so the rope is back before the next lever.
            World.Frames(90);
            Assert.NotEqual(EnumStateOfGame.FAILED, simon.stateOfGame);
        }
        Assert.Equal(EnumStateOfGame.FINISHED, simon.stateOfGame);
        Assert.True(simon.ended);
        Assert.True(gate.open);
    }

    [Fact]
    public void FinalPuzzleGatesOpenOnPumpkinAndLockPickAndTheLastPumpkinFiresOnce()
    {
        Level();
        PuzzleFinalScript puzzle = Build(() =>
        {
            GameObject go = new GameObject("PuzzleFinal");
            go.transform.position = new Vector3(0f, 0f, 20f);
            Part(go.transform, "SimonGame_prefab", Vector3.zero);
            Part(go.transform, "SpikesGame_prefab", Vector3.zero);
            // Two sets, at x 8 and 16, each of a gate, a pumpkin and a lock pick.
            for (int i = 1; i <= 2; i++)
            {
                BambooGateController gate = Gate("BambooGate_prefab_" + i, new Vector3(8f * i, 0f, 30f), go.transform);
                // Each gate needs two steps: the pumpkin gives step 1 and the lock pick step 2, so
                // neither opens it alone.
                gate.activationSteps = 2;
                PumpkinPlacedController pumpkin = Pumpkin("PUMPKIN_0" + (i - 1), new Vector3(8f * i, 0f, 24f), new Vector3(8f * i, 0f, 18f), go.transform);
                pumpkin.door = gate;
                pumpkin.number = 1;
                // The lock-pick trigger sits under a QTEActivator part at world z 10, 4 units left
                // of its gate.
                GameObject lockGo = Part(Part(go.transform, "QTEActivator" + i, new Vector3(8f * i - 4f, 0f, -10f)).transform, "lockPickTrigger03", Vector3.zero);
                Box(lockGo, new Vector3(2f, 2f, 2f), true);
                LockPickTriggerController lockPick = lockGo.AddComponent<LockPickTriggerController>();
                lockPick.number = 2;
                lockPick.target.Add(gate);
            }
            // The third pumpkin opens no door; placing it is what finishes the puzzle.
            Pumpkin("PUMPKIN_02", new Vector3(0f, 0f, 26f), new Vector3(0f, 0f, 22f), go.transform);
            PuzzleFinalScript f = go.AddComponent<PuzzleFinalScript>();
            f.speedUp = 3f;
            return f;
        });
        externalActivationInterface linked = Build(() => new GameObject("linked").AddComponent<externalActivationInterface>());
        Link(puzzle.gameObject, linked);
        World.Frames(2);

        foreach (int i in new[] { 1, 2 })
        {
            // Set 1 is read through the Simon pumpkin and lock pick, set 2 through the spikes
            // ones.
            PumpkinPlacedController pumpkin = i == 1 ? puzzle.pumpkinSimonComp : puzzle.pumpkinSpikesComp;
            LockPickTriggerController lockPick = i == 1 ? puzzle.lockpickTrigger1Comp : puzzle.lockpickTrigger2Comp;
            BambooGateController gate = puzzle.transform.Find("BambooGate_prefab_" + i).GetComponent<BambooGateController>();
            // The group is placed straight on its spot instead of being carried there.
            pumpkin.pumpkinGroup.position = pumpkin.transform.position;
            World.Frames(30);
            Assert.True(pumpkin.located);
            // Placing the pumpkin lowers the lock-pick activator below -0.5 locally, while the
            // gate still waits for its second step.
            Assert.True(lockPick.transform.parent.localPosition.y < -0.5f);
            Assert.False(gate.open);

            // The broccoli stands 0.5 units on -z of the lock pick, inside its trigger.
            Put(Broccoli, new Vector3(lockPick.transform.position.x, 0f, lockPick.transform.position.z - 0.5f));
            World.Press("F", 1);
            Assert.True(lockPick.inQTE);
            // Five more F presses after the one that starts the QTE solve it, which gives the gate
            // its second step.
            for (int k = 0; k < 5; k++) World.Press("F", 1);
            Assert.True(lockPick.solved);
            Assert.True(gate.open);
            // Moving the broccoli away keeps him out of the next set's lock-pick trigger.
            Put(Broccoli, new Vector3(-10f, 0f, 0f));
        }

        // The link stays off until the last pumpkin is placed.
        Assert.False(linked.active);
        puzzle.pumpkinFinalComp.pumpkinGroup.position = puzzle.pumpkinFinalComp.transform.position;
        World.Frames(3);
        Assert.True(puzzle.puzzleFinished);
        Assert.True(linked.active);
        // After a reset the link stays off through further frames, so the finished puzzle fires it
        // only once.
        linked.active = false;
        World.Frames(3);
        Assert.False(linked.active);
    }
}
