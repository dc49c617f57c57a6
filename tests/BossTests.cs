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
        GUIBossLifeScript bar = new GameObject("bossLife").AddComponent<GUIBossLifeScript>();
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
        World.Frames(10);
        Assert.True(bar.shownLife < 1f && bar.shownLife > 0.89f);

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
}
