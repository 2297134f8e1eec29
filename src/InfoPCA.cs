/// <summary>
/// Etat de la creation d'animation en cours.
/// </summary>
public static class InfoPCA
{
    /// <summary>
    /// Vrai pendant l'edition d'une question en jeu : chaque bloc affiche a son editeur.
    /// </summary>
    public static bool editionInGameEnCours = false;
}
