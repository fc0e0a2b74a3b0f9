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
}
