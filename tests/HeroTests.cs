/*
 * Plays the two heroes through the LEVEL02 scene frame by frame and checks moving, jumping,
 * attacks, hero switching, damage, death and side-scrolling routes. Each test starts the level
 * with Level and then builds what it needs with the helpers: lone enemies, enemy blades that Swing
 * brings down on a hero, and a route of scroll points over a raised platform. Keys go through Host
 * and World. Where a clip's animation event or a state behaviour would fire, the test calls that
 * same method itself, so the order of those calls follows the clip's timeline. The assertions read
 * the heroes' animator parameters, positions, life and state fields.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: the two heroes in the level that play builds: moving and jumping (job 9), attacks and combos (10),
/// switching heroes and the computer-run partner (11), damage, death and the checkpoint (12), side-scrolling
/// sections (13). Animation events and state-machine behaviours are sent here at the moment the clip would.
/// </summary>
public class HeroTests
{
    /// <summary>
    /// Loads LEVEL02 and returns its game manager. With twoPlayers, the numberPlayers pref is set
    /// to 2 in the callback given to World.StartAt; otherwise the pref is left alone.
    /// </summary>
    static gameManager Level(bool twoPlayers = false)
    {
        World.StartAt("LEVEL02", s => { if (twoPlayers) PlayerPrefs.SetInt("numberPlayers", 2); });
        return gameManager.instance;
    }

    /// <summary>A lone enemy standing at pos: a hit trigger tagged "enemie" on layer 9, as the heroes' blows expect.</summary>
    static IABase Enemy(Vector3 pos, int life = 20)
    {
        // The enemy is made inside Host.Build, so it is handed out through this captured local
        // once the callback has run.
        IABase enemy = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("enemy");
            go.tag = "enemie";
            go.layer = 9;
            go.transform.position = pos;
            SphereCollider hit = go.AddComponent<SphereCollider>();
            hit.isTrigger = true;
            hit.center = new Vector3(0f, 1f, 0f);
            go.AddComponent<Animator>();
            go.AddComponent<NavMeshAgent>();
            enemy = go.AddComponent<IABase>();
            enemy.active = true;
            // Total and actual life start equal, so a test reads damage as the drop from the start
            // value. With the default 20, a one-point kunai leaves 19.
            enemy.totalLife = enemy.actualLife = life;
        });
        return enemy;
    }

    /// <summary>An enemy's blade: a trigger that its owner's attack switches on; off until Swing.</summary>
    static weaponDamageBehaviour Blade(IABase owner, int force, bool hard)
    {
        GameObject go = new GameObject("blade");
        // The blade hangs under the enemy's transform and also names the enemy's object as its
        // parent, so its blows belong to that enemy.
        go.transform.parent = owner.transform;
        go.AddComponent<BoxCollider>().isTrigger = true;
        weaponDamageBehaviour blade = go.AddComponent<weaponDamageBehaviour>();
        blade.parent = owner.gameObject;
        blade.force = force;
        blade.isHard = hard;
        // The blade starts inactive, so its trigger touches nothing until Swing switches it on.
        go.SetActive(false);
        return blade;
    }

    /// <summary>One blow of the blade on the hero, then the time its weapon waits between hits.</summary>
    static void Swing(weaponDamageBehaviour blade, basePlayerController hero)
    {
        // Placing the blade one unit above the hero's feet puts it inside his body, so it overlaps
        // him on the frame it turns on.
        blade.transform.position = hero.transform.position + Vector3.up;
        blade.gameObject.SetActive(true);
        // The blade is active for a single frame and then switched off, so each Swing is one
        // contact.
        Host.Frame();
        blade.gameObject.SetActive(false);
        // The 30 frames afterwards let the weapon's wait between hits pass, so a second Swing with
        // the same blade counts as a new blow.
        World.Frames(30);
    }

    /// <summary>
    /// A side-scrolling route along +Z on a platform whose top (5 high) ends at z 42: points at z 30 (a checkpoint,
    /// with its sign), 38 and 50, each with its death height 2 and camera floor; the level's scroll entry is put on
    /// the first point.
    /// </summary>
    static Route2D Route()
    {
        // The box is 1 high centred at y 4.5, so its top is at 5. It is 14 deep centred at z 35,
        // so it runs from z 28 to 42. The point at z 50 therefore lies past its end, where a hero
        // falls off.
        GameObject platform = new GameObject("platform");
        platform.transform.position = new Vector3(0f, 4.5f, 35f);
        platform.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 14f);
        Route2D route = null;
        Host.Build(() =>
        {
            route = new GameObject("route").AddComponent<Route2D>();
            foreach (float z in new[] { 30f, 38f, 50f })
            {
                GameObject point = Child(route.gameObject, "point" + z, new Vector3(0f, 5f, z));
                // Each point is a tagged trigger box, 4 wide, 8 high and 2 deep, placed at the
                // platform's top height.
                point.tag = "2DRotationPoint";
                BoxCollider box = point.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(4f, 8f, 2f);
                // The DeathPoint child at y 2 is the death height that later checks read back as
                // limiteYMuerte. CameraMinPoint sits one unit above it.
                Child(point, "DeathPoint", new Vector3(0f, 2f, z));
                Child(point, "CameraMinPoint", new Vector3(0f, 3f, z));
                point.AddComponent<PointLimit>();
                // Only the first point, at z 30, gets a checkpoint sign; it is where a fallen hero
                // is expected to come back.
                if (z == 30f)
                {
                    GameObject sign = Child(point, "Checkpoint", point.transform.position);
                    sign.AddComponent<CheckpointFeedback>();
                    // The lit child is what later checks expect to be switched on once the
                    // checkpoint activates.
                    Child(sign, "lit", sign.transform.position);
                }
            }
        });
        // Points the level's own setInScroll at the first route point, so switching it on enters
        // the route at z 30.
        Object.FindObjectOfType<setInScroll>().point.position = new Vector3(0f, 5f, 30f);
        return route;
    }

    /// <summary>
    /// Creates an empty object under parent. The position is set after parenting, so it is a world
    /// position, not one relative to the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Keeps key down for the given number of frames and releases it with no frame after, so the
    /// last frame's movement is already in the position.
    /// </summary>
    static void Hold(string key, int frames)
    {
        Host.SetKey(key, true);
        World.Frames(frames);
        Host.SetKey(key, false);
    }

    /// <summary>
    /// Drops the height and normalizes, giving the horizontal direction a camera faces. A vector
    /// pointing straight up or down normalizes to zero.
    /// </summary>
    static Vector3 Flat(Vector3 v) { v.y = 0f; return v.normalized; }

    [Fact]
    public void ArrowsWalkTheOnionWhereTheCameraLooksAndReturnJumpsTwiceAndLands()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne;
        Vector3 start = onion.transform.position, cameraForward = Flat(gm.usingCamera.transform.forward);

        // After 30 frames of UpArrow the walk must be over 2 units along the camera's flat
        // forward. The cross product of the flattened step with that forward must be under 0.1, so
        // the step lies almost exactly along it.
        Hold("UpArrow", 30);
        Vector3 moved = onion.transform.position - start;
        Assert.True(Vector3.Dot(moved, cameraForward) > 2f && Vector3.Cross(Flat(moved), cameraForward).magnitude < 0.1f, "moved " + moved);
        Assert.True(onion.anim.GetFloat("speed") > 0f);
        // Two frames after release the animator's speed must read 0.
        World.Frames(2);
        Assert.Equal(0f, onion.anim.GetFloat("speed"));

        // Holding Return for 10 frames starts the jump; by then the onion must be more than half a
        // unit up.
        World.Press("Return", 10);
        Assert.True(onion.anim.GetBool("jump"));
        float high = onion.transform.position.y;
        Assert.True(high > 0.5f, "y " + high);
        // In the air, A again is the double jump, once.
        World.Press("Return", 0);
        Assert.True(onion.anim.GetBool("doubleJump"));
        // A vSpeed over 5.5 just after the second press shows the double jump gave a fresh upward
        // push.
        Assert.True(onion.vSpeed > 5.5f, "vSpeed " + onion.vSpeed);
        // Up to 240 frames are allowed for him to land back at height 0. The two frames after let
        // isGrounded and jumping settle before they are read.
        World.Until(() => onion.controller.isGrounded && onion.transform.position.y < 0.01f, 240);
        World.Frames(2);
        Assert.Equal(0f, onion.transform.position.y, 2);
        Assert.True(onion.anim.GetBool("isGrounded"));
        Assert.False(onion.jumping);
    }

    [Fact]
    public void ZAndXStartTheOnionsComboHisKatanaHurtsTheEnemyAndTheComboResetsWhenItsWindowPasses()
    {
        gameManager gm = Level();
        onionController onion = (onionController)gm.playerOne;
        // The enemy stands 1.2 ahead, within reach, so Z makes it enemigoTarget.
        IABase enemy = Enemy(onion.transform.position + onion.transform.forward * 1.2f);
        World.Frames(2);

        World.Press("Z", 0);
        Assert.True(onion.anim.GetBool("hitsoft"));
        Assert.Same(enemy.gameObject, onion.enemigoTarget);
        // The soft attack's clip draws the katana, opens the combo and lets the blade hurt.
        onion.anim.Play("softAttack01");
        onion.changeSword(1);
        onion.setInCombo(1);
        // The value 2 switches the katana's blade on. During the 10 frames it hurts the enemy, so
        // its 20 life must drop to 18, and the enemy must end up further from the onion than it
        // started.
        onion.setCanDamage(2);
        Vector3 enemyAt = enemy.transform.position;
        World.Frames(10);
        Assert.Equal(18, enemy.actualLife);
        Assert.True(Vector3.Distance(enemy.transform.position, onion.transform.position) > Vector3.Distance(enemyAt, onion.transform.position), "not pushed");
        // With 0 the katana's collider is off again, so it can hurt nothing outside the clip's
        // window.
        onion.setCanDamage(0);
        Assert.False(onion.rightHandKatana.GetComponent<Collider>().enabled);

        // Inside the combo, X chains the heavy blow at once (no charge).
        World.Press("X", 0);
        Assert.True(onion.anim.GetBool("hithard"));
        Assert.False(onion.anim.GetBool("pressedHard"));

        // The window closes: no blow is taken until the state with resetCombo is left.
        onion.canContinueCombo(0);
        onion.setInAttack(0);
        Assert.False(onion.anim.GetBool("inCombo"));
        Assert.False(onion.anim.GetBool("hitsoft") || onion.anim.GetBool("hithard"));
        World.Press("Z", 0);
        Assert.False(onion.anim.GetBool("hitsoft"));
        // resetCombo's OnStateExit is called directly, as the animator would call it on leaving
        // that state. Until then Z starts no blow; after it IsCanContinueCombo is true and Z
        // starts hitsoft again.
        new resetCombo().OnStateExit(onion.anim, onion.anim.GetCurrentAnimatorStateInfo(0), 0);
        Assert.True(onion.IsCanContinueCombo);
        World.Press("Z", 0);
        Assert.True(onion.anim.GetBool("hitsoft"));
    }

    [Fact]
    public void TheOnionsHardMovePushesAnEnemyAtHisLeftTheSameWayWhereverHeStands()
    {
        gameManager gm = Level();
        onionController onion = (onionController)gm.playerOne;
        // The enemy stands at the onion's local point (-0.6, 0, 1): ahead of him and to his left.
        IABase enemy = Enemy(onion.transform.TransformPoint(new Vector3(-0.6f, 0f, 1f)));
        World.Frames(2);
        // Runs twice, at his starting place and at (0, 0, -10), so the push must not depend on
        // where he stands in the world.
        foreach (Vector3 at in new[] { onion.transform.position, new Vector3(0f, 0f, -10f) })
        {
            onion.transform.position = at;
            enemy.transform.position = onion.transform.TransformPoint(new Vector3(-0.6f, 0f, 1f));
            // pushDirection is cleared, so each pass reads only its own push.
            enemy.pushDirection = Vector3.zero;
            // The clip's state switches the hit zone on, and off as it ends.
            new hardMoveOnionAnimator().OnStateEnter(onion.anim, onion.anim.GetCurrentAnimatorStateInfo(0), 0);
            Host.Frame();
            new hardMoveOnionAnimator().OnStateExit(onion.anim, onion.anim.GetCurrentAnimatorStateInfo(0), 0);
            // The push must point more than 0.3 along the onion's right.
            Assert.True(Vector3.Dot(enemy.pushDirection, onion.transform.right) > 0.3f, "pushed " + enemy.pushDirection + " at " + at);
            Host.Frame();
        }
    }

    [Fact]
    public void TheClipsKunaiEventsThrowTheKunaiFromTheHandAtTheEnemyAhead()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne;
        // The enemy stands 4 ahead, out of sword reach, so only the kunai can hurt it.
        IABase enemy = Enemy(onion.transform.position + onion.transform.forward * 4f);
        World.Frames(2);

        // createKunai, sent as the clip's event would send it, makes the kunai under dummyKunai
        // and picks the enemy ahead as targetEnemie.
        onion.SendMessage("createKunai");
        kunaiController kunai = onion.dummyKunai.GetComponentInChildren<kunaiController>();
        Assert.Same(enemy.gameObject, onion.targetEnemie);
        // The clip throws it a few frames later.
        World.Frames(5);
        Assert.Same(onion.dummyKunai.transform, kunai.transform.parent);
        // launchKunai frees the kunai from the hand. It then gets up to 120 frames of flight and
        // must take exactly 1 life, 20 to 19.
        onion.SendMessage("launchKunai");
        Assert.Null(kunai.transform.parent);
        World.Until(() => enemy.actualLife < 20, 120);
        Assert.Equal(19, enemy.actualLife);
    }

    [Fact]
    public void TheBroccolisBlowsHurtWhatTheyTouchAndHerHeavyAttackWaitsForStageTwo()
    {
        // In two-player mode the broccoli is a controlled hero with her own keys.
        gameManager gm = Level(twoPlayers: true);
        broccoliController broccoli = (broccoliController)gm.playerTwo;
        IABase enemy = Enemy(broccoli.transform.position + broccoli.transform.forward * 1.2f, 30);
        World.Frames(2);

        // H is the broccoli's soft attack key. The onion's hitsoft must stay false, so the key
        // belongs to one player only.
        World.Press("H", 0);
        Assert.True(broccoli.anim.GetBool("hitsoft"));
        Assert.False(gm.playerOne.anim.GetBool("hitsoft"));
        // Each blow's clip switches its zone on with its force and off again; kick and soryuken go off on their hit.
        int life = enemy.actualLife;
        // Each pair is a blow method and the force sent to it. The enemy's 30 life drops by each
        // force in turn: 29, 27, 24, 22, 18.
        foreach (var blow in new (System.Action<int> send, int force)[] { (broccoli.setCanDamageR, 1), (broccoli.push, 2), (broccoli.kick, 3), (broccoli.soryuken, 2), (broccoli.wushu, 4) })
        {
            // The enemy is put back in front of her before each blow, so every blow starts from
            // the same reach.
            enemy.transform.position = broccoli.transform.position + broccoli.transform.forward * 1.2f;
            blow.send(blow.force);
            World.Frames(2);
            // The kick, sent with force 3, must have switched its own trigger off within the two
            // frames.
            Assert.True(blow.force != 3 || !broccoli.kickTrigger.activeSelf);
            // Sending 0 closes the zone before the life is read.
            blow.send(0);
            Assert.Equal(life -= blow.force, enemy.actualLife);
        }

        // After resetComboValues(0), T must not start hithard until subirDeNivel(2) raises the
        // stage to 2.
        broccoli.resetComboValues(0);
        World.Press("T", 0);
        Assert.False(broccoli.anim.GetBool("hithard"));
        gameManager.subirDeNivel(2);
        World.Press("T", 0);
        Assert.True(broccoli.anim.GetBool("hithard"));
    }

    [Fact]
    public void CHandsControlToTheBroccoliWhileTheOnionFightsBesideHerAndThenFollowsHer()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;

        // In one-player mode, C makes the broccoli the active, controlled hero, turns the onion
        // computer-run, and swaps to camera two.
        World.Press("C");
        Assert.Same(broccoli.gameObject, gameManager.getActivePlayer());
        Assert.Equal(controllingMode.controlled, broccoli.mode);
        Assert.Equal(controllingMode.IA, onion.mode);
        Assert.Same(gm.camTwo, gm.usingCamera);
        Assert.True(gm.camTwo.gameObject.activeSelf && !gm.camOne.gameObject.activeSelf);

        // An enemy joins the combat: the partner standing by goes for it and strikes once close.
        IABase enemy = Enemy(onion.transform.position + new Vector3(4f, 0f, 0f));
        // addEnemies starts the combat. The partner must be attacking this enemy within 30 frames
        // and striking it from under 2.6 within 600.
        combatManager.addEnemies(enemy);
        World.Until(() => onion.state == playerStates.ATTACKING && onion.targetEnemie == enemy.gameObject, 30);
        World.Until(() => onion.anim.GetBool("hitsoft") || onion.anim.GetBool("hithard"), 600);
        Assert.True(Vector3.Distance(onion.transform.position, enemy.transform.position) < 2.6f);
        // Killing the enemy, with the onion named as the killer, ends the combat; two frames later
        // the partner must be back to FOLLOWING.
        enemy.Die(onion.gameObject);
        World.Frames(2);
        Assert.False(combatManager.instance.isCombatActive);
        Assert.Equal(playerStates.FOLLOWING, onion.state);

        Vector3 start = broccoli.transform.position, cameraForward = Flat(gm.usingCamera.transform.forward);
        // Ninety frames of UpArrow now move the broccoli more than 5 units along camera two's flat
        // forward.
        Hold("UpArrow", 90);
        Assert.True(Vector3.Dot(broccoli.transform.position - start, cameraForward) > 5f, "broccoli at " + broccoli.transform.position);
        // getDistanceToPlayer is the gap between the heroes. Sixty frames later it must have
        // shrunk by more than 1 as the onion follows her.
        float apart = broccoli.getDistanceToPlayer();
        World.Frames(60);
        Assert.True(broccoli.getDistanceToPlayer() < apart - 1f, "onion at " + onion.transform.position);
    }

    [Fact]
    public void InTwoPlayerModeEachPlayerDrivesOneHeroWithHisOwnKeys()
    {
        gameManager gm = Level(twoPlayers: true);
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        Assert.False(gm.isOnePlayerMode);
        Assert.Equal(controllingMode.controlled, onion.mode);
        Assert.Equal(controllingMode.controlled, broccoli.mode);
        Assert.True(gm.camOne.gameObject.activeSelf && gm.camTwo.gameObject.activeSelf);

        Vector3 onionStart = onion.transform.position, broccoliStart = broccoli.transform.position;
        // W moves only the broccoli and UpArrow only the onion, each along its own camera. The
        // other hero's position must not change at all.
        Hold("W", 30);
        Assert.True(Vector3.Dot(broccoli.transform.position - broccoliStart, Flat(gm.camTwo.transform.forward)) > 2f);
        Assert.Equal(onionStart, onion.transform.position);
        broccoliStart = broccoli.transform.position;
        Hold("UpArrow", 30);
        Assert.True(Vector3.Dot(onion.transform.position - onionStart, Flat(gm.camOne.transform.forward)) > 2f);
        Assert.Equal(broccoliStart, broccoli.transform.position);

        // The change key does nothing here.
        World.Press("C");
        // R is pressed as well; neither key changes the active player in two-player mode.
        World.Press("R");
        Assert.Same(onion.gameObject, gameManager.getActivePlayer());
        Assert.Equal(controllingMode.controlled, broccoli.mode);
    }

    [Fact]
    public void BlowsTakeLifeAndPushTheHeroesBackUnlessTheOnionBlocksOrTheBroccoliDodges()
    {
        gameManager gm = Level(twoPlayers: true);
        onionController onion = (onionController)gm.playerOne;
        broccoliController broccoli = (broccoliController)gm.playerTwo;
        IABase enemy = Enemy(new Vector3(0f, 0f, -6f));
        // Both blades belong to the enemy at z -6: one soft with force 2 and one hard with force
        // 3. Swing moves each blade onto the hero, so the enemy's distance does not matter.
        weaponDamageBehaviour soft = Blade(enemy, 2, false), hard = Blade(enemy, 3, true);

        // The onion holds B up: a soft and a hard blow take no life, he is only pushed back a little.
        Host.SetKey("Backspace", true);
        World.Frames(2);
        Assert.True(onion.isBlocking);
        Vector3 before = onion.transform.position;
        Swing(soft, onion);
        Swing(hard, onion);
        Host.SetKey("Backspace", false);
        World.Frames(2);
        // Blocked blows leave the onion's full 10 life and no damage state, but still move him
        // along +z.
        Assert.Equal(10, onion.actualLife);
        Assert.False(onion.isInDamage);
        Assert.True(onion.transform.position.z > before.z, "onion at " + onion.transform.position);
        // The broccoli's dodge (G, then the clip's setDodging) lets both kinds of blow go by.
        World.Press("G", 0);
        Assert.True(broccoli.anim.GetBool("dodge"));
        broccoli.setDodging(1);
        Swing(soft, broccoli);
        Swing(hard, broccoli);
        broccoli.setDodging(0);
        Assert.Equal(10, broccoli.actualLife);
        // noDamage is still set after the dodged blows; it is cleared once a blow lands.
        Assert.True(lvlManagerController.noDamage);

        // Unguarded, a soft blow takes its force and pushes; a hard one knocks back by force times the push until
        // the clip ends the damage.
        before = onion.transform.position;
        Swing(soft, onion);
        // Unguarded, the soft blade's force 2 takes the onion from 10 to 8. The hard blade's force
        // 3 then takes the broccoli from 10 to 7.
        Assert.Equal(8, onion.actualLife);
        Assert.True(onion.anim.GetBool("damage"));
        Assert.False(lvlManagerController.noDamage);
        Swing(hard, broccoli);
        Assert.Equal(7, broccoli.actualLife);
        Assert.True(broccoli.isInDamage && broccoli.anim.GetBool("damageHard"));
        Vector3 knocked = broccoli.transform.position;
        // Over 30 frames the knockback must carry her more than 0.2 further along z.
        // resetInDamage, called as the clip's end would call it, then clears isInDamage.
        World.Frames(30);
        Assert.True(broccoli.transform.position.z > knocked.z + 0.2f, "broccoli at " + broccoli.transform.position);
        broccoli.resetInDamage();
        Assert.False(broccoli.isInDamage);
        Assert.True(onion.transform.position.z > before.z, "onion at " + onion.transform.position);
    }

    [Fact]
    public void AtZeroLifeTheHeroFallsBothDieAndTheLevelGoesBackToTheLastCheckpoint()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        // Runs the level for 3 seconds in 0.05-second steps before the checkpoint is built.
        Host.Run(3f, 0.05f);
        // The door's active flag and position are part of the saved state: inactive at (10, 0, 10)
        // when SaveState runs.
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        door.transform.position = new Vector3(10f, 0f, 10f);
        // The cutscene that saved the checkpoint has marks for both heroes.
        GameObject cutscene = new GameObject("checkpointCinematic");
        cutscene.SetActive(false);
        cinematicManager cinematic = cutscene.AddComponent<cinematicManager>();
        cinematic.PNJs = new System.Collections.Generic.List<relocatePNJ>();
        foreach (basePlayerController hero in new[] { onion, broccoli })
        {
            GameObject mark = new GameObject(hero.name + "_mark");
            mark.transform.position = hero.transform.position + new Vector3(5f, 0f, 5f);
            cinematic.PNJs.Add(new relocatePNJ { PNJ = hero.gameObject, PosRot = mark });
        }
        // The level's objects are taken (as the chapter's intro does, over now) and the cutscene's end saves them.
        ResetObjectManager.TakeObjects();
        lvlManagerController.instance.lastCheckPoint = cinematic;
        ResetObjectManager.SaveState();
        // Both changes come after SaveState, so the checks at the end show that the reset undid
        // them.
        door.setActive(true);
        door.transform.position = Vector3.zero;

        IABase enemy = Enemy(new Vector3(0f, 0f, -6f));
        // A hard blow of force 12 is more than the onion's 10 life. His life must read 0, not
        // below it, and he must be DYING with a help bubble.
        Swing(Blade(enemy, 12, true), onion);
        Assert.Equal(0, onion.actualLife);
        Assert.Equal(playerStates.DYING, onion.state);
        Assert.NotNull(onion.bubble);
        // Nobody helps him up in time: both heroes die and the level goes back to the checkpoint.
        Host.Run(10.5f, 0.05f);
        Assert.Equal(playerStates.DIE, onion.state);
        Assert.Equal(playerStates.DIE, broccoli.state);
        Assert.True(lvlManagerController.isInCinematic);
        // The partner's wait (as long again) brings the reset.
        Host.Run(9.5f, 0.05f);
        // After the reset the broccoli gets up to 60 frames to reach IDLE. Each hero must then
        // stand exactly on its mark with full life.
        World.Until(() => broccoli.state == playerStates.IDLE, 60);
        Assert.False(lvlManagerController.isInCinematic);
        foreach (relocatePNJ mark in cinematic.PNJs)
        {
            basePlayerController hero = mark.PNJ.GetComponent<basePlayerController>();
            Assert.Equal(mark.PosRot.transform.position, hero.transform.position);
            Assert.Equal(hero.totalLife, hero.actualLife);
        }
        Assert.False(door.active);
        Assert.Equal(new Vector3(10f, 0f, 10f), door.transform.position);
    }

    [Fact]
    public void InASideScrollingRouteTheOnionWalksFromPointToPointReachesTheCheckpointAndAFallKillsHim()
    {
        gameManager gm = Level();
        onionController onion = (onionController)gm.playerOne;
        Route2D route = Route();
        GameObject checkpoint = route.points[0].point;
        // Switching setInScroll on enters the route. Three frames later the game must be in 2D,
        // the onion must use the scroll camera, and the z 30 checkpoint must be lit and stored as
        // his checkpoint2D.
        Object.FindObjectOfType<setInScroll>().setActive(true);
        World.Frames(3);
        Assert.True(gameManager.is2D);
        Assert.Same(gm.scrollCam1P.GetComponentInChildren<Camera>(), onion.usingCamera);
        Assert.True(route.points[0].scriptCheckpoint.activated && checkpoint.transform.Find("Checkpoint/lit").gameObject.activeSelf);
        Assert.Same(checkpoint, onion.checkpoint2D);
        // The next point ahead must be the one at z 38.
        Assert.Same(route.points[1].point.transform, onion.direccion2DPosterior);
        Assert.Equal(2f, onion.limiteYMuerte, 3);

        // Right walks along the route, on the line from point to point; past the platform's end he falls.
        Host.SetKey("RightArrow", true);
        World.Until(() => onion.transform.position.z > 39f, 120);
        Assert.Equal(0f, onion.transform.position.x, 2);
        Assert.Equal(5f, onion.transform.position.y, 2);
        Assert.Same(route.points[2].point.transform, onion.direccion2DPosterior);
        // The platform ends at z 42, so he drops below y 4. Once the key is released, the fall
        // must bring him back exactly to the checkpoint at z 30, no longer dying, with the next
        // point reset to 38.
        World.Until(() => onion.transform.position.y < 4f, 120);
        Host.SetKey("RightArrow", false);
        World.Until(() => onion.transform.position.z < 31f, 120);
        Assert.Equal(checkpoint.transform.position, onion.transform.position);
        Assert.False(onion.is2DDying);
        Assert.False(lvlManagerController.noDeath);
        Assert.Same(route.points[1].point.transform, onion.direccion2DPosterior);
    }
    [Fact]
    public void InASideScrollingRouteAJumpPointTheOnionJumpsIntoLiftsHimAsItWouldTheBroccoli()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne;
        Route();
        Object.FindObjectOfType<setInScroll>().setActive(true);
        World.Frames(3);
        // A start jump point just over his head, its end further along the route.
        IAjumpPoints start = null;
        Host.Build(() =>
        {
            // The end point is at z 48. The start point sits at height 7.6 over the checkpoint
            // with a 0.3 ball, within reach of a jump from the platform top at 5.
            GameObject end = Enemies.Point("end", new Vector3(0f, 5f, 48f));
            end.AddComponent<SphereCollider>().isTrigger = true;
            end.AddComponent<IAjumpPoints>();
            GameObject point = Enemies.Point("start", new Vector3(0f, 7.6f, 30f));
            SphereCollider ball = point.AddComponent<SphereCollider>();
            ball.radius = 0.3f;
            ball.isTrigger = true;
            start = point.AddComponent<IAjumpPoints>();
            start.isStart = true;
            start.otherPoint = end.GetComponent<Collider>();
        });
        World.Frames(2);
        Assert.Equal(controllingMode.controlled, onion.mode);
        // Return jumps him into the start point, and the highest y is tracked over 120 frames.
        World.Press("Return", 0);
        float top = onion.transform.position.y;
        for (int i = 0; i < 120; i++)
        {
            Host.Frame();
            top = Mathf.Max(top, onion.transform.position.y);
        }
        // Touching the point must hand him to computer control and lift him to a peak between 10
        // and 25.
        Assert.Equal(controllingMode.IA, onion.mode);
        Assert.True(top > 10f && top < 25f, "top " + top);
    }

    [Fact]
    public void InTwoPlayerSideScrollingOneHerosFallKillsBothAndBothComeBackAtTheCheckpoint()
    {
        gameManager gm = Level(twoPlayers: true);
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        Route2D route = Route();
        Object.FindObjectOfType<setInScroll>().setActive(true);
        World.Frames(3);
        // The two-player scroll camera and the onion's camara2DFrustrum object must both be on,
        // and the broccoli's checkpoint must be the first point.
        Assert.True(gm.scrollCam2P.activeSelf && onion.camara2DFrustrum.activeSelf);
        Assert.Same(route.points[0].point, broccoli.checkpoint2D);

        // Both heroes walk right, the onion on RightArrow and the broccoli on D, until either one
        // drops below y 4.
        Host.SetKey("RightArrow", true);
        Host.SetKey("D", true);
        World.Until(() => onion.transform.position.y < 4f || broccoli.transform.position.y < 4f, 240);
        Host.SetKey("RightArrow", false);
        Host.SetKey("D", false);
        // Both must come back to the checkpoint at z 30 and stop dying, not only the hero who
        // fell.
        World.Until(() => onion.transform.position.z < 31f && broccoli.transform.position.z < 31f, 120);
        foreach (basePlayerController hero in new[] { onion, broccoli })
        {
            Assert.Equal(route.points[0].point.transform.position, hero.transform.position);
            Assert.False(hero.is2DDying);
        }
    }
}
