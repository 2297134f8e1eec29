using System;

/// <summary>
/// La plateforme de cette version de l'application : 1 Windows, 2 Mac (ordinateurs), 3 WebGL.
/// </summary>
public class PlateformeUtilise
{
    public static int actuelle = OperatingSystem.IsMacOS() ? 2 : 1;
}
