using System;
using System.Collections.Generic;

/// <summary>
/// Une sequence proposee par un formulaire (table sequence) : le genre de jeu, les types d'usage de
/// ses questions et le nombre de questions attendu.
/// </summary>
[Serializable]
public class Sequence
{
    public int ID = -1;
    public string nom = "";
    public const int TYPE_AUTRE = 0;
    public const int TYPE_QUIZZ = 1;
    public const int TYPE_MOTS_CROISES = 2;
    public const int TYPE_WIMAP = 3;
    public int typeSequence = TYPE_AUTRE;
    /// <summary>
    /// ID des types d'usage des questions de la sequence; le premier sert aux questions creees.
    /// </summary>
    public List<int> typesUsages = new List<int>();
    /// <summary>
    /// Nombre minimum de questions pour generer le jeu.
    /// </summary>
    public int proportionTempsJeu = 0;
    /// <summary>
    /// Nombre maximum de questions pour generer le jeu.
    /// </summary>
    public int ratioMinuteQuestion = 100;
    public List<string> listSceneAzapper = new List<string>();
    /// <summary>
    /// Nombre de fois que la sequence peut etre reprise dans une meme animation.
    /// </summary>
    public int nbReedition = 0;
    /// <summary>
    /// ID des themes proposes pour cette sequence; vide : tous les themes.
    /// </summary>
    public List<int> listIdTheme = new List<int>();

    public bool estUneSequenceQuizz()
    {
        return typeSequence == TYPE_QUIZZ;
    }

    public bool estUneSequenceMotsCroises()
    {
        return typeSequence == TYPE_MOTS_CROISES;
    }

    public bool estUneSequenceWimap()
    {
        return typeSequence == TYPE_WIMAP;
    }
}
