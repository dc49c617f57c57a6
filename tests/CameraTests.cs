using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CameraTests
{
    readonly ITestOutputHelper o;
    public CameraTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        World.StartAt("LEVEL02");
        gameManager gm = gameManager.instance;
        Camera cam = gm.camOne;
        gameplayCamera gc = cam.GetComponent<gameplayCamera>();
        Transform onion = gm.playerOne.transform;
        o.WriteLine("cam " + cam.transform.position + " dist " + Vector3.Distance(cam.transform.position, onion.position) + " active " + cam.gameObject.activeInHierarchy + " cam2 " + gm.camTwo.gameObject.activeInHierarchy);
        o.WriteLine("aux " + onion.Find("auxCamLookAt").localPosition + " type " + gc.cameraType);
        for (int i = 0; i < 10; i++) { World.Frames(30); o.WriteLine("cam " + cam.transform.position + " dist " + Vector3.Distance(cam.transform.position, onion.position) + " aux " + onion.Find("auxCamLookAt").localPosition.y); }
        Host.SetKey("J", true);
        for (int i = 0; i < 5; i++) { World.Frames(30); o.WriteLine("J cam " + cam.transform.position + " dist " + Vector3.Distance(cam.transform.position, onion.position)); }
        Host.SetKey("J", false);
        Host.SetKey("I", true);
        for (int i = 0; i < 5; i++) { World.Frames(30); o.WriteLine("I cam " + cam.transform.position + " dist " + Vector3.Distance(cam.transform.position, onion.position)+ " aux " + onion.Find("auxCamLookAt").localPosition.y); }
        Host.SetKey("I", false);
        World.Press("O");
        o.WriteLine("O cam " + cam.transform.position + " dist " + Vector3.Distance(cam.transform.position, onion.position));
    }
}
