using UnityEngine;
using Xunit;

/// <summary>
/// Issue 5, job 8: a level starts from the main menu with its managers, both heroes and the gameplay camera, and
/// the keys move the active hero while the computer-run partner follows.
/// </summary>
public class LevelTests
{
    [Fact]
    public void PlayTwiceLoadsTheFurthestLevelAndRightMovesTheOnionWhileTheBroccoliFollows()
    {
        World.StartAt("menu", s => s.maxLevelOpen = 2);
        World.Press("Return");
        MenuJuegoController main = null;
        World.Until(() => (main = Object.FindObjectOfType<MenuJuegoController>()) != null && main.isActive && !MenuFlujoManager.instance.isDesplazandose);
        World.Press("Return");
        Assert.True(main.menuActive);
        World.Press("Return");
        World.Until(() => Application.loadedLevelName == "LEVEL02");
        World.Frames(5);

        gameManager gm = gameManager.instance;
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        Assert.True(gm.isOnePlayerMode);
        Assert.Equal("ONION", onion.name);
        Assert.Equal("BROCCOLI", broccoli.name);
        Assert.Same(onion.gameObject, gameManager.getActivePlayer());
        Assert.Equal(controllingMode.controlled, onion.mode);
        Assert.Equal(controllingMode.IA, broccoli.mode);
        Assert.Same(gm.camOne, gm.usingCamera);
        Assert.StartsWith("hero: ONION pos (0.0, 0.0, 0.0) state IDLE life 10", Scenes.DescribeHero());
        Vector3 onionStart = onion.transform.position, broccoliStart = broccoli.transform.position;
        Vector3 cameraRight = gm.usingCamera.transform.right;

        Host.SetKey("RightArrow", true);
        World.Frames(60);
        Host.SetKey("RightArrow", false);

        // The onion ran to the camera's right, on the ground.
        Vector3 moved = onion.transform.position - onionStart;
        Assert.True(Vector3.Dot(moved, cameraRight) > 3f, "onion moved " + moved);
        Assert.Equal(0f, onion.transform.position.y, 2);
        // The broccoli, left behind, sets off after him, speeding up as his partner gets further away.
        Assert.Equal(playerStates.FOLLOWING, broccoli.state);
        World.Frames(60);
        Assert.True(Vector3.Distance(broccoli.transform.position, onion.transform.position) < Vector3.Distance(broccoliStart, onion.transform.position) - 1f,
            "broccoli at " + broccoli.transform.position + ", onion at " + onion.transform.position);
    }
}
