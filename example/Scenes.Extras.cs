/*
 * Adds the scene pieces that sit outside the menus, and the extra detail the show command prints.
 * MenuSceneExtras lays a full quad behind the menus with a dimmer keyed by menu names.
 * GameSceneExtras sets up a chase camera on the vehicle and a fly-through camera.
 * Commands.ShowExtras appends camera placement, car inputs and switch state to each shown line.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The menu scene's dimmed background and the game scene's cameras; what show adds of cameras, the car controller and switches.
/// </summary>
public static partial class Scenes
{
    static partial void MenuSceneExtras(GameObject root)
    {
        GameObject background = Child(root, "Background", typeof(MeshFilter), typeof(MeshRenderer));
        background.transform.position = new Vector3(0, 0, 5);
        // Quad(20, 14) spans x -10..10 and y -7..7.
        background.GetComponent<MeshFilter>().sharedMesh = Quad(20, 14);
        BelsarioDimmer dimmer = background.AddComponent<BelsarioDimmer>();
        dimmer.animationTime = 0.25f;
        dimmer.menus = new List<BelsarioDimmer.DimHelperClass>();
        // These names must match those that the settings, store and level parts give to MenusMenu.
        foreach (string menu in new[] { "Settings", "Store", "GameMode" }) {
            BelsarioDimmer.DimHelperClass dim = new BelsarioDimmer.DimHelperClass();
            dim.menuName = menu;
            dim.dimColor = new Color(0, 0, 0, 0.6f);
            dim.fadeOutOnClose = true;
            dimmer.menus.Add(dim);
        }
    }

    static partial void GameSceneExtras(GameObject root)
    {
        GameObject cameraObject = Child(root, "MainCamera", typeof(Camera));
        // The tag makes this the camera Camera.main returns, which Commands.Tap falls back on when
        // no DragObserver exists.
        cameraObject.tag = "MainCamera";
        CarCameras chase = cameraObject.AddComponent<CarCameras>();
        // Find returns null if Vehicle is not yet under root, and target is then left null.
        chase.target = root.transform.Find("Vehicle");
        chase.distance = 8;
        chase.pitchAngle = 15;
        Child(root, "FlyCamera", typeof(FlyThrough));
    }

    public static Mesh Quad(float width, float height)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new[] {
            new Vector3(-width / 2, -height / 2, 0), new Vector3(width / 2, -height / 2, 0),
            new Vector3(-width / 2, height / 2, 0), new Vector3(width / 2, height / 2, 0)
        };
        // Four colors, matching the four vertices.
        mesh.colors = new Color[4];
        return mesh;
    }
}

public static partial class Commands
{
    static partial void ShowExtras(GameObject go, ref string line)
    {
        if (go.GetComponent<Camera>() != null || go.GetComponent<FlyThrough>() != null) {
            line += " at " + go.transform.position + " facing " + go.transform.eulerAngles;
        }
        CubeCarController car = go.GetComponent<CubeCarController>();
        if (car != null) {
            // InvariantCulture keeps a dot as the decimal separator whatever the machine's locale.
            line += string.Format(CultureInfo.InvariantCulture, " throttle {0} brakes {1} steer {2}", car.throttle, car.breaks, car.steer);
        }
        SwitchButton toggle = go.GetComponent<SwitchButton>();
        if (toggle != null) {
            line += toggle.State ? " [on]" : " [off]";
        }
    }
}
