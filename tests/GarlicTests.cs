using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 7, job 16: the garlic ninjas and their spinning group, and the old garlic bulbs, against the heroes of the
/// level that play builds.
/// </summary>
public class GarlicTests
{
    /// <summary>The spinning group as its prefab holds it (no animator until it spins): an agent, its smoke and
    /// cyclone, and four dummies (switched off) with their animator, obstacle and smoke.</summary>
    static IAGarlicGroup Group(Vector3 position)
    {
        IAGarlicGroup group = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("garlicGroup");
            go.transform.position = position;
            go.AddComponent<NavMeshAgent>().stoppingDistance = 1f;
            group = go.AddComponent<IAGarlicGroup>();
            group.velocidadMaximaAgente = 4f;
            group.humoSpawn = Enemies.Part(go.transform, "humoSpawn", Vector3.zero).AddComponent<ParticleSystem>();
            group.ciclon = new GameObject("ciclon").AddComponent<ParticleSystem>();
            IAGarlicDummy[] dummies = new IAGarlicDummy[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject d = Enemies.Part(go.transform, "Garlic" + (i + 1), Quaternion.Euler(0f, 90f * i, 0f) * new Vector3(0f, 0f, 0.8f));
                d.AddComponent<Animator>();
                d.AddComponent<NavMeshObstacle>();
                dummies[i] = d.AddComponent<IAGarlicDummy>();
                dummies[i].humoSpawn = Enemies.Part(d.transform, "humo", Vector3.zero).AddComponent<ParticleSystem>();
                d.SetActive(false);
            }
            group.Garlic1 = dummies[0]; group.Garlic2 = dummies[1]; group.Garlic3 = dummies[2]; group.Garlic4 = dummies[3];
            new GameObject("garlicManager").AddComponent<garlicManager>();
        });
        return group;
    }

    [Fact]
    public void TheGarlicNinjasStrikeThenSmokeBombIntoASpinningGroupThatChasesTheOnionSplitsAndGivesThemBack()
    {
        Enemies.StartLevel();
        basePlayerController onion = Enemies.Onion;
        IAGarlic[] ninjas = {
            Enemies.Build<IAGarlic>("ajo0", new Vector3(0f, 0f, 1.6f), null, e => e.transform.rotation = Quaternion.Euler(0f, 180f, 0f)),
            Enemies.Build<IAGarlic>("ajo1", new Vector3(-4f, 0f, 6f)) };
        IAGarlicGroup group = Group(new Vector3(0f, 0f, 12f));
        World.Frames(2);
        garlicManager manager = garlicManager.instance;
        Assert.Equal(2, manager.ajos.Count);
        Assert.Same(group, manager.grupo);

        // A strike's clip draws the right kunai against the onion.
        int life = onion.actualLife;
        ninjas[0].setCanDamageR(2);
        World.Frames(1);
        ninjas[0].setCanDamageR(0);
        Assert.Equal(life - 2, onion.actualLife);
        Assert.False(ninjas[0].ObjectKunaiR.gameObject.activeSelf);

        // Each smoke bomb clip hides its ninja; the group waits for every living one.
        ninjas[0].bombaHumoEmpezarGrupo();
        World.Frames(2);
        Assert.True(ninjas[0].isGrupoGirando);
        Assert.False(ninjas[0].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.False(ninjas[0].kunaiR.enabled || ninjas[0].tallo.enabled || ninjas[0].nav.enabled);
        Assert.False(manager.grupoAtacando);
        ninjas[1].bombaHumoEmpezarGrupo();
        World.Frames(2);
        Assert.True(manager.grupoAtacando);
        Assert.Equal(0, manager.nAjosListosGiro);
        Animator spin = group.GetComponent<Animator>();
        Assert.Equal("GARLICs(Clone)", spin.runtimeAnimatorController.name);
        Assert.True(group.Garlic3.gameObject.activeSelf);
        Assert.True(group.Garlic3.anim.GetCurrentAnimatorStateInfo(0).IsName("posturaGiro"));
        Assert.True(group.Garlic3.anim.GetBool("irGiro"));

        // It spins up over five seconds, its pace with it, after the onion.
        float start = Vector3.Distance(group.transform.position, onion.transform.position);
        World.Frames(150);
        Assert.InRange(spin.speed, 0.45f, 0.55f);
        Assert.Equal(4f * spin.speed, group.GetComponent<NavMeshAgent>().speed, 3);
        World.Frames(180);
        Assert.InRange(spin.speed, 1f, 1.01f);
        Assert.True(Vector3.Distance(group.transform.position, onion.transform.position) < start - 5f);

        // After fifteen seconds it slows to a stop and the dummies split.
        float y = group.Garlic2.transform.localPosition.y;
        World.Until(() => group.Garlic2.isSeparar, 900);
        World.Frames(1);
        Assert.True(spin == null);
        Assert.Equal(y - 0.4f, group.Garlic2.transform.localPosition.y, 3);
        Assert.InRange(group.Garlic2.anim.speed, 0.8f, 1f);
        Assert.True(group.Garlic2.anim.GetBool("separar") && group.Garlic2.GetComponent<NavMeshObstacle>().enabled);

        // Each dummy's split clip ends in smoke; after the fourth, the ninjas are back where the dummies were.
        IAGarlicDummy[] dummies = { group.Garlic1, group.Garlic2, group.Garlic3, group.Garlic4 };
        Vector3 at = group.Garlic1.transform.position;
        foreach (IAGarlicDummy d in dummies) d.bombaHumoGroup();
        Assert.All(dummies, d => Assert.False(d.gameObject.activeSelf));
        Assert.Equal(0, manager.nAjosTerminaBombaHumo);
        Assert.False(manager.grupoAtacando);
        Assert.Equal(at, ninjas[0].transform.position);
        Assert.False(ninjas[0].isGrupoGirando);
        Assert.True(ninjas[0].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().enabled && ninjas[0].nav.enabled);

        // One ninja falls; the other's smoke bomb alone starts the group again, with a fresh animator.
        Enemies.Hit(ninjas[1], onion, 100);
        Assert.False(ninjas[1].gameObject.activeSelf);
        ninjas[0].bombaHumoEmpezarGrupo();
        World.Frames(2);
        Assert.True(manager.grupoAtacando);
        Assert.NotNull(group.GetComponent<Animator>());
        Assert.True(group.Garlic1.gameObject.activeSelf);
        Assert.Equal(y, group.Garlic2.transform.localPosition.y, 3);
    }

    /// <summary>The old garlic group: its body, agent and animator, where its kunai leaves, six points round the
    /// heroes, and its four bulbs as children.</summary>
    static IAGarlicGroupOld OldGroup(Vector3 position, IAGarlicOld[] bulbs)
    {
        IAGarlicGroupOld group = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("garlicGroupOld");
            go.tag = "enemie";
            go.transform.position = position;
            CapsuleCollider body = go.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0f, 1f, 0f);
            body.radius = 1f;
            body.height = 2f;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Animator>();
            group = go.AddComponent<IAGarlicGroupOld>();
            group.active = true;
            group.kunaiSource = Enemies.KunaiPrefab();
            group.kunaiPosition = Enemies.Part(go.transform, "kunaiPosition", new Vector3(0f, 1.2f, 1.2f)).transform;
            group.timeSeparate = 4f;
            group.timeUnification = 8f;
            group.timeMinTeletransport = 0.5f;
            group.timeMaxTeletransport = 1f;
            group.timeAttack = 0.5f;
            group.patrolPoints = new List<GameObject>();
            for (int i = 0; i < 6; i++)
                group.patrolPoints.Add(Enemies.Point("point" + i, Quaternion.Euler(0f, -75f + 30f * i, 0f) * new Vector3(0f, 0f, 7f)));
            for (int i = 0; i < 4; i++)
                bulbs[i] = Enemies.Build<IAGarlicOld>("bulb" + i, position + Quaternion.Euler(0f, 90f * i, 0f) * Vector3.forward, go.transform, e => { e.attackDistance = 1f; e.timeShoot = 2f; e.timeAnimTeletransport = 0.5f; });
            group.bulbGarlic = System.Array.ConvertAll(bulbs, b => b.gameObject);
        });
        return group;
    }

    [Fact]
    public void TheOldGarlicBulbsScatterToStrikeAndShootThenSpinTogetherThrowingKunaiAndAWoundedOneGoesClose()
    {
        Enemies.StartLevel();
        IAGarlicOld[] bulbs = new IAGarlicOld[4];
        IAGarlicGroupOld group = OldGroup(new Vector3(0f, 0f, 12f), bulbs);

        // They scatter, each to its own point, melee and ranged mixed.
        World.Until(() => group.state == enemieState.WAIT, 300);
        List<Vector3> points = group.patrolPoints.ConvertAll(p => p.transform.position);
        Assert.Equal(4, new HashSet<Vector3>(System.Array.ConvertAll(bulbs, b => b.attackPosition)).Count);
        Assert.All(bulbs, b => Assert.Contains(b.attackPosition, points));
        IAGarlicOld melee = System.Array.Find(bulbs, b => b.attackType == 0), ranged = System.Array.Find(bulbs, b => b.attackType == 1);
        Assert.NotNull(melee);
        Assert.NotNull(ranged);

        // A melee bulb runs at its hero and strikes with its kunai.
        World.Until(() => melee.anim.GetBool("hit"), 600);
        basePlayerController hero = melee.target.GetComponent<basePlayerController>();
        Assert.True(melee.distanceToTarget() < 1.5f);
        int life = hero.actualLife;
        melee.setCanDamageR(1);
        World.Frames(1);
        melee.setCanDamageR(0);
        Assert.Equal(life - 1, hero.actualLife);

        // A ranged one shows up at a point, facing the hero it sees, and throws a kunai into him.
        World.Until(() => ranged.anim.GetBool("shoot"), 600);
        Assert.Contains(new Vector3(ranged.transform.position.x, 0f, ranged.transform.position.z), points);
        hero = ranged.target.GetComponent<basePlayerController>();
        life = hero.actualLife;
        ranged.PrepareKunai();
        World.Frames(1);
        ranged.ShootKunai();
        ranged.InShoot(0);
        World.Until(() => hero.actualLife < life, 120);

        // At the unification time they gather into the group again, spin and throw kunai from it.
        World.Until(() => group.state == enemieState.ATTACKING, 600);
        Assert.Equal(4, IAGarlicOld.countUnification);
        Assert.All(bulbs, b => Assert.Same(group.transform, b.transform.parent));
        Assert.Equal(bulbs[1].positionInGroup, bulbs[1].transform.localPosition);
        Assert.All(bulbs, b => Assert.True(b.anim.GetBool("turn")));
        foreach (IAGarlicOld b in bulbs) b.anim.Play("Turn");
        Quaternion facing = group.transform.rotation;
        World.Until(() => group.shootKunai, 120);
        Assert.NotEqual(facing, group.transform.rotation);
        Assert.True(group.kunai.GetComponent<kunaiController>().launched);

        // The first bulb, down to one life, fights close at the next scattering, after its jump out of the spin.
        Enemies.Hit(bulbs[0], Enemies.Onion, bulbs[0].actualLife - 1);
        Assert.True(group.garlics[bulbs[0].gameObject].lowerAttack);
        World.Until(() => group.state == enemieState.WAIT, 300);
        Assert.Equal(0, bulbs[0].attackType);
        Assert.All(bulbs, b => Assert.True(b.anim.GetBool("jump")));
    }
}
