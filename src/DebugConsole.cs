using UnityEngine;

/// <summary>
/// The debug console: messages go to the engine's log.
/// </summary>
public static class DebugConsole
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
