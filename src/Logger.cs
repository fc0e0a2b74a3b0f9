using UnityEngine;

/// <summary>
/// Debug log of the platform plugins; callers log only while DEBUG is on.
/// </summary>
public static class Logger
{
    public static bool DEBUG;

    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
