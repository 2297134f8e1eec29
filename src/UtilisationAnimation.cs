using System;
using System.Collections.Generic;

/// <summary>
/// Une seance de jeu d'une animation (table utilisations) : quand, par quel etablissement, les
/// contenus joues et les reponses donnees.
/// </summary>
[Serializable]
public class UtilisationAnimation
{
    public int ID = -1;
    public int idAnimation = -1;
    public string nomAnimation = "";
    public int idEtablissement = -1;
    public DateFiltre dateAnimation = new DateFiltre();
    public HeureFiltre heureDebutAnimation = new HeureFiltre();
    public HeureFiltre heureFinAnimation = new HeureFiltre();
    /// <summary>
    /// ID des questions jouees, dans l'ordre du jeu.
    /// </summary>
    public List<int> listContenusJoues = new List<int>();
    public List<ReponseDonnee> listReponseDonnee = new List<ReponseDonnee>();

    /// <summary>
    /// Copie des ID des questions jouees, dans l'ordre du jeu.
    /// </summary>
    public List<int> recupListContenusReellementJouee()
    {
        return new List<int>(listContenusJoues);
    }
}
