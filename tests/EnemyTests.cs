/*
 * Exercises each enemy kind against the two heroes of the level Enemies.StartLevel builds: a
 * patrol of IAPepinoBase soldiers, the onion's katana, the archer, the armoured soldier, the nabo,
 * the chili, and the friendly master with the fake leek. Where a clip's event is named, the test
 * calls the event method itself, opening a damage window with a force such as setCanDamage(2) and
 * closing it with 0 a frame later. Results are read from shared static state as well as from the
 * enemies: combatManager for the combat and its enemy count, enemiesCount and
 * Loader.currentSettings for kills, lvlManagerController.activationLinks for the doors enemies
 * open. Kill totals asserted, such as 1 after one kill, count only that test's enemies.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 7, jobs 14 to 16: patrols, group combat through combatManager, damage and death, and each enemy kind,
/// against the heroes of the level that play builds.
/// </summary>
public class EnemyTests
{
    [Fact]
    public void APatrolWalksSeesTheOnionFightsInTurnsAndWhenBeatenEndsTheCombatAndActivatesItsLinks()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion, broccoli = Enemies.Broccoli;
        PatrolBean patrol = Enemies.Patrol("patrol", new Vector3(0f, 0f, 20f));
        GameObject a = Enemies.Point("A", new Vector3(6f, 0f, 26f)), b = Enemies.Point("B", new Vector3(6f, 0f, 12f));
        List<IAPepinoBase> soldiers = new List<IAPepinoBase>();
        // Only the walker has patrol points: A at z 26 lies behind it, B at z 12 in front; the
        // other four stand at x -4, -2, 0 and 2, facing 180 degrees.
        soldiers.Add(Enemies.Build<IAPepinoBase>("walker", new Vector3(6f, 0f, 22f), patrol.transform, e => { e.hasPatrol = true; e.patrolPoints = new List<GameObject> { a, b }; }));
        for (int i = 0; i < 4; i++)
            soldiers.Add(Enemies.Build<IAPepinoBase>("soldier" + i, new Vector3(-4f + 2f * i, 0f, 24f), patrol.transform, e => e.transform.rotation = Quaternion.Euler(0f, 180f, 0f)));
        // The level links the patrol to a door that opens when the patrol is beaten.
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        // Registering patrol.gameObject as a link source is what the final door.active assertion
        // depends on.
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = patrol.gameObject, targets = { door } });
        soldiers.ForEach(s => s.viewDistance = 15f);

        // The walker goes to A with its back to the heroes, waits there, and sets off to B.
        World.Until(() => soldiers[0].patrolIndex == 1);
        // patrolIndex 1 points at B, the second entry, so the walker has reached A; it must be
        // within 1 of A, with the patrol idle and mechanisms still allowed.
        Assert.Equal(patrolState.idle, patrol.state);
        Assert.True(Vector3.Distance(soldiers[0].transform.position, a.transform.position) < 1f);
        Assert.True(combatManager.puedoActivarMecanismos());

        // Walking back towards B it faces the onion, and within its view distance it alerts the whole patrol.
        World.Until(() => patrol.state == patrolState.attacking, 900);
        Assert.True(soldiers[0].transform.position.z < 18f, "seen from " + soldiers[0].transform.position);
        Assert.True(combatManager.instance.isCombatActive);
        Assert.False(combatManager.puedoActivarMecanismos());
        // All five soldiers, walker included, are counted by combatManager and are in ATTACKING.
        Assert.Equal(5, combatManager.cuentaEnemigos());
        soldiers.ForEach(s => Assert.Equal(enemieState.ATTACKING, s.state));
        // Shared between the heroes, three for the onion, two for the broccoli; of the onion's, the furthest waits.
        Assert.Equal(3, soldiers.FindAll(s => s.target == onion.gameObject).Count);
        Assert.Equal(2, soldiers.FindAll(s => s.target == broccoli.gameObject).Count);
        // Exactly one waits, one of the onion's three, so two attack each hero at a time.
        IAPepinoBase waiting = soldiers.Find(s => s.waitForAttackPatrol);
        Assert.NotNull(waiting);
        Assert.Single(soldiers.FindAll(s => s.waitForAttackPatrol));
        Assert.Same(onion.gameObject, waiting.target);

        // The alarm clip draws the katana; the soldiers close in and strike, the waiting one stands off.
        soldiers.ForEach(s => s.SendMessage("setArmed"));
        // setArmed is sent to every soldier for the alarm clip's event; the wait ends when any
        // soldier raises hit1, hit2 or hit3.
        World.Until(() => soldiers.Exists(s => s.anim.GetBool("hit1") || s.anim.GetBool("hit2") || s.anim.GetBool("hit3")));
        World.Frames(120);
        // After 120 more frames the waiting soldier has raised no hit trigger and keeps more than
        // 3 from its target.
        Assert.False(waiting.anim.GetBool("hit1") || waiting.anim.GetBool("hit2") || waiting.anim.GetBool("hit3"));
        Assert.True(waiting.distanceToTarget() > 3f);

        // One of the onion's attackers falls: the waiting one gets its turn.
        IAPepinoBase fallen = soldiers.Find(s => s.target == onion.gameObject && !s.waitForAttackPatrol);
        // A blow of 100 kills one of the onion's active attackers; two frames later it is
        // inactive, the waiting one is released and the count falls from 5 to 4.
        Enemies.Hit(fallen, onion, 100);
        World.Frames(2);
        Assert.False(fallen.gameObject.activeSelf);
        Assert.False(waiting.waitForAttackPatrol);
        Assert.Equal(4, combatManager.cuentaEnemigos());

        // The other four fall to the broccoli as striker, which ends the combat, deactivates the
        // patrol, opens the door and brings the kill total to 5.
        foreach (IAPepinoBase s in soldiers) if (s.gameObject.activeSelf) Enemies.Hit(s, broccoli, 100);
        World.Frames(2);
        Assert.False(combatManager.instance.isCombatActive);
        Assert.True(combatManager.puedoActivarMecanismos());
        Assert.False(patrol.gameObject.activeSelf);
        Assert.True(door.active);
        Assert.Equal(5, enemiesCount.enemiesKilled());
    }

    [Fact]
    public void TheOnionsKatanaHurtsAndPushesASoldierAndTheKillIsCountedAndEndsTheCombat()
    {
        Enemies.StartLevel();
        onionController onion = (onionController)Enemies.Onion;
        // The soldier stands 0.5 right and 1.2 ahead in the onion's local space and turns to face
        // him.
        IAPepinoBase soldier = Enemies.Build<IAPepinoBase>("soldier", onion.transform.TransformPoint(new Vector3(0.5f, 0f, 1.2f)));
        soldier.transform.LookAt(onion.transform);
        World.Frames(2);
        Vector3 start = soldier.transform.position;

        // The swing's clip opens the katana with force 2.
        onion.setCanDamage(2);
        World.Frames(1);
        onion.setCanDamage(0);
        // Force 2 takes its life to 4; the same blow pushes it, makes it see the onion and
        // registers it with combatManager, starting a combat.
        Assert.Equal(4, soldier.actualLife);
        Assert.True(soldier.pushed_bool);
        Assert.True(soldier.enemieSeen);
        Assert.True(combatManager.instance.isCombatActive);
        Assert.True(combatManager.contengoEnemigo(soldier.gameObject));
        World.Frames(20);
        // Twenty frames of push must leave it further from the onion than where it stood.
        Assert.True(Vector3.Distance(soldier.transform.position, onion.transform.position) > Vector3.Distance(start, onion.transform.position), "not pushed away: " + soldier.transform.position);

        // A blow of 5 against the remaining 4 must leave actualLife at 0; the soldier is
        // deactivated, its katana has no parent, and the kill shows in enemiesCount and
        // defeatedPEPINO1.
        soldier.SendMessage("damage", new damageStruct(onion.gameObject, 5, Vector3.zero));
        World.Frames(2);
        Assert.Equal(0, soldier.actualLife);
        Assert.False(soldier.gameObject.activeSelf);
        Assert.Null(soldier.katana.transform.parent);
        Assert.Equal(1, enemiesCount.enemiesKilled());
        Assert.Equal(1, Loader.currentSettings.defeatedPEPINO1);
        Assert.Equal(0, combatManager.cuentaEnemigos());
        Assert.False(combatManager.instance.isCombatActive);
        // A blow on the fallen is ignored.
        soldier.SendMessage("damage", new damageStruct(onion.gameObject, 5, Vector3.zero));
        // The blow on the inactive soldier must not add a second kill.
        Assert.Equal(1, enemiesCount.enemiesKilled());
    }

    [Fact]
    public void TheArcherShootsAnArrowOnAnArcIntoTheOnionAndPushesHimWhenHeComesClose()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        GameObject p1 = Enemies.Point("p1", new Vector3(4f, 0f, 14f)), p2 = Enemies.Point("p2", new Vector3(0f, 0f, 3f));
        // p1 lies beyond the archer, p2 at z 3 lies on the heroes' side; it faces 180 degrees.
        IAPepinoArcher archer = Enemies.Build<IAPepinoArcher>("archer", new Vector3(0f, 0f, 10f), null, e => { e.patrolPoints = new List<GameObject> { p1, p2 }; e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); });
        World.Until(() => archer.anim.GetBool("shoot"));
        Assert.Equal(enemieState.ATTACKING, archer.state);
        Assert.Same(onion.gameObject, archer.target);

        // The shooting clip's events: the arrow is taken, aimed at the onion, and loosed.
        archer.TakeArrow();
        World.Frames(1);
        // LockRotation follows TakeArrow a frame later, and the Arrow is read from archer.arrow
        // before ShootArrow looses it.
        archer.LockRotation();
        World.Frames(1);
        Arrow arrow = archer.arrow.GetComponent<Arrow>();
        archer.ShootArrow();
        archer.setInAttack(0);
        int life = onion.actualLife;
        float top = 0f;
        // Each frame keeps the arrow's highest y until the onion loses life; the hit costs exactly
        // 1, and a top above 2 shows an arc, not a flat shot.
        World.Until(() => { top = Mathf.Max(top, arrow.transform.position.y); return onion.actualLife < life; }, 120);
        Assert.Equal(life - 1, onion.actualLife);
        Assert.True(top > 2f, "the arrow flew flat, top " + top);

        // Too close to shoot: the archer turns to flee (to p2, past the onion, as the agent faces its way) and first
        // pushes him off with its shield.
        onion.transform.position = archer.transform.position + archer.transform.forward * 1.5f;
        // With the onion 1.5 ahead, the archer must switch to FLEE and raise push within 120
        // frames.
        World.Until(() => archer.anim.GetBool("push"), 120);
        Assert.Equal(enemieState.FLEE, archer.state);
        // The shield window, open for two frames, costs one more point, and the push has a
        // positive component along the archer's forward.
        archer.pushTrigger(1);
        World.Frames(2);
        archer.pushTrigger(0);
        Assert.Equal(life - 2, onion.actualLife);
        Assert.True(onion.pushed_bool);
        Assert.True(Vector3.Dot(onion.pushDirection, archer.transform.forward) > 0f);
    }

    [Fact]
    public void TheArmouredSoldierStrikesOnlyOnceItHasDrawnItsKatana()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        // attackDistance 2 and stopping distances of 1.5 are what the later distanceToTarget under
        // 2.1 reflects.
        IAPepinoAcorazado armoured = Enemies.Build<IAPepinoAcorazado>("armoured", new Vector3(0f, 0f, 4f), null, e => { e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); e.attackDistance = 2f; e.attackStoppingDistance = 1.5f; e.stoppingDistanceNoCascar = 1.5f; });
        World.Until(() => armoured.enemieSeen);
        Assert.Equal(enemieState.ATTACKING, armoured.state);
        Assert.True(armoured.anim.GetBool("alarm"));
        // For 60 frames after the alarm, unarmed, it must hold at z 4 and raise no hit trigger.
        World.Frames(60);
        Assert.Equal(4f, armoured.transform.position.z, 2);
        Assert.False(armoured.anim.GetBool("hit1") || armoured.anim.GetBool("hit2") || armoured.anim.GetBool("hit3"));

        // The alarm clip draws the katana, arms him and lets him move.
        armoured.setHandKatana();
        // These three calls replay the alarm clip's events in order; afterwards the katana's
        // parent is its hand.
        armoured.setArmed();
        armoured.setCanMove(1);
        World.Until(() => armoured.anim.GetBool("hit1") || armoured.anim.GetBool("hit2") || armoured.anim.GetBool("hit3"));
        Assert.True(armoured.distanceToTarget() < 2.1f);
        Assert.Same(armoured.katana.hand, armoured.katana.transform.parent);
        int life = onion.actualLife;
        // The katana is moved one unit above the onion so the force 2 window overlaps him, costing
        // exactly 2.
        armoured.katana.transform.position = onion.transform.position + Vector3.up;
        armoured.setCanDamage(2);
        World.Frames(1);
        armoured.setCanDamage(0);
        Assert.Equal(life - 2, onion.actualLife);
    }

    [Fact]
    public void TheNaboJumpsAtTheOnionFromJumpRangeAndUpCloseHitsDodgesOrFlees()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        // From 2.8 away with timeAttack 0, the first attack comes at jump range: hit1 rises while
        // the distance still exceeds 2.
        IANabo nabo = Enemies.Build<IANabo>("nabo", new Vector3(0f, 0f, 2.8f), null, e => { e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); e.timeAttack = 0f; });
        World.Until(() => nabo.anim.GetBool("hit1"), 120);
        Assert.Equal(enemieState.ATTACKING, nabo.state);
        Assert.True(nabo.isInAttack);
        Assert.True(nabo.distanceToTarget() > 2f);
        Assert.True(combatManager.contengoEnemigo(nabo.gameObject));

        // The jump clip lands next to him and ends; after the cooldown, up close, it hits, dodges twice or flees.
        nabo.transform.position = onion.transform.position + new Vector3(0f, 0f, 1.2f);
        // The landing is placed by hand 1.2 from the onion before setInAttack(0) ends the jump;
        // hit2, a double dodge or fleeing within 600 frames all pass.
        nabo.setInAttack(0);
        World.Until(() => nabo.anim.GetBool("hit2") || nabo.doubleDodge || nabo.fleeing, 600);
        // Only a flee is checked further: 30 frames later it must be more than 1.5 away.
        if (nabo.fleeing)
        {
            World.Frames(30);
            Assert.True(nabo.distanceToTarget() > 1.5f);
        }
    }

    [Fact]
    public void TheChiliSpinsIsLeftDizzyAndWhenBeatenExplodesHurtingTheOnionNearIt()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        // attackDistance 2.5 with the chili at z 1.8, and its fireball template built by Fireball
        // below.
        IAChili chili = Enemies.Build<IAChili>("chili", new Vector3(0f, 0f, 1.8f), null, e => { e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); e.attackDistance = 2.5f; e.bolaFuegoSource = Fireball(); });
        // Its other attacks run their clips (spit, heavy blow) until it picks the spin.
        World.Until(() =>
        {
            // Spit and heavy blow are played out by resetting the trigger, calling the event and
            // ending the attack, so the chili picks again until it raises areaAttack, within 1800
            // frames.
            if (chili.anim.GetBool("shoot")) { chili.anim.ResetTrigger("shoot"); chili.shoot(); chili.setInAttack(0); }
            if (chili.anim.GetBool("hardAttack")) { chili.anim.ResetTrigger("hardAttack"); chili.hardAttack(); chili.setInAttack(0); }
            return chili.anim.GetBool("areaAttack");
        }, 1800);
        // giroStart with an area window of force 2 must show trailMaza; cancelArea hides it, and
        // the window is closed afterwards.
        chili.giroStart();
        chili.setCanDamageArea(2);
        Assert.True(chili.trailMaza.gameObject.activeSelf);
        World.Until(() => chili.anim.GetBool("cancelArea"), 240);
        Assert.False(chili.trailMaza.gameObject.activeSelf);
        chili.setCanDamageArea(0);

        // Beaten, it falls; its death clip sets off the explosion.
        int life = onion.actualLife;
        // The lethal blow sets death at once and removes the chili from combatManager before any
        // explosion.
        Enemies.Hit(chili, onion, 100);
        Assert.True(chili.anim.GetBool("death"));
        Assert.False(combatManager.contengoEnemigo(chili.gameObject));
        // The onion is put one unit in front, so explode, the death clip's event, costs him
        // fuerzaExplosion, deactivates the chili and counts it in defeatedCHILI.
        onion.transform.position = chili.transform.position + chili.transform.forward;
        chili.explode();
        World.Frames(1);
        Assert.Equal(life - chili.fuerzaExplosion, onion.actualLife);
        Assert.False(chili.gameObject.activeSelf);
        Assert.Equal(1, Loader.currentSettings.defeatedCHILI);
    }

    [Fact]
    public void TheFriendlyMasterWalksEachStepThenActivatesItsLinksAndTheFakeLeekThanks()
    {
        Enemies.StartLevel();
        Transform[] points = { Enemies.Point("m0", new Vector3(3f, 0f, 4f)).transform, Enemies.Point("m1", new Vector3(4f, 0f, 5f)).transform };
        // The extra step is an ATTACKING step with an empty stepList and the onion as target.
        IAMaestro maestro = Enemies.Maestro(points, new transformList { stepStatus = maestroState.ATTACKING, stepList = new List<Transform>(), attackTarget = Enemies.Onion.gameObject });
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = maestro.gameObject, targets = { door } });
        World.Frames(30);
        // Unactivated, he stands at (3, 0, 3) after 30 frames.
        Assert.Equal(new Vector3(3f, 0f, 3f), maestro.transform.position);

        // The first activation walks him to m1, ending within 0.3 of it, and only then fires the
        // door link.
        maestro.setActive(true);
        World.Until(() => door.active, 400);
        Assert.True(Vector3.Distance(maestro.transform.position, points[1].position) < 0.3f);

        // The next step is a fight: once its clip allows, he faces his target.
        maestro.setActive(true);
        // A second activation starts the fight step; after setCanAttack(1) his facing is compared
        // on the ground plane, y zeroed by Vector3.Scale.
        maestro.setCanAttack(1);
        World.Frames(1);
        Assert.Equal(maestroState.ATTACKING, maestro.currentState);
        Assert.True(Vector3.Angle(maestro.transform.forward, Vector3.Scale(Enemies.Onion.transform.position - maestro.transform.position, new Vector3(1f, 0f, 1f))) < 1f);

        IAFakePuerro leek = new GameObject("fakePuerro").AddComponent<IAFakePuerro>();
        leek.gameObject.AddComponent<Animator>();
        // setActive(true, 0, 0) must put the leek's Animator into the thanks state on the same
        // frame.
        leek.setActive(true, 0, 0);
        Assert.True(leek.active);
        Assert.True(leek.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("thanks"));
    }

    /// <summary>
    /// Builds a fireball template with a particle system, a trigger sphere and a
    /// bolaFuegoChiliBehaviour whose padre stays unset, passed through Host.MakeAsset before the
    /// chili takes it as bolaFuegoSource.
    /// </summary>
    static GameObject Fireball()
    {
        GameObject go = new GameObject("bolaFuego");
        go.AddComponent<ParticleSystem>();
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<bolaFuegoChiliBehaviour>();
        Host.MakeAsset(go);
        return go;
    }
}
