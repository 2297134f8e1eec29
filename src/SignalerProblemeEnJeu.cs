using System;

/// <summary>
/// Un probleme signale en jeu (table probleme_animation) : sa description, la scene ouverte, la
/// version de l'appli, et l'animation, la question (-1 : aucune) et l'utilisateur concernes.
/// </summary>
[Serializable]
public class SignalerProblemeEnJeu
{
    public int ID = -1;
    public string descriptionDuProbleme = "";
    public string sceneOuverte = "";
    public string vPelradex = "";
    public bool problemeTraite = false;
    public int idQuestion = -1;
    public int idAnimation = -1;
    public int idUtilisateur = -1;
}
