/// <summary>
/// Etat de la creation d'animation en cours.
/// </summary>
public static class InfoPCA
{
    /// <summary>
    /// Vrai pendant l'edition d'une question en jeu : chaque bloc affiche a son editeur.
    /// </summary>
    public static bool editionInGameEnCours = false;

    /// <summary>
    /// L'animation en creation, null hors creation.
    /// </summary>
    public static AnimationAutomate animationEnCoursDeCreation = null;

    /// <summary>
    /// Vrai pendant l'enregistrement du projet en cours (sortie de la creation par le menu).
    /// </summary>
    public static bool enregistrementProjet = false;
}
