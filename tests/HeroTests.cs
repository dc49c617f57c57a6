using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: the two heroes in the level that play builds: moving and jumping (job 9), attacks and combos (10),
/// switching heroes and the computer-run partner (11), damage, death and the checkpoint (12), side-scrolling
/// sections (13). Animation events and state-machine behaviours are sent here at the moment the clip would.
/// </summary>
public class HeroTests
{
    static gameManager Level(bool twoPlayers = false)
    {
        World.StartAt("LEVEL02", s => { if (twoPlayers) PlayerPrefs.SetInt("numberPlayers", 2); });
        return gameManager.instance;
    }

    /// <summary>A lone enemy standing at pos: a hit trigger tagged "enemie" on layer 9, as the heroes' blows expect.</summary>
    static IABase Enemy(Vector3 pos, int life = 20)
    {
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
            enemy.totalLife = enemy.actualLife = life;
        });
        return enemy;
    }

    static void Hold(string key, int frames)
    {
        Host.SetKey(key, true);
        World.Frames(frames);
        Host.SetKey(key, false);
    }

    static Vector3 Flat(Vector3 v) { v.y = 0f; return v.normalized; }

    [Fact]
    public void ArrowsWalkTheOnionWhereTheCameraLooksAndReturnJumpsTwiceAndLands()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne;
        Vector3 start = onion.transform.position, cameraForward = Flat(gm.usingCamera.transform.forward);

        Hold("UpArrow", 30);
        Vector3 moved = onion.transform.position - start;
        Assert.True(Vector3.Dot(moved, cameraForward) > 2f && Vector3.Cross(Flat(moved), cameraForward).magnitude < 0.1f, "moved " + moved);
        Assert.True(onion.anim.GetFloat("speed") > 0f);
        World.Frames(2);
        Assert.Equal(0f, onion.anim.GetFloat("speed"));

        World.Press("Return", 10);
        Assert.True(onion.anim.GetBool("jump"));
        float high = onion.transform.position.y;
        Assert.True(high > 0.5f, "y " + high);
        // In the air, A again is the double jump, once.
        World.Press("Return", 0);
        Assert.True(onion.anim.GetBool("doubleJump"));
        Assert.True(onion.vSpeed > 5.5f, "vSpeed " + onion.vSpeed);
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
        IABase enemy = Enemy(onion.transform.position + onion.transform.forward * 1.2f);
        World.Frames(2);

        World.Press("Z", 0);
        Assert.True(onion.anim.GetBool("hitsoft"));
        Assert.Same(enemy.gameObject, onion.enemigoTarget);
        // The soft attack's clip draws the katana, opens the combo and lets the blade hurt.
        onion.anim.Play("softAttack01");
        onion.changeSword(1);
        onion.setInCombo(1);
        onion.setCanDamage(2);
        Vector3 enemyAt = enemy.transform.position;
        World.Frames(10);
        Assert.Equal(18, enemy.actualLife);
        Assert.True(Vector3.Distance(enemy.transform.position, onion.transform.position) > Vector3.Distance(enemyAt, onion.transform.position), "not pushed");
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
        new resetCombo().OnStateExit(onion.anim, onion.anim.GetCurrentAnimatorStateInfo(0), 0);
        Assert.True(onion.IsCanContinueCombo);
        World.Press("Z", 0);
        Assert.True(onion.anim.GetBool("hitsoft"));
    }

    [Fact]
    public void TheBroccolisBlowsHurtWhatTheyTouchAndHerHeavyAttackWaitsForStageTwo()
    {
        gameManager gm = Level(twoPlayers: true);
        broccoliController broccoli = (broccoliController)gm.playerTwo;
        IABase enemy = Enemy(broccoli.transform.position + broccoli.transform.forward * 1.2f, 30);
        World.Frames(2);

        World.Press("H", 0);
        Assert.True(broccoli.anim.GetBool("hitsoft"));
        Assert.False(gm.playerOne.anim.GetBool("hitsoft"));
        int life = enemy.actualLife;
        broccoli.setCanDamageR(1);
        World.Frames(2);
        broccoli.setCanDamageR(0);
        Assert.Equal(life - 1, enemy.actualLife);
        broccoli.push(2);
        World.Frames(2);
        broccoli.push(0);
        Assert.Equal(life - 3, enemy.actualLife);
        enemy.transform.position = broccoli.transform.position + broccoli.transform.forward * 1.2f;
        broccoli.kick(3);
        World.Frames(2);
        Assert.Equal(life - 6, enemy.actualLife);
        Assert.False(broccoli.kickTrigger.activeSelf);
        enemy.transform.position = broccoli.transform.position + broccoli.transform.forward * 1.2f;
        broccoli.soryuken(2);
        World.Frames(2);
        Assert.Equal(life - 8, enemy.actualLife);
        Assert.False(broccoli.soryukenTrigger.activeSelf);
        enemy.transform.position = broccoli.transform.position + broccoli.transform.forward * 1.2f;
        broccoli.wushu(4);
        World.Frames(2);
        broccoli.wushu(0);
        Assert.Equal(life - 12, enemy.actualLife);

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

        World.Press("C");
        Assert.Same(broccoli.gameObject, gameManager.getActivePlayer());
        Assert.Equal(controllingMode.controlled, broccoli.mode);
        Assert.Equal(controllingMode.IA, onion.mode);
        Assert.Same(gm.camTwo, gm.usingCamera);
        Assert.True(gm.camTwo.gameObject.activeSelf && !gm.camOne.gameObject.activeSelf);

        // An enemy joins the combat: the partner standing by goes for it and strikes once close.
        IABase enemy = Enemy(onion.transform.position + new Vector3(4f, 0f, 0f));
        combatManager.addEnemies(enemy);
        World.Until(() => onion.state == playerStates.ATTACKING && onion.targetEnemie == enemy.gameObject, 30);
        World.Until(() => onion.anim.GetBool("hitsoft") || onion.anim.GetBool("hithard"), 600);
        Assert.True(Vector3.Distance(onion.transform.position, enemy.transform.position) < 2.6f);
        enemy.Die(onion.gameObject);
        World.Frames(2);
        Assert.False(combatManager.instance.isCombatActive);
        Assert.Equal(playerStates.FOLLOWING, onion.state);

        Vector3 start = broccoli.transform.position, cameraForward = Flat(gm.usingCamera.transform.forward);
        Hold("UpArrow", 90);
        Assert.True(Vector3.Dot(broccoli.transform.position - start, cameraForward) > 5f, "broccoli at " + broccoli.transform.position);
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
        Hold("W", 30);
        Assert.True(Vector3.Dot(broccoli.transform.position - broccoliStart, Flat(gm.camTwo.transform.forward)) > 2f);
        Assert.Equal(onionStart, onion.transform.position);
        broccoliStart = broccoli.transform.position;
        Hold("UpArrow", 30);
        Assert.True(Vector3.Dot(onion.transform.position - onionStart, Flat(gm.camOne.transform.forward)) > 2f);
        Assert.Equal(broccoliStart, broccoli.transform.position);

        // The change key does nothing here.
        World.Press("C");
        World.Press("R");
        Assert.Same(onion.gameObject, gameManager.getActivePlayer());
        Assert.Equal(controllingMode.controlled, broccoli.mode);
    }
}
