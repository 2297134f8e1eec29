using System;

/// <summary>
/// La reponse d'une equipe a une question : juste ou non, apres combien d'essais, et combien de
/// clics sur les images.
/// </summary>
[Serializable]
public class ReponseDonnee
{
    public int idQuestion = -1;
    public string nomEquipe = "";
    public bool bonneReponse = false;
    public string reponseTexte = "";
    public int nbTentative = 0;
    public int nbCliqueImage = 0;

    /// <summary>
    /// La reponse a la question jouee, en cours.
    /// </summary>
    public static ReponseDonnee reponseEnCours = new ReponseDonnee();

    public static void memoCliqueImage()
    {
        reponseEnCours.nbCliqueImage++;
    }

    public static void incNBTentativeQuestionActuelle()
    {
        reponseEnCours.nbTentative++;
    }

    /// <summary>
    /// Garde la reponse de Score a la question jouee dans l'usage de l'animation, puis commence la
    /// suivante.
    /// </summary>
    public static void memoReponse()
    {
        reponseEnCours.idQuestion = QuestionEnLigne.questionActuel.ID;
        if (Equipe.listEquipe.Count > 0)
        {
            reponseEnCours.nomEquipe = Equipe.listEquipe[Equipe.pointeurEquipe].nom;
        }
        reponseEnCours.bonneReponse = Score.bonneReponse;
        reponseEnCours.reponseTexte = Score.reponseTexte;
        reponseEnCours.nbTentative++;
        ChargementEnJeu.utilisationAnimation.listReponseDonnee.Add(reponseEnCours);
        reponseEnCours = new ReponseDonnee();
    }
}
