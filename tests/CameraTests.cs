/*
 * Checks the camera scripts and the player's turning by calling their lifecycle methods through
 * SendMessage. Each test gets a fresh camera with CameraFollow and a player tagged Player with a
 * Collider and PlayerCtrl. Awake on both points the static self fields at these objects. Triggers
 * are fired first with a non-player collider, to show it is ignored, and then with the player's.
 * Positions are compared to three decimal places.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    GameObject camera = new GameObject("Camera");
    GameObject player = new GameObject("Player");
    CameraFollow follow;
    Collider playerCollider;

    public CameraTests()
    {
        follow = camera.AddComponent<CameraFollow>();
        // Awake overwrites CameraFollow.self with this test's camera, which is why tests must not
        // run at the same time.
        camera.SendMessage("Awake");
        player.tag = "Player";
        playerCollider = player.AddComponent<Collider>();
        player.AddComponent<PlayerCtrl>();
        player.SendMessage("Awake");
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The last argument is the number of decimal places to compare.
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    static GameObject At(float x, float y, float z)
    {
        GameObject obj = new GameObject("point");
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    [Fact]
    public void CameraRotateTurnsAboutItsUpAxis()
    {
        camera.AddComponent<CameraRotate>();
        // Two seconds turn forward by 0.2 radians about the up axis, which is 0.1 radians per
        // second.
        Time.deltaTime = 2f;
        camera.SendMessage("Update");
        Near(new Vector3(System.MathF.Sin(0.2f), 0, System.MathF.Cos(0.2f)), camera.transform.forward);
    }

    [Fact]
    public void CameraTriggerActsOnThePlayerOnly()
    {
        GameObject obj = new GameObject("Trigger");
        CameraTrigger trigger = obj.AddComponent<CameraTrigger>();
        trigger.toLevel = 3;
        trigger.rotAngle = 90;
        trigger.frams = 2;
        trigger.cameraTranform = At(1, 2, 3).transform;

        // An object that is not tagged Player changes nothing, and Update with no turn pending
        // leaves the player facing +z.
        obj.SendMessage("OnTriggerEnter", new GameObject("Other").AddComponent<Collider>());
        player.SendMessage("Update");
        Assert.Equal(0, follow.curLevel);
        Near(new Vector3(0, 0, 0), camera.transform.position);
        Near(Vector3.forward, player.transform.forward);

        obj.SendMessage("OnTriggerEnter", playerCollider);
        Assert.Equal(3, follow.curLevel);
        Near(new Vector3(1, 2, 3), camera.transform.position);
        player.SendMessage("Update");
        // 90 degrees over 2 frames is 45 per frame. After three Updates the turn is still 90,
        // because rotFrames stops at 0.
        Near(new Vector3(0.7071f, 0, 0.7071f), player.transform.forward);
        player.SendMessage("Update");
        player.SendMessage("Update");
        Near(new Vector3(1, 0, 0), player.transform.forward);
    }

    [Fact]
    public void FallTriggerHandsOverItsTargetForThePlayerOnly()
    {
        GameObject obj = new GameObject("Fall");
        SetFallCameraPos fall = obj.AddComponent<SetFallCameraPos>();
        fall.fallTarget = At(0, -5, 0).transform;
        obj.SendMessage("OnTriggerEnter", new GameObject("Other").AddComponent<Collider>());
        Assert.Null(follow.fallTarget);
        obj.SendMessage("OnTriggerEnter", playerCollider);
        Assert.Same(fall.fallTarget, follow.fallTarget);
    }

    [Fact]
    public void SplineCameraFollowsTheClosedPath()
    {
        GameObject path = new GameObject("Path");
        SplineController spline = path.AddComponent<SplineController>();
        spline.nodes = new[] { At(0, 0, 0).transform, At(10, 0, 0).transform, At(10, 0, 10).transform, At(0, 0, 10).transform };
        SplineCamera splineCamera = camera.AddComponent<SplineCamera>();
        splineCamera.splineCtrl = spline;
        splineCamera.lookAt = At(5, 0, 5);
        camera.SendMessage("OnEnable");

        Time.deltaTime = 2.5f;
        // isSpline is still false, so the camera stays at the origin.
        camera.SendMessage("Update");
        Near(new Vector3(0, 0, 0), camera.transform.position);

        follow.isSpline = true;
        // Each Update adds 2.5 / 10 = 0.25. With four closed segments over 0 to 2, that gives f =
        // 0.5 between node1 and node2, with neighbours (0, 0, 10) and (10, 0, 10). Catmull-Rom at
        // u = 0.5 then gives x = 5 and z = -1.25.
        camera.SendMessage("Update");
        Near(new Vector3(5, 0, -1.25f), camera.transform.position);
        camera.SendMessage("Update");
        Near(new Vector3(10, 0, 0), camera.transform.position);
        // At t = 0.5 the camera is at node2 and looks toward (5, 0, 5), a direction of (-5, 0, 5)
        // normalized.
        Near(new Vector3(-0.7071f, 0, 0.7071f), camera.transform.forward);

        // Past 2 the time wraps round: 0.5 + 2 is 0.5 again.
        Time.deltaTime = 20f;
        camera.SendMessage("Update");
        Near(new Vector3(10, 0, 0), camera.transform.position);

        // OnEnable restarts time at 0. Ten seconds then give t = 1, which is f = 2, exactly node3
        // at (10, 0, 10).
        camera.SendMessage("OnEnable");
        Time.deltaTime = 10f;
        camera.SendMessage("Update");
        Near(new Vector3(10, 0, 10), camera.transform.position);
    }
}
