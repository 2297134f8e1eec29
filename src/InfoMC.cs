/// <summary>
/// Etat de la session de l'utilisateur.
/// </summary>
public static class InfoMC
{
    /// <summary>
    /// Vrai pour une session hors ligne : rien n'est demande au serveur.
    /// </summary>
    public static bool sessionHorsLigne = false;
}
