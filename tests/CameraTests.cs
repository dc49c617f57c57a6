using UnityEngine;
using Xunit;

/// <summary>
/// Issue 10: the cameras in the level that play builds: the follow camera of each hero (job 29), the side-scrolling
/// camera (30) and the switch between 3D and side-scrolling (31).
/// </summary>
public class CameraTests
{
    static gameManager Level(bool twoPlayers = false)
    {
        World.StartAt("LEVEL02", s => { if (twoPlayers) PlayerPrefs.SetInt("numberPlayers", 2); });
        return gameManager.instance;
    }

    static void Hold(string key, int frames)
    {
        Host.SetKey(key, true);
        World.Frames(frames);
        Host.SetKey(key, false);
    }

    static float Distance(gameplayCamera cam) { return Vector3.Distance(cam.transform.position, cam.target.transform.position); }

    /// <summary>Angle round the hero between two places of the camera, seen from above.</summary>
    static float Orbit(Vector3 hero, Vector3 from, Vector3 to)
    {
        from -= hero; to -= hero;
        from.y = to.y = 0f;
        return Vector3.Angle(from, to);
    }

    [Fact]
    public void FollowCameraTrailsAtItsDistanceOrbitsWithTheKeysOrMouseResetsBehindAndRaisesItsLookAtWithDistance()
    {
        gameManager gm = Level();
        gameplayCamera cam = gm.camOne.GetComponent<gameplayCamera>();
        Transform onion = gm.playerOne.transform, lookAt = onion.Find("auxCamLookAt");
        Assert.Same(onion.gameObject, cam.target);

        // The onion runs ahead; the camera trails him at its distance of 9, looking at a point 2 up (halfway from
        // midDistance 6 to maxDistance 12 lifts it from 1 to 3).
        Hold("UpArrow", 90);
        World.Frames(90);
        Assert.True(onion.position.z > 8f, "onion at " + onion.position);
        Assert.InRange(Distance(cam), 8.85f, 9.15f);
        Assert.InRange(lookAt.localPosition.y, 1.95f, 2.05f);

        // Camera left swings the camera round the onion at the same distance.
        Vector3 before = cam.transform.position;
        Hold("J", 30);
        Assert.True(Orbit(onion.position, before, cam.transform.position) > 30f, "camera at " + cam.transform.position);
        Assert.InRange(Distance(cam), 8.5f, 9.5f);

        // Reset puts it back behind the onion, at the MEDIUM point.
        World.Press("O", 0);
        Assert.True(Vector3.Distance(onion.TransformPoint(new Vector3(0f, 4f, -8f)), cam.transform.position) < 0.5f, "camera at " + cam.transform.position);

        // Camera up draws it in to minDistance, where the look-at point is 1.5 up; let go, it drifts back out.
        Hold("I", 60);
        Assert.True(Distance(cam) <= 4.1f, "distance " + Distance(cam));
        Assert.Equal(1.5f, lookAt.localPosition.y, 3);
        World.Frames(150);
        Assert.InRange(Distance(cam), 8.85f, 9.15f);

        // F9 hands the orbit to the mouse: the camera keys no longer swing it, the mouse does.
        World.Press("F9");
        before = cam.transform.position;
        Hold("J", 30);
        Assert.True(Orbit(onion.position, before, cam.transform.position) < 1f);
        Host.SetAxis("Mouse X", 1f);
        World.Frames(30);
        Host.SetAxis("Mouse X", 0f);
        Assert.True(Orbit(onion.position, before, cam.transform.position) > 30f, "camera at " + cam.transform.position);
    }

