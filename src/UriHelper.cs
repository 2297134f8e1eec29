using System;
using System.IO;

/// <summary>
/// Outils sur les adresses.
/// </summary>
public static class UriHelper
{
    /// <summary>
    /// Le nom du fichier d'une url : "http://serveur/assetBundle3/lotowindows" donne "lotowindows".
    /// </summary>
    public static string GetFileName(string inUrl)
    {
        return Path.GetFileName(new Uri(inUrl).LocalPath);
    }
}
