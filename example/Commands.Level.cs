using System;
using UnityEngine;

public static partial class Commands
{
    /// <summary>The level content's end: its finish zone (Success) or a crash (Crashed).</summary>
    static partial void FinishLevel(string result)
    {
        GameResult gameResult;
        if (GameManager.Instance == null || !Enum.TryParse(result, true, out gameResult) || gameResult == GameResult.None) {
            Console.WriteLine("? finish Success|Crashed, in a level");
            return;
        }
        if (gameResult == GameResult.Crashed) {
            StatisticsManager.Instance.VehicleStatsMeter.RegisterCollision();
        }
        GameManager.Instance.FinishLevel(gameResult);
    }

    /// <summary>The vehicle drifts: its points go to the running level.</summary>
    public static void Drift(string arg)
    {
        float points;
        if (GameManager.Instance == null || !Number(arg, out points)) {
            Console.WriteLine("? drift POINTS, in a level");
            return;
        }
        PointsManager.Instance.AddPoints(points);
        EngineHost.Frame();
    }

    /// <summary>The vehicle hits something and drives on.</summary>
    public static void Hit()
    {
        if (GameManager.Instance == null) {
            Console.WriteLine("? hit, in a level");
            return;
        }
        StatisticsManager.Instance.VehicleStatsMeter.RegisterCollision();
        EngineHost.Frame();
    }

    /// <summary>The player's finger on an on-screen driving control (Throttle, Brakes, Steer).</summary>
    public static void Control(string arg)
    {
        int last = arg.LastIndexOf(' ');
        GameObject go = last < 0 ? null : FindActive(arg.Substring(0, last));
        AnalogInputHelper control = go != null ? go.GetComponent<AnalogInputHelper>() : null;
        float value;
        if (control == null || !Number(arg.Substring(last + 1), out value)) {
            Console.WriteLine("? control Throttle|Brakes|Steer VALUE, in a level");
            return;
        }
        control.SetValue(value);
        EngineHost.Frame();
    }
}
