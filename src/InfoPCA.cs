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

    public static FormulaireJeu formulaireChoisi = null;
    /// <summary>
    /// L'animation en creation, null hors creation.
    /// </summary>
    public static AnimationAutomate animationEnCoursDeCreation = null;
    /// <summary>
    /// Vrai pendant l'enregistrement du projet en cours (sortie de la creation par le menu).
    /// </summary>
    public static bool enregistrementProjet = false;
    /// <summary>
    /// Les sequences du formulaire choisi, dans son ordre.
    /// </summary>
    public static List<Sequence> listSequenceFormChoisi = new List<Sequence>();
    /// <summary>
    /// Index dans animationEnCoursDeCreation.listSequences de la sequence editee.
    /// </summary>
    public static int pointerSequenceEnEdition = 0;
    /// <summary>
    /// La sequence du formulaire de la sequence editee.
    /// </summary>
    public static Sequence sequenceUtilisee = null;
    public static bool premierAccesCreationAnimation = true;
    public static bool premierQuestionInseree = false;
    /// <summary>
    /// Questions creees par l'utilisateur pendant cette creation.
    /// </summary>
    public static List<int> listIDQuestionsPrivees = new List<int>();
    public static List<QuestionEnLigne> listQuestionPrivee = new List<QuestionEnLigne>();
    /// <summary>
    /// Tous les types d'usage, et ceux de la sequence editee.
    /// </summary>
    public static List<TypeUsage> listTypeUsage = new List<TypeUsage>();
    public static List<TypeUsage> listTypeUsageSequenceEnCours = new List<TypeUsage>();
    /// <summary>
    /// La question editee dans PCA_CreationQuestion et son type d'usage.
    /// </summary>
    public static QuestionEnLigne questionEnCreation = null;
    public static TypeUsage typeUsageSelectionne = null;

    /// <summary>
    /// La sequence du formulaire dont est faite la sequence inPointer de l'animation (celle de meme
    /// rang, ou la derniere, si elle n'y est plus).
    /// </summary>
    public static Sequence recupSequenceFormulaire(int inPointer)
    {
        int idSequence = animationEnCoursDeCreation.listSequences[inPointer].idSequence;
        return listSequenceFormChoisi.Find(s => s.ID == idSequence) ?? listSequenceFormChoisi[System.Math.Min(inPointer, listSequenceFormChoisi.Count - 1)];
    }

    /// <summary>
    /// Garde dans listTypeUsageSequenceEnCours les types d'usage de la sequence utilisee.
    /// </summary>
    public static void definitTypeUsageVsSequence()
    {
        listTypeUsageSequenceEnCours.Clear();
        for (int i = 0; i < sequenceUtilisee.typesUsages.Count; i++)
        {
            TypeUsage localTypeUsage = TypeUsage.recupTypeUsageAvecId(sequenceUtilisee.typesUsages[i], listTypeUsage);
            if (localTypeUsage != null)
            {
                listTypeUsageSequenceEnCours.Add(localTypeUsage);
            }
        }
    }
}
