using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Issue 6: the two heroes in the level that play builds.
/// </summary>
public class HeroTests
{
    readonly ITestOutputHelper output;
    public HeroTests(ITestOutputHelper output) { this.output = output; }

    static gameManager Level(bool twoPlayers = false)
    {
        World.StartAt("LEVEL02", s => { if (twoPlayers) PlayerPrefs.SetInt("numberPlayers", 2); });
        return gameManager.instance;
    }

    [Fact]
    public void Scratch()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne;
        output.WriteLine(onion.transform.position + " grounded " + onion.controller.isGrounded + " " + onion.anim.GetBool("isGrounded"));
        Host.SetKey("UpArrow", true);
        World.Frames(30);
        Host.SetKey("UpArrow", false);
        output.WriteLine(onion.transform.position + " fwd cam " + gm.usingCamera.transform.forward);
        Host.SetKey("Return", true);
        Host.Frame();
        Host.SetKey("Return", false);
        for (int i = 0; i < 80; i++) { Host.Frame(); if (i % 5 == 0) output.WriteLine(i + " " + onion.transform.position + " v " + onion.vSpeed + " j " + onion.jumping + " g " + onion.controller.isGrounded + " jumpTrig " + onion.anim.GetBool("jump")); }
    }
}
