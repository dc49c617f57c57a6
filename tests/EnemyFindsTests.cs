/*
 * Checks enemies at the edges of their rules: a key press in LEVEL02, blows whose striker is null,
 * a dodge with a wall close behind, a patrol with no members and a friendly master paused by a
 * cinematic. Each test builds its scene, advances frames with World.Frames or World.Until and
 * asserts on enemy state and static level flags.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies against keys that are no part of the game, blows with no striker, walls behind them, empty
/// patrols and cinematics.
/// </summary>
public class EnemyFindsTests
{
    [Fact]
    public void InOnePlayerModeTheNKeyKillsNoChiliAndBlowsWithNoStrikerKeepItsTargetOrKillIt()
    {
        // Starts from LEVEL02 rather than Enemies.StartLevel; the N key press must leave the
        // chili's life at 6.
        World.StartAt("LEVEL02");
        IAChili chili = Enemies.Build<IAChili>("chili", new Vector3(0f, 0f, 6f), null, e => { e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); e.timeAttack = 100f; });
        World.Until(() => chili.enemieSeen);
        Host.SetKey(KeyCode.N, true);
        World.Frames(2);
        Host.SetKey(KeyCode.N, false);
        Assert.Equal(6, chili.actualLife);

        GameObject target = chili.target;
        // A null striker with damage 1 takes life from 6 to 5, and five frames later the chili
        // still holds the target it had before.
        chili.SendMessage("damage", new damageStruct(null, 1, Vector3.zero));
        World.Frames(5);
        Assert.Equal(5, chili.actualLife);
        Assert.Same(target, chili.target);
        // A blow of 10 against the remaining 5 must leave actualLife at -1 and set death, checked
        // without advancing a frame.
        chili.SendMessage("damage", new damageStruct(null, 10, Vector3.zero));
        Assert.Equal(-1, chili.actualLife);
        Assert.True(chili.anim.GetBool("death"));
    }

    [Fact]
    public void ANaboWithAWallBehindItDodgesTheSwingToAFreeSide()
    {
        Enemies.StartLevel();
        GameObject wall = new GameObject("wall");
        // The box spans x from -6 to 6 and z from 3.25 to 3.75, so it stands 1.25 behind the nabo
        // at z 2, which faces -z.
        wall.transform.position = new Vector3(0f, 1.5f, 3.5f);
        wall.AddComponent<BoxCollider>().size = new Vector3(12f, 3f, 0.5f);
        IANabo nabo = Enemies.Build<IANabo>("nabo", new Vector3(0f, 0f, 2f), null, e => { e.transform.rotation = Quaternion.Euler(0f, 180f, 0f); e.timeAttack = 100f; e.level = 10; });
        World.Until(() => nabo.enemieSeen);
        World.Frames(10);

        Host.SetKey(KeyCode.Space, true);
        Host.Frame();
        Host.SetKey(KeyCode.Space, false);
        Assert.True(nabo.fleeing);
        Vector3 to = nabo.GetComponent<NavMeshAgent>().destination;
        // The flee destination must stay in front of the wall, under z 3, and move more than 1.5
        // sideways from the nabo.
        Assert.True(to.z < 3f && Mathf.Abs(to.x - nabo.transform.position.x) > 1.5f, "flees to " + to);
        World.Until(() => !nabo.fleeing, 240);
        Assert.True(nabo.transform.position.z < 3f);
    }

    [Fact]
    public void AnEmptyPatrolStartsAndIsActivated()
    {
        Enemies.StartLevel();
        PatrolBean patrol = Enemies.Patrol("empty", new Vector3(0f, 0f, 20f));
        World.Frames(2);
        patrol.setActive(true);
        Assert.Empty(patrol.listadoEnemigos);
        Assert.True(patrol.active);
    }

    [Fact]
    public void TheFriendlyMasterStandsStillThroughACinematicAndWalksOnAfterIt()
    {
        Enemies.StartLevel();
        Transform[] points = { Enemies.Point("m0", new Vector3(3f, 0f, 5f)).transform, Enemies.Point("m1", new Vector3(3f, 0f, 6f)).transform };
        IAMaestro maestro = Enemies.Maestro(points);
        externalActivationInterface door = new GameObject("door").AddComponent<externalActivationInterface>();
        lvlManagerController.instance.activationLinks.Add(new lvlManagerController.activationLink { source = maestro.gameObject, targets = { door } });
        World.Frames(2);
        maestro.setActive(true);
        World.Frames(20);

        // With isInCinematic set, the position sampled after two frames must not change over 60
        // more, with speed 0 and the door still off.
        lvlManagerController.isInCinematic = true;
        World.Frames(2);
        Vector3 stop = maestro.transform.position;
        World.Frames(60);
        Assert.Equal(stop, maestro.transform.position);
        Assert.Equal(0f, maestro.anim.GetFloat("speed"));
        Assert.False(door.active);

        // Clearing the flag must let him finish his walk; the door link has up to 600 frames to
        // fire.
        lvlManagerController.isInCinematic = false;
        World.Until(() => door.active, 600);
    }
}
