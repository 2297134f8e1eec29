using UnityEngine;

/// <summary>
/// Surcharge de Debug.Log afin de ne pas loguer en mode release
/// </summary>
public class FonctionDebug {


    /// <summary>
    /// Nothing in this class sets it to true, so every message is logged.
    /// </summary>
    private static bool modeRelease = false;

    public static void Log(string inString) {
        if (!modeRelease) {
            Debug.Log(inString);
        }
    }
}
