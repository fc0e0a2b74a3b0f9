/*
 * Runs camera, menu and record scripts on engine frames through EngineHost. StartLevel boots the
 * game, loads the game scene, runs 1 s, taps Help/Close and runs another 0.5 s. Some tests start
 * from EngineHost.Reset and build their objects by hand. The ghost record test calls constructors
 * directly, with no frames at all.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Camera, scene and record scripts that need only the engine.</summary>
public class EngineSceneTests
{
    static void StartLevel()
    {
        TestHost.Boot();
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        EngineHost.Run(1f);
        Commands.Tap("Help/Close");
        EngineHost.Run(0.5f);
    }

    [Fact]
    public void ChaseCameraSettlesBehindItsTargetAndSnapsThere()
    {
        StartLevel();
        CarCameras chase = GameObject.Find("MainCamera").GetComponent<CarCameras>();
        Transform vehicle = chase.target;
        vehicle.position = new Vector3(10, 0, 0);
        vehicle.rotation = Quaternion.Euler(0, 90, 0);
        // Five seconds of frames let the camera settle: it sits distance behind the vehicle,
        // tilted by pitchAngle, at the vehicle's yaw of 90.
        EngineHost.Run(5f);
        Vector3 expected = vehicle.position + Quaternion.Euler(chase.pitchAngle, 90, 0) * new Vector3(0, 0, -chase.distance);
        Assert.True((chase.transform.position - expected).magnitude < 0.05f, chase.transform.position + " " + expected + " " + Time.deltaTime + " " + vehicle.position);

        vehicle.rotation = Quaternion.Euler(0, 180, 0);
        // SetInPlaceImmediately takes the new yaw of 180 with no frame run in between.
        chase.SetInPlaceImmediately();
        Assert.Equal(180f, chase.transform.eulerAngles.y, 2);
        Assert.Contains("MainCamera at", TestHost.Capture(Commands.Show));
    }

    [Fact]
    public void FlyThroughTurnsWithTheMouseHoldsPitchAndMovesWithTheKeys()
    {
        StartLevel();
        Transform fly = GameObject.Find("FlyCamera").transform;
        Commands.Execute("axis Mouse X 1");
        Commands.Execute("axis Mouse X 0");
        // A Mouse X value of 1, held while the next command runs, turns the yaw by 15°.
        Assert.Equal(15f, fly.eulerAngles.y, 2);
        Commands.Axis("Mouse Y", 10f);
        Commands.Axis("Mouse Y", 0f);
        // Mouse Y 10 ends at 270 (-90) instead of going further, so the pitch is held at that
        // limit. Mouse Y -6 then brings it back to 0, which is 90° at 15° a unit.
        Assert.Equal(270f, fly.eulerAngles.x, 1);
        Commands.Axis("Mouse Y", -6f);
        Commands.Axis("Mouse Y", 0f);
        Assert.Equal(0f, fly.eulerAngles.x, 1);
        Vector3 before = fly.position;
        Commands.Axis("Vertical", 1f);
        Commands.Axis("Vertical", 0f);
        // 15 units a second: one frame of 1/60 s.
        Assert.True((fly.position - before - fly.forward * 0.25f).magnitude < 0.01f);
    }

    [Fact]
    public void WheelIndicatorEasesTowardTheWheelFromIdentity()
    {
        EngineHost.Reset();
        GameObject wheel = new GameObject("Wheel");
        wheel.transform.rotation = Quaternion.Euler(0, 0, 90);
        BoatWheelCoursIndicator indicator = null;
        EngineHost.Build(() => {
            indicator = new GameObject("Indicator").AddComponent<BoatWheelCoursIndicator>();
            indicator.transform.rotation = Quaternion.Euler(0, 0, 45);
            indicator.wheelTrans = wheel.transform;
        });
        // Whatever rotation is set inside Build, the indicator starts from identity.
        Assert.True(indicator.transform.rotation == Quaternion.identity);
        EngineHost.Frame();
        float first = Quaternion.Angle(indicator.transform.rotation, Quaternion.identity);
        // The first frame moves it between 2° and 4° from identity. After 5 s it is within 1° of
        // the wheel's 90°.
        Assert.InRange(first, 2f, 4f);
        EngineHost.Run(5f);
        Assert.True(Quaternion.Angle(indicator.transform.rotation, wheel.transform.rotation) < 1f);
        indicator.enabled = false;
        indicator.enabled = true;
        // Disabling and enabling the indicator puts it back to identity.
        Assert.True(indicator.transform.rotation == Quaternion.identity);
    }

    [Fact]
    public void BackgroundDimmerFadesWithTheMenusItLists()
    {
        TestHost.Boot();
        Mesh mesh = GameObject.Find("Background").GetComponent<MeshFilter>().sharedMesh;
        // The alpha of the dimmer mesh's vertex colours is 0 with no listed menu open, 0.6 one
        // second after Settings opens, and 0 again one second after it closes.
        Assert.Equal(0f, mesh.colors[0].a);
        MenuManager.Instance.EnableMenu("Settings");
        EngineHost.Run(1f);
        Assert.Equal(0.6f, mesh.colors[0].a, 3);
        MenuManager.Instance.DisableMenu("Settings");
        EngineHost.Run(1f);
        Assert.Equal(0f, mesh.colors[0].a, 3);
    }

    [Fact]
    public void TransformValueKeepsAPoseAndComparesByValue()
    {
        EngineHost.Reset();
        GameObject a = new GameObject("A", typeof(SerializableTransform));
        a.transform.position = new Vector3(1, 2, 3);
        a.transform.localRotation = Quaternion.Euler(0, 90, 0);
        a.transform.localScale = new Vector3(2, 2, 2);
        // TransformValue reads the position, the local rotation as Euler angles and the scale.
        TransformValue value = a.GetComponent<SerializableTransform>().TransformValue;
        Assert.True(value.Rotation == new Vector3(0, 90, 0));

        GameObject b = new GameObject("B", typeof(SerializableTransform));
        // Assigning the value to B sets the same position and scale on B's transform.
        b.GetComponent<SerializableTransform>().TransformValue = value;
        Assert.True(b.transform.position == new Vector3(1, 2, 3));
        Assert.True(b.transform.localScale == new Vector3(2, 2, 2));
        // == compares the fields by value, and Equals(null) gives false instead of throwing.
        Assert.True(value == new TransformValue(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), new Vector3(2, 2, 2)));
        Assert.False(value == new TransformValue());
        Assert.False(value.Equals(null));
    }

    [Fact]
    public void GhostRecordsKeepTheBodyPoseAndTheTableCopiesOnlyItsCount()
    {
        // The body's position and rotation land in separate float fields. Identity, the fourth
        // argument, shows as w = 1 at index 1, and the last quaternion shows as x = 1 at index 3.
        GhostRecord record = new GhostRecord(new Vector3(1, 2, 3), new Quaternion(0, 1, 0, 0), Vector3.one, Quaternion.identity, Vector3.one, new Quaternion(1, 0, 0, 0));
        Assert.Equal(3f, record.bodyPosition_z);
        Assert.Equal(1f, record.bodyRotation_y);
        Assert.Equal(1f, record.wheelsRotations_w[1]);
        Assert.Equal(1f, record.wheelsRotations_x[3]);

        GhostRecord[] records = { record, new GhostRecord(), new GhostRecord() };
        // Given a count of 2 and three records, the table keeps only the first two, and it holds
        // the same record instance instead of a copy.
        GhostRecordsTable table = new GhostRecordsTable(2, records);
        Assert.Equal(2, table.data.Length);
        Assert.Same(record, table.data[0]);
    }
}
