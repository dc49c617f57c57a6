using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 7, job 17: the bosses against the heroes of the level that play builds, and the boss life bar.
/// </summary>
public class BossTests
{
    /// <summary>
    /// The cauliflower as its prefab holds it: tagged "boss"; its capsules (hit trigger, then solid body) and spheres
    /// (stunned body, then stunned hit trigger); children eyes, its leaf's blow (coliflorDamageBehaviour), the face
    /// that meets walls (coliflorColisionPared) and the attacks' capsule, in that order.
    /// </summary>
    static IAColiflor Coliflor(Vector3 position)
    {
        IAColiflor boss = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("COLIFLOR");
            go.tag = "boss";
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            CapsuleCollider trigger = go.AddComponent<CapsuleCollider>();
            trigger.isTrigger = true;
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<SphereCollider>();
            go.AddComponent<SphereCollider>().isTrigger = true;
            foreach (CapsuleCollider c in go.GetComponents<CapsuleCollider>()) { c.center = new Vector3(0f, 2.15f, 0f); c.radius = 1f; c.height = 4.3f; }
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            boss = go.AddComponent<IAColiflor>();
            boss.type = enemieType.COLIFLOR;
            boss.stunCollider = go.GetComponents<SphereCollider>()[0];
            boss.stunTrigger = go.GetComponents<SphereCollider>()[1];
            boss.eyes = Enemies.Part(go.transform, "eyes", new Vector3(0f, 2f, 0f));
            GameObject leaf = Enemies.Part(go.transform, "leaf", new Vector3(0f, 1f, 1.5f));
            leaf.AddComponent<SphereCollider>().isTrigger = true;
            boss.damageBehaviour = leaf.AddComponent<coliflorDamageBehaviour>();
            boss.damageBehaviour.coliflor = boss;
            GameObject face = Enemies.Part(go.transform, "face", new Vector3(0f, 1f, 1.2f));
            face.AddComponent<SphereCollider>().radius = 0.2f;
            face.GetComponent<SphereCollider>().isTrigger = true;
            face.AddComponent<coliflorColisionPared>().coliflor = boss;
            Enemies.Part(go.transform, "attacks", Vector3.zero).AddComponent<CapsuleCollider>().isTrigger = true;
            boss.totalLife = boss.actualLife = 100;
            boss.level = 10;
            boss.timeRodando = 4f;
            boss.timeStun = 3f;
            boss.timeWaitRodar = 1f;
            boss.timeWaitStun = 1f;
            boss.timeLookAtRodar = 0.5f;
            boss.timeChangeTarget = 5f;
            boss.anguloChoque = 45f;
            boss.empujeGiro = boss.empujeAtaque = boss.empujeLevantarse = 0.3f;
        });
        return boss;
    }

    [Fact]
    public void TheCauliflowerRollsIntoAWallIsStunnedTakesTenfoldDamageAndTheLifeBarFollows()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion, broccoli = Enemies.Broccoli;
        GUIBossLifeScript bar = GUIBossLifeScript.instance;
        GameObject wall = new GameObject("wall");
        wall.tag = "platform";
        wall.layer = 12;
        wall.transform.position = new Vector3(0f, 2f, 6f);
        wall.AddComponent<BoxCollider>().size = new Vector3(10f, 4f, 0.5f);
        IAColiflor boss = Coliflor(new Vector3(0f, 0f, 10f));
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = boss.gameObject, targets = { door } });

        // A pull trigger wakes it: the bar shows its life; a blow takes one point off it.
        boss.setActive(true, 0, 0);
        Assert.True(bar.visible);
        Assert.Equal(100, bar.actualLife);
        Enemies.Hit(boss, onion, 1);
        Assert.Equal(99, boss.actualLife);
        Assert.Equal(99, bar.actualLife);

        // It rolls at the onion, meets the wall face on and is stunned, back in the combat.
        World.Until(() => boss.isRodando, 300);
        World.Until(() => boss.isStun, 120);
        Assert.True(boss.transform.position.z > 6f);
        Assert.True(combatManager.contengoEnemigo(boss.gameObject));
        Assert.True(boss.anim.GetBool("stun"));
        Enemies.Hit(boss, onion, 1);
        Assert.Equal(89, boss.actualLife);
        Assert.Equal(89, bar.actualLife);

        // The broccoli's blow beats it: slow motion until its defeat clip ends, the kill counted for player two.
        Enemies.Hit(boss, broccoli, 9);
        Assert.True(boss.defeated);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.False(bar.visible);
        Assert.Equal(1, enemiesCount.enemiesKilled());
        boss.endDefeat();
        World.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(door.active);
        Assert.False(boss.gameObject.activeSelf);
    }

    [Fact]
    public void TheCauliflowerRollsAtTheOnionWhereverHeStands()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        onion.transform.position = new Vector3(6f, 0f, 0f);
        IAColiflor boss = Coliflor(new Vector3(6f, 0f, 8f));
        boss.setActive(true, 0, 0);
        World.Until(() => boss.isRodando, 300);
        Assert.Same(onion.gameObject, boss.target);
        Assert.True(Vector3.Distance(boss.GetComponent<NavMeshAgent>().destination, onion.transform.position) < 0.5f);
    }

    [Fact]
    public void TheLeekBlocksStrikesWithHardAndAreaBlowsAndItsDefeatEndsTheCombat()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion, broccoli = Enemies.Broccoli;
        GUIBossLifeScript bar = GUIBossLifeScript.instance;
        IAPuerro boss = Enemies.Build<IAPuerro>("PUERRO", new Vector3(0f, 0f, 10f), null, e => { e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); e.totalLife = e.actualLife = 20; });
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = boss.gameObject, targets = { door } });

        // It sees the onion, joins the combat with its bar shown, walks up and at a hard blow's distance swings.
        World.Until(() => boss.anim.GetBool("hardAttack"));
        Assert.True(combatManager.contengoEnemigo(boss.gameObject));
        Assert.True(bar.visible);
        Assert.Equal(20, bar.actualLife);
        Assert.InRange(boss.distanceToTarget(), 3.2f, 4f);
        boss.anim.Play("hard");
        boss.setCanDamageEdge(2);
        Assert.True(boss.weaponR.gameObject.activeInHierarchy && boss.weaponR.isHard && !boss.weaponR.isUnblockable);
        boss.setCanDamageEdge(0);

        // The onion steps in: an area blow, whose unblockable edges knock him down.
        Host.SetKey("UpArrow", true);
        World.Until(() => boss.distanceToTarget() < 2.5f, 120);
        Host.SetKey("UpArrow", false);
        World.Until(() => boss.anim.GetBool("areaAttack"), 400);
        boss.anim.Play("unblockable");
        boss.setCanDamageEdge(3);
        World.Frames(1);
        boss.setCanDamageEdge(0);
        Assert.Equal(7, onion.actualLife);
        Assert.True(boss.weaponR.isUnblockable);

        // A seasoned leek blocks every blow for a while, the bar untouched; then the blows land.
        boss.level = 8;
        Enemies.Hit(boss, onion, 2);
        Enemies.Hit(boss, broccoli, 2);
        Assert.True(boss.blocking);
        Assert.Equal(20, boss.actualLife);
        Assert.Equal(20, bar.actualLife);
        World.Until(() => !boss.blocking, 90);
        Assert.True(boss.anim.GetBool("cancelBlock"));
        boss.level = -10;
        Enemies.Hit(boss, onion, 2);
        Assert.Equal(18, boss.actualLife);
        Assert.Equal(18, bar.actualLife);

        // The broccoli beats it: slow motion, bar gone, the kill counted; its defeat clip ends the combat.
        Enemies.Hit(boss, broccoli, 18);
        Assert.True(boss.defeated);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.False(bar.visible);
        Assert.Equal(1, enemiesCount.enemiesKilled());
        boss.endDefeat();
        World.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(door.active);
        Assert.False(combatManager.instance.isCombatActive);
    }

    /// <summary>
    /// The shogun as its prefab holds it, asleep until the level wakes it: its body mesh "pepino_boss", two swords, three
    /// gates that its shout closes, the points where the called soldiers (their prefab registered) appear, and its values
    /// for each phase (STBEGIN, ST1, ST2, ST3): life 30/45/60, soldiers called 2/3/4, never blocking.
    /// </summary>
    static IAShogun Shogun()
    {
        Host.Build(() => Host.RegisterResource("prefabs/enemies/PEPINO1", Enemies.Build<IAPepinoBase>("PEPINO1", new Vector3(0f, -50f, 0f)).gameObject));
        return Enemies.Build<IAShogun>("SHOGUN", new Vector3(0f, 0f, 12f), null, e =>
        {
            e.active = false;
            Enemies.Part(e.transform, "pepino_boss", Vector3.zero).AddComponent<MeshRenderer>();
            e.leftSword = Enemies.Part(e.transform, "sword_L", new Vector3(-0.4f, 1f, 0.5f));
            e.rightSword = Enemies.Part(e.transform, "sword_R", new Vector3(0.4f, 1f, 0.5f));
            e.gates = new List<externalActivationInterface>();
            for (int i = 0; i < 3; i++) e.gates.Add(new GameObject("gate" + i).AddComponent<externalActivationInterface>());
            e.pointsEnemies = new List<GameObject> { Enemies.Point("spawnA", new Vector3(-5f, 0f, 8f)), Enemies.Point("spawnB", new Vector3(5f, 0f, 8f)) };
            e.timeInvincible = 1f;
            e.lifesAux = new List<int> { 0, 30, 45, 60 };
            e.timeToShoutAux = new List<float> { 0f, 20f, 15f, 10f }; e.timeToShout2Aux = new List<float> { 0f, 30f, 25f, 20f };
            e.decisionSpeedAux = new List<float> { 0f, 1f, 0.8f, 0.5f };
            e.defenseProbabAux = e.rageProbabAux = new List<int> { 0, 0, 0, 0 };
            e.minAttacksAux = new List<int> { 0, 1, 2, 3 }; e.maxAttacksAux = new List<int> { 0, 2, 3, 4 };
            e.totalEnemiesToSpawnAux = new List<int> { 0, 2, 3, 4 };
            e.percSpawnPepino1Aux = new List<float> { 0f, 100f, 100f, 100f };
            e.percSpawnArqueroAux = e.percSpawnAcorazadoAux = e.percSpawnNaboAux = new List<float> { 0f, 0f, 0f, 0f };
        });
    }

    /// <summary>The recover clip's events: three refills of the phase's life, then back to idle.</summary>
    static void Recovers(IAShogun boss)
    {
        boss.anim.Play("RECOVER");
        for (int i = 0; i < 3; i++) boss.Recover();
        boss.setToState(0);
    }

    [Fact]
    public void TheShogunWakesIntoItsFirstPhaseShoutsForSoldiersAndComesAtTheHeroes()
    {
        Enemies.StartLevel();
        GUIBossLifeScript bar = GUIBossLifeScript.instance;
        IAShogun boss = Shogun();
        World.Frames(5);

        // The level wakes it: the first phase, the shout that closes the gates, and the combat with it alone.
        boss.setActive(true, 0, 0);
        Assert.Equal(ShogunBehavState.ST1, boss.behavState);
        Assert.Equal(ShogunState.RECOVERING, boss.shogState);
        Assert.True(boss.anim.GetBool("shout"));
        Assert.All(boss.gates, g => Assert.True(g.active));
        Assert.Equal(1, combatManager.cuentaEnemigos());
        Recovers(boss);
        Assert.Equal(30, boss.actualLife);
        Assert.Equal(30, bar.actualLife);
        Assert.True(bar.visible);

        // The shout clip calls its soldiers: a patrol of two at its points, fighting at once.
        boss.anim.Play("SHOUT");
        boss.Shout();
        Assert.Single(boss.enemiesSpawn);
        PatrolBean called = boss.enemiesSpawn[0].GetComponent<PatrolBean>();
        Assert.Equal(2, called.listadoEnemigos.Count);
        Assert.All(called.listadoEnemigos, e => Assert.True(e.gameObject.activeSelf && e.state == enemieState.ATTACKING && Mathf.Abs(e.transform.position.x) == 5f));
        Assert.Equal(3, combatManager.cuentaEnemigos());

        // Back from the shout it decides, chases a hero and, in reach, starts a combo.
        boss.setToState(0);
        World.Until(() => boss.shogState == ShogunState.FOLLOWING, 120);
        World.Until(() => boss.shogState == ShogunState.ATTACKING, 300);
        Assert.True(Vector3.Distance(boss.transform.position, boss.target.transform.position) <= boss.atkRatio);
        Assert.InRange(boss.anim.GetInteger("remainingAttacks"), 1, 2);
        Assert.InRange(boss.anim.GetInteger("nextAttack"), 1, 3);
    }

    [Fact]
    public void TheShogunGoesThroughItsPhasesInOrderUntouchableWhileRecoveringAndFallsInTheLast()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        GUIBossLifeScript bar = GUIBossLifeScript.instance;
        IAShogun boss = Shogun();
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = boss.gameObject, targets = { door } });
        World.Frames(5);
        boss.setActive(true, 0, 0);

        int[] lifes = { 30, 45, 60 };
        for (int phase = 0; phase < 3; phase++)
        {
            Assert.Equal(ShogunBehavState.ST1 + phase, boss.behavState);
            // Recovering and for timeInvincible after, blows are ignored.
            Enemies.Hit(boss, onion, 5);
            Recovers(boss);
            Enemies.Hit(boss, onion, 5);
            Assert.Equal(lifes[phase], boss.actualLife);
            World.Until(() => !boss.invincible, 90);
            Enemies.Hit(boss, onion, 5);
            Assert.Equal(lifes[phase] - 5, boss.actualLife);
            Assert.Equal(lifes[phase] - 5, bar.actualLife);
            Enemies.Hit(boss, onion, 100);
        }

        // The last phase's life spent, it is beaten: slow motion, the combat over, the kill counted for the onion.
        Assert.Equal(ShogunState.DEFEAT, boss.shogState);
        Assert.False(bar.visible);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.False(combatManager.instance.isCombatActive);
        Assert.Equal(1, enemiesCount.enemiesKilled());
        boss.endDefeat();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(door.active);
    }

    /// <summary>
    /// The chili boss (life 400) asleep in its arena, two units from the point where it summons the fire, a fire shooter (flame
    /// capsule, solid box when out, sphere; its light and exit), the fire controller and the stage controller.
    /// </summary>
    static IAChiliBoss ChiliBoss()
    {
        return Enemies.Build<IAChiliBoss>("CHILIBOSS", new Vector3(0f, 0f, 18f), null, e =>
        {
            e.active = false;
            e.totalLife = e.actualLife = 400;
            e.puntoSummonFire = Enemies.Point("summonFire", new Vector3(0f, 0f, 16f));
            e.PuntoChiliBossNoPath = Enemies.Point("noPath", new Vector3(0f, 0f, 20f));
            e._stageChiliController = new GameObject("stage").AddComponent<stageChiliController>();
            e._fireChiliBoss = new GameObject("fire").AddComponent<fireChiliBoss>();
            e._fireChiliBoss.boss = e;
            e._fireChiliBoss.onion = (onionController)Enemies.Onion; e._fireChiliBoss.broccoli = (broccoliController)Enemies.Broccoli;
            GameObject go = Enemies.Point("shooter", new Vector3(4f, 0f, 18f));
            foreach (System.Type t in new[] { typeof(CapsuleCollider), typeof(BoxCollider), typeof(SphereCollider), typeof(NavMeshObstacle) }) go.AddComponent(t);
            ShooterControllerChili fire = go.AddComponent<ShooterControllerChili>();
            fire.particlesType = ShooterControllerChili.Type.FIRE;
            fire.luz = Enemies.Part(go.transform, "light", Vector3.up).AddComponent<Light>();
            Enemies.Part(go.transform, "Exit", Vector3.up);
            fire.fireParticles = new GameObject("fireParticles").AddComponent<ParticleSystem>();
            Host.MakeAsset(fire.fireParticles.gameObject);
            fire._fireChiliBoss = e._fireChiliBoss;
            e._fireChiliBoss.shooters = new[] { fire };
        });
    }

    [Fact]
    public void TheChiliBossSummonsTheFireUntilTheLeverPutsItOutThenSwingsItsMaceAndSpinsIntoAStun()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        GUIBossLifeScript bar = GUIBossLifeScript.instance;
        IAChiliBoss boss = ChiliBoss();
        ShooterControllerChili shooter = boss._fireChiliBoss.shooters[0];
        World.Frames(2);

        // Woken by the level, it shows its bar and, untouchable, walks to its point and summons the fire there.
        boss.setActive(true, 0, 0);
        Assert.Equal(1, boss.stateChili);
        Assert.True(bar.visible);
        World.Until(() => boss.isSummoningFireState, 120);
        Assert.Equal(16f, boss.transform.position.z);
        Assert.True(boss.anim.GetBool("summonFire"));
        Assert.False(combatManager.contengoEnemigo(boss.gameObject));
        Enemies.Hit(boss, onion, 10);
        Assert.Equal(400, boss.actualLife);

        // The summon clip lights the shooters; the lever the heroes pull puts them out and the boss fights again.
        boss.invokeFire(1);
        Assert.True(shooter.shooting && shooter.GetComponent<CapsuleCollider>().enabled);
        shooter.setActive(false, 0, 0);
        Assert.False(shooter.shooting || shooter.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal(enemieState.ATTACKING, boss.state);
        Assert.True(combatManager.contengoEnemigo(boss.gameObject));
        Enemies.Hit(boss, onion, 10);
        Assert.Equal(390, bar.actualLife);

        // It comes at the onion; between four and six away it swings hard (and waits delayHard after).
        World.Until(() => boss.anim.GetBool("hardAttack"), 600);
        Assert.InRange(boss.distanceToTarget(), 4f, 6f);
        boss.setCanDamageHard(3);
        Assert.True(boss.maza.isUnblockable && !boss.maza.isArea && boss.maza.GetComponent<Collider>().enabled);
        boss.hardAttack();
        boss.resetHardAttack(0);
        boss.setInAttack(0);
        boss.setMazaNormal(0);

        // The onion walks in: close up it spins, its mace throwing him outward, and ends the spin stunned.
        Host.SetKey("UpArrow", true);
        World.Until(() => boss.distanceToTarget() < 2.2f, 200);
        Host.SetKey("UpArrow", false);
        World.Until(() => boss.anim.GetBool("areaAttack"), 400);
        boss.giroStart();
        boss.setCanDamageArea(2);
        World.Frames(1);
        Assert.Equal(8, onion.actualLife);
        Assert.True(Vector3.Dot(onion.pushDirection, onion.transform.position - boss.transform.position) > 0f);
        World.Until(() => !boss.isGirando, 200);
        Assert.True(boss.isAturdido);
        Assert.True(boss.anim.GetBool("cancelArea"));
    }

    [Fact]
    public void TheChiliBossStagesUpAsItsLifeCrossesEachQuarterFasterEachTimeAndFalls()
    {
        Enemies.StartLevel();
        GUIBossLifeScript bar = GUIBossLifeScript.instance;
        IAChiliBoss boss = ChiliBoss();
        ShooterControllerChili shooter = boss._fireChiliBoss.shooters[0];
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = boss.gameObject, targets = { door } });
        World.Frames(2);
        boss.setActive(true, 0, 0);

        // Each stage: the summon at its point, put out by the lever, then after the heroes at the stage's pace; at
        // 76 percent it is still in stage one, at 75 it runs back to the point.
        int[] lifes = { 400, 304, 300, 200, 100 };
        int[] stages = { 1, 1, 2, 3, 4 };
        float[] speeds = { 2.5f, 2.5f, 3f, 5f, 10f };
        for (int i = 0; i < 5; i++)
        {
            if (i > 0) Enemies.Hit(boss, Enemies.Onion, boss.actualLife - lifes[i]);
            Assert.Equal(lifes[i], bar.actualLife);
            World.Frames(1);
            Assert.Equal(stages[i], boss.stateChili);
            if (i == 1) continue;
            if (i > 1) Assert.Equal(6f, boss.nav.speed);
            World.Until(() => boss.isSummoningFireState, 200);
            shooter.setActive(false, 0, 0);
            World.Until(() => boss.nav.speed > 0f, 90);
            Assert.Equal(speeds[i], boss.nav.speed);
            World.Frames(60);
        }
        Assert.Equal(4 + 4, boss._stageChiliController.chilisPorPatrulla);

        // The broccoli beats it: slow motion through the defeat clip, whose end counts the kill and ends the combat.
        Enemies.Hit(boss, Enemies.Broccoli, 100);
        Assert.True(boss.defeated);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.False(bar.visible);
        boss.endDefeat();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, enemiesCount.enemiesKilled());
        Assert.False(combatManager.instance.isCombatActive);
        Assert.True(door.active);
    }
}
