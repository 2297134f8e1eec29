using System;
using System.Collections.Generic;

/// <summary>
/// Une question (table questions) : ses blocs de question, de reponses, d'astuce et d'indices.
/// </summary>
[Serializable]
public class QuestionEnLigne
{
    public int ID = -1;
    public int ID_editeur = -1;

    /// <summary>
    /// Toutes les questions de la bdd, lues par LectureBDD.lectureToutesQuestionsBDDpourModeration.
    /// </summary>
    public static List<QuestionEnLigne> listToutesLesQuestionsBDD = new List<QuestionEnLigne>();
    public List<DataBlock> question = new List<DataBlock>();
    public List<DataBlock> reponses = new List<DataBlock>();
    public List<DataBlock> astuce = new List<DataBlock>();
    public List<DataBlock> indices = new List<DataBlock>();
    /// <summary>
    /// ID des types d'usage de la question.
    /// </summary>
    public List<int> listTypeUsage = new List<int>();

    // statut de la question pour la culture generale (moderation)
    public const int STATUS_CG_PAS_ENCORE_VU = 0;
    public const int STATUS_CG_OK = 1;
    public const int STATUS_CG_A_MODERER = 2;
    public const int STATUS_CG_CHIANTE = 3;
    public int statusCG = STATUS_CG_PAS_ENCORE_VU;

    /// <summary>
    /// Question jouee, null hors question.
    /// </summary>
    public static QuestionEnLigne questionActuel = null;

    /// <summary>
    /// Questions de l'animation en cours, chargees avant de jouer.
    /// </summary>
    public static List<QuestionEnLigne> listPreCharge = new List<QuestionEnLigne>();


    public static QuestionEnLigne recupQuestionPreCharge(int inIdQuestion)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i] != null && listPreCharge[i].ID == inIdQuestion)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }

    public static QuestionEnLigne recupQuestionDansListVsID(int inIdQuestion, List<QuestionEnLigne> inList)
    {
        return inList.Find(q => q != null && q.ID == inIdQuestion);
    }

    /// <summary>
    /// Le texte du premier bloc de la question (pour un titre du jukebox : son nom).
    /// </summary>
    public string recupQuestionTexte()
    {
        return question.Count > 0 ? question[0].texte : "";
    }

    /// <summary>
    /// Pour un titre du jukebox : ses artistes, texte du deuxieme bloc de la question.
    /// </summary>
    public string recupArtisteTitre()
    {
        return question.Count > 1 ? question[1].texte : "";
    }

    /// <summary>
    /// Vrai quand la question a ce type d'usage.
    /// </summary>
    public bool estCeQueDansTypeUsageEtCultureG(int inIdTypeUsage)
    {
        return listTypeUsage.Contains(inIdTypeUsage);
    }
}
