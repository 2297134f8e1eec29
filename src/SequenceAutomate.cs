using System;
using System.Collections.Generic;

/// <summary>
/// Une sequence d'une animation : son nom, son image et ses questions (ID de la table questions).
/// </summary>
[Serializable]
public class SequenceAutomate
{
    public string nom = "";
    public int idImageBibli = -1;
    public string lienImage = "";
    public List<int> listQuestions = new List<int>();
    /// <summary>
    /// ID de la sequence du formulaire dont elle est faite.
    /// </summary>
    public int idSequence = -1;
    public List<string> listSceneAzapper = new List<string>();
    /// <summary>
    /// Nombre de questions attendu (le minimum de la sequence du formulaire).
    /// </summary>
    public int tempsHestime = 0;

    public SequenceAutomate()
    {
    }

    public SequenceAutomate(Sequence inSequence)
    {
        nom = inSequence.nom;
        idSequence = inSequence.ID;
        listSceneAzapper = new List<string>(inSequence.listSceneAzapper);
        tempsHestime = inSequence.proportionTempsJeu;
    }

    /// <summary>
    /// Les questions de la sequence pas encore jouees dans la partie en cours, dans l'ordre de la
    /// sequence.
    /// </summary>
    public List<int> recupQuestionRestanteDeLaSequence()
    {
        List<int> listJouee = ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();
        List<int> listRestante = new List<int>();
        for (int i = 0; i < listQuestions.Count; i++)
        {
            if (!listJouee.Contains(listQuestions[i]) && QuestionEnLigne.recupQuestionPreCharge(listQuestions[i]) != null)
            {
                listRestante.Add(listQuestions[i]);
            }
        }
        return listRestante;
    }
}
