/// <summary>
/// Fichiers locaux de l'application.
/// </summary>
public static class saveOnDisk
{
    /// <summary>
    /// Le chemin avec des "/" a la place des "\".
    /// </summary>
    public static string recupCheminDoubleSlash(string inChemin)
    {
        return inChemin.Replace("\\", "/");
    }
}
