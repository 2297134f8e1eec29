using System;
using System.Collections.Generic;

/// <summary>
/// Une animation (table anim_automate).
/// </summary>
[Serializable]
public class AnimationAutomate
{
    public int idFormulaire = -1;

    /// <summary>
    /// Animation en cours de jeu, null hors partie.
    /// </summary>
    public static AnimationAutomate animationActuellementUtilisee = null;

    public int ID = -1;
    public string nom = "";
    public bool avecScore = true;
    public List<SequenceAutomate> listSequences = new List<SequenceAutomate>();

    /// <summary>
    /// Vrai pour une animation publiee au catalogue.
    /// </summary>
    public bool enCatalogue = false;

    /// <summary>
    /// Animations chargees depuis le serveur (catalogue et animations de l'etablissement).
    /// </summary>
    public static List<AnimationAutomate> listPreCharge = new List<AnimationAutomate>();

    /// <summary>
    /// Index dans listSequences de la sequence jouee.
    /// </summary>
    public static int pointerSequenceActuelle = 0;

    /// <summary>
    /// Dossier local de l'animation telechargee, "" quand elle se joue en ligne.
    /// </summary>
    public static string nomDossierAnimationEnCours = "";

    /// <summary>
    /// Tirage du loto de la sequence en cours (remis a zero a chaque choix de sequence).
    /// </summary>
    public static InfoLotoLotoClas infoLotoLotoClas = new InfoLotoLotoClas();

    public bool isInCatalogue()
    {
        return enCatalogue;
    }

    public bool estCeQueQuestionPresente(int inIdQuestion)
    {
        for (int i = 0; i < listSequences.Count; i++)
        {
            if (listSequences[i] != null && listSequences[i].listQuestions.Contains(inIdQuestion))
            {
                return true;
            }
        }
        return false;
    }
}
