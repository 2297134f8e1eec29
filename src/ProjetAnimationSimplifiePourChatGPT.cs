using System.Collections.Generic;

/// <summary>
/// L'animation en creation vue par l'outil de questions ChatGPT : son nom, les questions deja
/// choisies et celles rejetees.
/// </summary>
public class ProjetAnimationSimplifiePourChatGPT
{
    public string nomAnimation = "";
    public List<QuestionSimplifiePourChatGPT> listQuestionsSelectionnee = new List<QuestionSimplifiePourChatGPT>();
    public List<QuestionSimplifiePourChatGPT> listQuestionsExclus = new List<QuestionSimplifiePourChatGPT>();
}