    [Fact]
    public void TwoPlayersEachHaveTheirOwnCameraSideBySideTurnedByTheirOwnKeys()
    {
        gameManager gm = Level(true);
        Camera one = gm.camOne, two = gm.camTwo;
        Assert.True(one.gameObject.activeInHierarchy && two.gameObject.activeInHierarchy);
        Assert.Same(gm.playerTwo.gameObject, two.GetComponent<gameplayCamera>().target);
        // The onion's half is the right one, the broccoli's the left one: each half as wide as the other.
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 1f), one.rect);
        Assert.Equal(new Rect(0f, 0f, 0.5f, 1f), two.rect);
        Vector3 onionView = one.WorldToViewportPoint(gm.playerOne.transform.position);
        Assert.InRange(onionView.x, 0.45f, 0.55f);

        // Player two's camera-left key swings only the broccoli's camera.
        Vector3 oneBefore = one.transform.position, twoBefore = two.transform.position;
        Hold("Keypad4", 30);
        Assert.True(Orbit(gm.playerTwo.transform.position, twoBefore, two.transform.position) > 30f, "camera two at " + two.transform.position);
        Assert.True(Vector3.Distance(oneBefore, one.transform.position) < 0.1f, "camera one at " + one.transform.position);
    }

    [Fact]
    public void TwoPlayerScrollCameraFollowsTheMidpointAndKillsBothWhenAPlatformCarriesThemOutOfView()
    {
        gameManager gm = Level(true);
        Object.FindObjectOfType<setInScroll>().setActive(true);
        World.Frames(2);
        camera2D rig = gm.scrollCam2P.GetComponent<camera2D>();
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        Assert.Same(rig.cam, gm.usingCamera);
        Assert.True(onion.camara2DFrustrum.activeInHierarchy);
        // The death height a route point gives the heroes, below the ground.
        onion.limiteYMuerte = broccoli.limiteYMuerte = -10f;

        // A lift under the broccoli, as a moving platform parents the hero who stands on it.
        GameObject lift = new GameObject("lift");
        lift.transform.position = broccoli.transform.position;
        BoxCollider floor = lift.AddComponent<BoxCollider>();
        floor.center = new Vector3(0f, -0.1f, 0f);
        floor.size = new Vector3(1f, 0.2f, 1f);
        broccoli.transform.parent = lift.transform;
        for (int i = 0; i < 16; i++)
        {
            lift.transform.position += Vector3.up * 0.5f;
            Host.Frame();
        }
        World.Frames(90);
        // The camera sits on the heroes' midpoint, both still in view.
        float midY = (onion.transform.position.y + broccoli.transform.position.y) / 2f;
        Assert.True(broccoli.transform.position.y > 7.5f && onion.transform.position.y < 0.1f);
        Assert.InRange(rig.transform.position.y, midY - 0.1f, midY + 0.1f);
        Assert.False(onion.is2DDying || broccoli.is2DDying);

        // The lift carries on up until the heroes are too far apart for the view: both die.
        for (int i = 0; i < 120 && !broccoli.is2DDying; i++)
        {
            lift.transform.position += Vector3.up * 0.5f;
            Host.Frame();
        }
        Assert.True(onion.is2DDying && broccoli.is2DDying);
        Assert.Equal(0f, onion.speed);
        Assert.Null(broccoli.transform.parent);
    }

    [Fact]
    public void TwoPlayerScrollCameraKillsBothWhenTheyGoOutOfViewOnTheirOwnFeet()
    {
        gameManager gm = Level(true);
        Object.FindObjectOfType<setInScroll>().setActive(true);
        World.Frames(2);
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        onion.limiteYMuerte = broccoli.limiteYMuerte = -10f;
        // Neither stands on a platform; far apart along the side-scroller, both are out of the view.
        Assert.True(onion.transform.parent == null && broccoli.transform.parent == null);
        onion.transform.position = new Vector3(0f, 0f, 60f);
        broccoli.transform.position = new Vector3(0f, 0f, -60f);
        World.Frames(2);
        Assert.True(onion.is2DDying && broccoli.is2DDying);
    }

    [Fact]
    public void ScrollEntryPutsTheLevelIn2DWithTheScrollCameraAndTheExitPutsItBackIn3D()
    {
        gameManager gm = Level();
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        setInScroll entry = Object.FindObjectOfType<setInScroll>();
        entry.setActive(true);
        World.Frames(2);

        Camera scroll = gm.scrollCam1P.GetComponentInChildren<Camera>();
        Assert.True(gameManager.is2D);
        Assert.True(gm.scrollCam1P.activeInHierarchy);
        Assert.False(gm.scrollCam2P.activeInHierarchy || gm.camOne.gameObject.activeInHierarchy || gm.camTwo.gameObject.activeInHierarchy);
        Assert.Same(scroll, gm.usingCamera);
        Assert.Same(scroll, onion.usingCamera);
        Assert.Same(scroll, Camera.main);
        // In one-player 2D the broccoli is carried beside the onion; the arrows no longer walk the onion through 3D.
        Assert.Equal(entry.point.position, onion.transform.position);
        Assert.Equal(controllingMode.controlled, broccoli.mode);
        Hold("UpArrow", 30);
        Assert.Equal(entry.point.position, onion.transform.position);
        Assert.True(Vector3.Distance(onion.transform.position - onion.transform.right * 1.2f, broccoli.transform.position) < 0.01f);
        // He jumps as in 2D, and the scroll camera rises after him, keeping him in view.
        float rigY = gm.scrollCam1P.transform.position.y;
        World.Press("Return", 15);
        Assert.True(onion.transform.position.y > 2f, "onion at " + onion.transform.position);
        Assert.True(gm.scrollCam1P.transform.position.y > rigY + 0.5f, "rig at " + gm.scrollCam1P.transform.position);
        Vector3 seen = scroll.WorldToViewportPoint(onion.transform.position);
        Assert.True(seen.x > 0f && seen.x < 1f && seen.y > 0f && seen.y < 1f && seen.z > 0f, "onion seen at " + seen);
        World.Frames(60);

        // The exit puts the level back in 3D: the gameplay camera, the partner run by the computer, the arrows walking.
        Object.FindObjectOfType<setIn3D>().setActive(true);
        World.Frames(2);
        Assert.False(gameManager.is2D);
        Assert.False(gm.scrollCam1P.activeInHierarchy);
        Assert.True(gm.camOne.gameObject.activeInHierarchy);
        Assert.Same(gm.camOne, gm.usingCamera);
        Assert.Same(gm.camOne, onion.usingCamera);
        Assert.Equal(controllingMode.IA, broccoli.mode);
        Vector3 start = onion.transform.position;
        Hold("UpArrow", 30);
        Assert.True(Vector3.Distance(start, onion.transform.position) > 2f, "onion at " + onion.transform.position);
    }
}
