using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 7: the triggers round the fighting, in the level that play builds: the heroes' repulsion and enemies area,
/// the cauliflower's leaf, the chili's fireball and the jump points.
/// </summary>
public class EnemyAreaTests
{
    static GameObject Trigger(string name, Vector3 position, float radius)
    {
        GameObject go = Enemies.Point(name, position);
        SphereCollider s = go.AddComponent<SphereCollider>();
        s.radius = radius;
        s.isTrigger = true;
        return go;
    }

    [Fact]
    public void TheOnionsRepulsionPushesTheBroccoliOffHisHeadAlongHerFacingUntilSheLeavesIt()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion, broccoli = Enemies.Broccoli;
        Assert.Equal("RepulsionOnion", onion.repulsion.tag);
        broccoli.transform.position = new Vector3(0f, 2f, 0f);
        broccoli.transform.rotation = Quaternion.identity;
        World.Frames(3);
        // Standing on his head she is pushed 0.1 a trigger message along her own forward; he stays put.
        Assert.True(broccoli.isRepulsed);
        Assert.True(broccoli.transform.position.z > 0.2f, "at " + broccoli.transform.position);
        Assert.True(Mathf.Abs(broccoli.transform.position.x) < 0.01f);
        Assert.False(onion.isRepulsed);
        Assert.Equal(Vector3.zero, onion.transform.position);
        // Off his head she falls to the ground and, out of the trigger, is no longer repulsed.
        World.Until(() => !broccoli.isRepulsed, 120);
        World.Frames(60);
        Assert.True(broccoli.transform.position.y < 0.05f && broccoli.transform.position.z > 0.9f, "at " + broccoli.transform.position);
        Assert.False(broccoli.isRepulsed);
    }

    [Fact]
    public void TheOnionsAreaTakesOverAPatrolEnemyOfTheBroccoliOnlyWhenSheHasMoreEnemiesThanHe()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion, broccoli = Enemies.Broccoli;
        // The area the hero's prefab holds round him: a trigger that reports the enemies near him.
        GameObject area = Enemies.Part(onion.transform, "enemiesArea", new Vector3(0f, 1f, 0f));
        area.layer = 23;
        area.AddComponent<SphereCollider>().radius = 2.5f;
        area.GetComponent<SphereCollider>().isTrigger = true;
        area.AddComponent<detectaEnemigosArea>().parent = onion;
        PatrolBean patrol = Enemies.Patrol("patrol", new Vector3(0f, 0f, 8f));
        List<IAPepinoBase> soldiers = new List<IAPepinoBase>();
        for (int i = 0; i < 3; i++)
            soldiers.Add(Enemies.Build<IAPepinoBase>("soldier" + i, new Vector3(-4f + 3f * i, 0f, 8f), patrol.transform, e => e.transform.rotation = Quaternion.Euler(0f, 180f, 0f)));
        World.Until(() => patrol.state == patrolState.attacking);
        List<IAPepinoBase> onions = soldiers.FindAll(s => s.target == onion.gameObject);
        IAPepinoBase hers = soldiers.Find(s => s.target == broccoli.gameObject);
        Assert.Equal(2, onions.Count);
        Assert.NotNull(hers);

        // Near the onion while he has more enemies: she keeps it.
        onion.transform.position = hers.transform.position + hers.transform.right * 1.5f;
        World.Frames(3);
        Assert.Same(broccoli.gameObject, hers.target);
        // His two fall: now she has more, and the one in his area turns to him.
        onions.ForEach(s => Enemies.Hit(s, onion, 100));
        World.Frames(1);
        onion.transform.position = hers.transform.position + hers.transform.right * 1.5f;
        World.Frames(3);
        Assert.Same(onion.gameObject, hers.target);
        Assert.True(combatManager.instance.isCombatActive);
    }

    /// <summary>A cauliflower with what its Update sets up: hit trigger and body capsules, stunned spheres, and the
    /// children eyes, leaf (its blow), face and attacks, in that order.</summary>
    static IAColiflor Coliflor(Vector3 position)
    {
        IAColiflor boss = null;
        Host.Build(() =>
        {
            GameObject go = Enemies.Point("COLIFLOR", position);
            go.tag = "boss";
            go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            go.AddComponent<CapsuleCollider>().isTrigger = true;
            go.AddComponent<CapsuleCollider>();
            foreach (CapsuleCollider c in go.GetComponents<CapsuleCollider>()) { c.center = new Vector3(0f, 2.15f, 0f); c.radius = 1f; c.height = 4.3f; }
            go.AddComponent<SphereCollider>();
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            boss = go.AddComponent<IAColiflor>();
            boss.eyes = Enemies.Part(go.transform, "eyes", new Vector3(0f, 2f, 0f));
            GameObject leaf = Enemies.Part(go.transform, "leaf", new Vector3(0f, 1f, 1.8f));
            leaf.AddComponent<SphereCollider>().isTrigger = true;
            leaf.GetComponent<SphereCollider>().radius = 1f;
            boss.damageBehaviour = leaf.AddComponent<coliflorDamageBehaviour>();
            boss.damageBehaviour.coliflor = boss;
            leaf.SetActive(false);
            Enemies.Part(go.transform, "face", new Vector3(0f, 1f, 1.2f));
            Enemies.Part(go.transform, "attacks", Vector3.zero).AddComponent<CapsuleCollider>().isTrigger = true;
            boss.totalLife = boss.actualLife = 100;
            boss.empujeAtaque = 0.3f;
            boss.empujeGiro = 0.5f;
        });
        return boss;
    }

    [Fact]
    public void TheCauliflowersLeafHurtsOnItsFaceSlamAwayFromItAndOnItsRollSideways()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion, broccoli = Enemies.Broccoli;
        onion.totalLife = onion.actualLife = broccoli.totalLife = broccoli.actualLife = 30;
        broccoli.transform.position = new Vector3(20f, 0f, 0f);
        IAColiflor boss = Coliflor(new Vector3(0f, 0f, 3f));
        World.Frames(2);
        // The face slam clip's event: a blow of 6 that pushes him straight away from it.
        boss.setCanDamageCara(1);
        World.Frames(1);
        boss.setCanDamageCara(0);
        Assert.Equal(24, onion.actualLife);
        Assert.True(lvlManagerController.cauliflowerDamage);
        Assert.True(onion.hardpushed_bool);
        Assert.True(Vector3.Angle(onion.pushDirection, Vector3.back) < 1f, "push " + onion.pushDirection);
        Assert.Equal(6f * 0.3f, onion.pushDirection.magnitude, 3);
        Assert.False(boss.damageBehaviour.gameObject.activeSelf);

        // Rolling, the leaf (switched on by the roll clip's event) hits the broccoli for 10 along her right.
        broccoli.transform.position = new Vector3(0f, 0f, 0.5f);
        broccoli.transform.rotation = Quaternion.identity;
        boss.IsRodando = true;
        boss.setCanDamageRodar(1);
        World.Frames(1);
        Assert.Equal(20, broccoli.actualLife);
        Assert.True(Vector3.Angle(broccoli.pushDirection, Vector3.right) < 1f, "push " + broccoli.pushDirection);
        Assert.Equal(10f * 0.5f, broccoli.pushDirection.magnitude, 3);
    }

    [Fact]
    public void TheChilisFireballFliesThroughEnemiesAndTheRepulsionAndHurtsTheHeroItMeets()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        IAChili chili = Enemies.Build<IAChili>("chili", new Vector3(0f, 0f, 14f), null, e => e.isLooking = false);
        IAPepinoBase soldier = Enemies.Build<IAPepinoBase>("soldier", new Vector3(0f, 0f, 4f), null, e => e.isLooking = false);
        GameObject ball = Trigger("bolaFuego", new Vector3(0f, 2f, 8f), 0.2f);
        ball.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        ball.AddComponent<ParticleSystem>();
        ball.AddComponent<bolaFuegoChiliBehaviour>().padre = chili.gameObject;
        World.Until(() => ball == null || ball.transform.position.z < 3f, 60);
        Assert.NotNull(ball);
        Assert.Equal(10, onion.actualLife);
        World.Until(() => ball == null, 90);
        // A blow of 2 that pushes him (0.1 a point of damage) away from the fireball, which came at his head.
        Assert.Equal(8, onion.actualLife);
        Assert.True(onion.pushDirection.z < 0f && onion.pushDirection.y < 0f && Mathf.Abs(onion.pushDirection.x) < 0.01f, "push " + onion.pushDirection);
        Assert.Equal(0.2f, onion.pushDirection.magnitude, 3);
        Assert.True(soldier.gameObject.activeSelf);
    }

    [Fact]
    public void AStartJumpPointHandsTheHeroWhoWalksIntoItToTheComputerFacingTheEndPoint()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        GameObject end = Trigger("end", new Vector3(4f, 1f, 8f), 0.5f);
        end.AddComponent<IAjumpPoints>();
        IAjumpPoints start = Trigger("start", new Vector3(0f, 1f, 3f), 0.5f).AddComponent<IAjumpPoints>();
        start.isStart = true;
        start.otherPoint = end.GetComponent<Collider>();
        Host.SetKey("UpArrow", true);
        World.Until(() => onion.mode == controllingMode.IA, 120);
        Host.SetKey("UpArrow", false);
        Assert.True(onion.anim.GetBool("jump"));
        Vector3 toEnd = end.transform.position - onion.transform.position;
        Assert.True(Vector3.Angle(onion.transform.forward, toEnd) < 20f, "facing " + onion.transform.forward);
    }
}
