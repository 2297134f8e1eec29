/// <summary>
/// Une question proposee par l'assistant, avec le sous theme qui l'a produite et son lien de
/// verification ("" tant qu'elle n'est pas verifiee).
/// </summary>
public class QuestionSimplifieAvecSousTheme
{
    public string question = "";
    public string bonneReponse = "";
    public string sousTheme = "";
    public string urlFactCheck = "";

    public QuestionSimplifieAvecSousTheme(string inQuestion, string inBonneReponse, string inSousTheme)
    {
        question = inQuestion;
        bonneReponse = inBonneReponse;
        sousTheme = inSousTheme;
    }

    public QuestionSimplifieAvecSousTheme(QuestionSimplifiePourChatGPT inQuestion, string inSousTheme)
        : this(inQuestion.question, inQuestion.bonneReponse, inSousTheme)
    {
    }
}
