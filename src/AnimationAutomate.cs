using System;
using System.Collections.Generic;

/// <summary>
/// Une animation (table anim_automate).
/// </summary>
[Serializable]
public class AnimationAutomate
{
    public int idFormulaire = -1;
    public int ID = -1;
    public string nom = "";
    public int idEditeur = -1;
    public int idGroupement = -1;
    public int dureeMin = 60;
    public int dureeMax = 60;
    public int difficulte = 0;
    public DateFiltre dateCreation = new DateFiltre();
    public List<int> listThemes = new List<int>();
    public int etatModeration = (int)Etat.PRIVE;
    public int idModerateur = -1;
    public int idVersionGraphique = -1;
    /// <summary>
    /// Pour une animation de culture G tiree au hasard : l'ID de l'animation du catalogue, -1 sinon.
    /// </summary>
    public int idAnimationCultureGeneralAleatoire = -1;
    /// <summary>
    /// Moyenne des notes (1 a 5) donnees a l'animation, et leur nombre.
    /// </summary>
    public float noteMoyenne = 0;
    public int nbNote = 0;

    public void setEtatModeration(int inEtat)
    {
        etatModeration = inEtat;
    }

    public static AnimationAutomate recupAnimationDansListeAnimationVsId(int inIdAnimation, List<AnimationAutomate> inList)
    {
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i] != null && inList[i].ID == inIdAnimation)
            {
                return inList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Etat de moderation : les animations privees (d'un etablissement, d'un groupement, en
    /// attente de publication) puis celles du catalogue et de culture G.
    /// </summary>
    public enum Etat { PRIVE = 0, PRIVE_RECUPEREE_GROUPEMENT = 1, PRIVE_PAS_PUBLIABLE = 2, PRIVE_PUBLIABLE = 3, CATALOGUE = 10, CULTURE_G = 12 }

    public int recupEtat()
    {
        return etatModeration;
    }

    public bool isInCatalogue()
    {
        return etatModeration == (int)Etat.CATALOGUE;
    }

    public bool isPublic()
    {
        return etatModeration == (int)Etat.CATALOGUE || etatModeration == (int)Etat.CULTURE_G;
    }

    public static List<AnimationAutomate> listPreCharge = new List<AnimationAutomate>();

    public static AnimationAutomate recupAnimationAutomatePrecharge(int inIdAnimation)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i] != null && listPreCharge[i].ID == inIdAnimation)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }

    public static void ajoutNewAnimationAutomate(AnimationAutomate inAnimation)
    {
        if (inAnimation != null && recupAnimationAutomatePrecharge(inAnimation.ID) == null)
        {
            listPreCharge.Add(inAnimation);
        }
    }

    /// <summary>
    /// Animation en cours de jeu, null hors partie.
    /// </summary>
    public static AnimationAutomate animationActuellementUtilisee = null;

    public bool avecScore = true;
    public List<SequenceAutomate> listSequences = new List<SequenceAutomate>();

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
