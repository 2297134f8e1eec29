using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une question de la sequence editee : son texte, la retirer, l'ouvrir dans l'editeur de question.
/// </summary>
public class PCA_AfficheurQuestionSelectionnee : MonoBehaviour
{
    public Text affichageQuestion;
    public QuestionEnLigne question;
    private PCA_CreationAnimation scriptCreationAnimation;
    private PCA_AffichageAnimationEnCreation scriptAnimationEnCreation;

    public void majQuestion(QuestionEnLigne inQuestion, PCA_CreationAnimation inScriptCreationAnimation, PCA_AffichageAnimationEnCreation inScriptAnimationEnCreation)
    {
        question = inQuestion;
        scriptCreationAnimation = inScriptCreationAnimation;
        scriptAnimationEnCreation = inScriptAnimationEnCreation;
        affichageQuestion.text = texteQuestion(inQuestion);
    }

    /// <summary>
    /// Le texte des blocs de question puis la bonne reponse, ex. "Capitale de la France ? (Paris)".
    /// </summary>
    public static string texteQuestion(QuestionEnLigne inQuestion)
    {
        string texte = string.Join(" ", inQuestion.question.ConvertAll(b => b.texte));
        return inQuestion.retourneBonneReponseTexte() != "" ? texte + " (" + inQuestion.retourneBonneReponseTexte() + ")" : texte;
    }

    public void clicRetirerQuestion()
    {
        scriptAnimationEnCreation.retirerQuestion(question);
        Destroy(gameObject);
    }

    public void clicModifierQuestion()
    {
        InfoPCA.questionEnCreation = question;
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }

    /// <summary>
    /// Complete une question creee avec l'outil ChatGPT (une question et sa bonne reponse) : les
    /// assistants donnent les mauvaises reponses, un indice et une anecdote, puis la question est
    /// enregistree. Un assistant qui ne repond pas laisse sa partie vide.
    /// </summary>
    public void creationQuestionCompleteAvecChatGPT()
    {
        StartCoroutine(completerQuestionAvecChatGPT());
    }

    IEnumerator completerQuestionAvecChatGPT()
    {
        string requete = JsonUtility.ToJson(new QuestionSimplifiePourChatGPT(question));
        AssistantApiOpenAI assistant = gameObject.AddComponent<AssistantApiOpenAI>();

        yield return StartCoroutine(assistant.lancerRequeteAssistant(requete, "<ASSISTANT_ID_MAUVAISES_REPONSES>", false));
        ReponseAssistantMauvaiseReponse mauvaisesReponses = lireReponse<ReponseAssistantMauvaiseReponse>(assistant.outMessageReponse);
        if (mauvaisesReponses != null)
        {
            question.reponses.AddRange(mauvaisesReponses.mauvaisesReponses.ConvertAll(r => new DataBlock { texte = r }));
        }
        yield return StartCoroutine(assistant.lancerRequeteAssistant(requete, "<ASSISTANT_ID_INDICE>", false));
        ReponseAssistantIndice indice = lireReponse<ReponseAssistantIndice>(assistant.outMessageReponse);
        if (indice != null && indice.indice != "")
        {
            question.indices.Add(new DataBlock { texte = indice.indice });
        }
        yield return StartCoroutine(assistant.lancerRequeteAssistant(requete, "<ASSISTANT_ID_ANECDOTE>", false));
        ReponseAssistantAnecdote anecdote = lireReponse<ReponseAssistantAnecdote>(assistant.outMessageReponse);
        if (anecdote != null && anecdote.anecdote != "")
        {
            question.astuce.Add(new DataBlock { texte = anecdote.anecdote });
        }

        if (mauvaisesReponses != null || indice != null || anecdote != null)
        {
            AjoutModifQuestionBDD ecriture = gameObject.AddComponent<AjoutModifQuestionBDD>();
            yield return StartCoroutine(ecriture.ecrireQuestionDansBDD(question));
        }
        majQuestion(question, scriptCreationAnimation, scriptAnimationEnCreation);
    }

    static T lireReponse<T>(string inReponse) where T : class
    {
        try
        {
            return JsonUtility.FromJson<T>(inReponse);
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
