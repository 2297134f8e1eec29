using System.Collections.Generic;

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

    public static FormulaireJeu formulaireChoisi = null;
    // sequences du formulaire choisi, lues par PCA_InitPostCreationAnimation
    public static List<Sequence> listSequenceFormChoisi = new List<Sequence>();
    public static Sequence sequenceUtilisee = new Sequence();
    public static QuestionEnLigne questionEnCreation = null;
    // types d'usage de la creation, et ceux proposes pour la sequence en cours
    public static List<TypeUsage> listTypeUsage = new List<TypeUsage>();
    public static List<TypeUsage> listTypeUsageSequenceEnCours = new List<TypeUsage>();
}
