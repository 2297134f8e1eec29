using System;

/// <summary>
/// La plateforme de cette version de l'application : 1 Windows, 2 Mac (ordinateurs), 3 WebGL.
/// </summary>
public static class PlateformeUtilise
{
    public static int actuelle = OperatingSystem.IsMacOS() ? 2 : 1;

    /// <summary>
    /// Vrai dans un navigateur (WebGL).
    /// </summary>
    public static bool isWebGL()
    {
        return actuelle == 3;
    }
}
