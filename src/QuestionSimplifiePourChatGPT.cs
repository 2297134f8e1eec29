using System.Collections.Generic;

/// <summary>
/// Une question réduite à son texte et sa bonne réponse, telle qu'échangée avec les assistants.
/// </summary>
[System.Serializable]
public class QuestionSimplifiePourChatGPT
{
    public string question = "";
    public string bonneReponse = "";

    public QuestionSimplifiePourChatGPT()
    {
    }

    /// <summary>
    /// Le texte du premier bloc de question et la bonne reponse.
    /// </summary>
    public QuestionSimplifiePourChatGPT(QuestionEnLigne inQuestion)
    {
        question = inQuestion.question.Count > 0 ? inQuestion.question[0].texte : "";
        bonneReponse = inQuestion.retourneBonneReponseTexte();
    }

    public QuestionSimplifiePourChatGPT(QuestionSimplifieAvecSousTheme inQuestion)
    {
        question = inQuestion.question;
        bonneReponse = inQuestion.bonneReponse;
    }

    public static bool questionEgal(QuestionSimplifiePourChatGPT inQuestion1, QuestionSimplifiePourChatGPT inQuestion2)
    {
        return inQuestion1.question == inQuestion2.question && inQuestion1.bonneReponse == inQuestion2.bonneReponse;
    }

    /// <summary>
    /// La question Pelradex (pas encore enregistree) : un bloc de question, la bonne reponse en
    /// premiere reponse, le type d'usage donne et l'utilisateur connecte comme editeur.
    /// </summary>
    public static QuestionEnLigne creationVraiQuestionPelradex(QuestionSimplifiePourChatGPT inQuestion, int inTypeUsage)
    {
        QuestionEnLigne localQuestion = new QuestionEnLigne();
        localQuestion.question.Add(new DataBlock { texte = inQuestion.question });
        localQuestion.reponses.Add(new DataBlock { texte = inQuestion.bonneReponse });
        localQuestion.listTypeUsage = new List<int> { inTypeUsage };
        localQuestion.ID_editeur = Utilisateur.utilisateurActuel.ID;
        return localQuestion;
    }
}
