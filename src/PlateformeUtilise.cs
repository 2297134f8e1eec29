/// <summary>
/// La plateforme sur laquelle tourne l'application.
/// </summary>
public static class PlateformeUtilise
{
    /// <summary>
    /// Faux : cette construction tourne sur poste, pas dans un navigateur.
    /// </summary>
    public static bool isWebGL()
    {
        return false;
    }
}
