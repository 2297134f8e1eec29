using System;
using System.Collections.Generic;

/// <summary>
/// Une seance de jeu d'une animation par un etablissement (table utilisations) : quand, les
/// contenus joues et les reponses donnees.
/// idUtilisateur negatif pour les contenus Pelradex : -2 remue meninge, -3 gazette, -4 culture G,
/// -5 gazette editable.
/// </summary>
[Serializable]
public class UtilisationAnimation
{
    public int ID = -1;
    public int idEtablissement = -1;
    public int idUtilisateur = -1;
    public int idAnimation = -1;
    public string nomAnimation = "";
    public DateFiltre dateAnimation = new DateFiltre();
    public HeureFiltre heureDebutAnimation = new HeureFiltre();
    public HeureFiltre heureFinAnimation = new HeureFiltre();
    public List<int> listScoreDefi = new List<int>();
    public string autresInformations = "";
    /// <summary>
    /// ID des questions jouees, dans l'ordre du jeu.
    /// </summary>
    public List<int> listContenusJoues = new List<int>();
    public List<ReponseDonnee> listReponseDonnee = new List<ReponseDonnee>();

    public int recuperationDuScoreTotalDefi()
    {
        int total = 0;
        for (int i = 0; i < listScoreDefi.Count; i++)
        {
            total += listScoreDefi[i];
        }
        return total;
    }

    /// <summary>
    /// Une vraie seance dure plus de Mc_GenererRapportDactivite.nbMinuteMinPourAnimation minutes.
    /// </summary>
    public bool vraiUtilisation()
    {
        return HeureFiltre.nbMinutesEntreHeures(heureDebutAnimation, heureFinAnimation) > Mc_GenererRapportDactivite.nbMinuteMinPourAnimation;
    }

    /// <summary>
    /// Part (0 a 100) des questions de l'animation deja jouees.
    /// </summary>
    public int recupProgressionPourcentageInteger(AnimationAutomate inAnimation)
    {
        int nbQuestion = 0, nbJouee = 0;
        List<int> listJouee = recupListContenusReellementJouee();
        for (int i = 0; i < inAnimation.listSequences.Count; i++)
        {
            nbQuestion += inAnimation.listSequences[i].listQuestions.Count;
            for (int j = 0; j < inAnimation.listSequences[i].listQuestions.Count; j++)
            {
                if (listJouee.Contains(inAnimation.listSequences[i].listQuestions[j]))
                {
                    nbJouee++;
                }
            }
        }
        return nbQuestion == 0 ? 0 : nbJouee * 100 / nbQuestion;
    }

    /// <summary>
    /// Les contenus joues, chacun une fois.
    /// </summary>
    public List<int> recupListContenusReellementJouee()
    {
        List<int> listContenus = new List<int>();
        for (int i = 0; i < listContenusJoues.Count; i++)
        {
            if (!listContenus.Contains(listContenusJoues[i]))
            {
                listContenus.Add(listContenusJoues[i]);
            }
        }
        return listContenus;
    }
}
