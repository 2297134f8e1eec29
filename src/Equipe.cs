using System;
using System.Collections.Generic;

/// <summary>
/// Une equipe de la partie en cours, avec son score et ses compteurs de reponses et de jokers.
/// </summary>
[Serializable]
public class Equipe
{
    public string nom = "";
    public int score = 0;
    public int nombreBonneReponse = 0;
    public int bonneReponseAlaSuite = 0;
    public int niveauActuelle = Score.niveauMin;
    public int nombreDeJoker5050 = 0;
    public int nombrePetitJoker = 0;
    public int nombreTotalDeQuestion = 0;

    /// <summary>
    /// Equipes de la partie, dans l'ordre de jeu; pointeurEquipe est celle qui joue.
    /// </summary>
    public static List<Equipe> listEquipe = new List<Equipe>();
    public static int pointeurEquipe = 0;

    /// <summary>
    /// Les equipes par score croissant.
    /// </summary>
    public static List<Equipe> recupListEquipeCroissant()
    {
        List<Equipe> localList = new List<Equipe>(listEquipe);
        localList.Sort((a, b) => a.score.CompareTo(b.score));
        return localList;
    }

    /// <summary>
    /// Les equipes au meilleur score (plusieurs en cas d'egalite), vide sans equipe.
    /// </summary>
    public static List<Equipe> recupListeEquipesGagnantes(List<Equipe> inListEquipe)
    {
        List<Equipe> listGagnantes = new List<Equipe>();
        for (int i = 0; i < inListEquipe.Count; i++)
        {
            if (listGagnantes.Count == 0 || inListEquipe[i].score > listGagnantes[0].score)
            {
                listGagnantes.Clear();
                listGagnantes.Add(inListEquipe[i]);
            }
            else if (inListEquipe[i].score == listGagnantes[0].score)
            {
                listGagnantes.Add(inListEquipe[i]);
            }
        }
        return listGagnantes;
    }
}
