/*
 * Displays one generated question, its answer and its sub-theme, and fact-checks the question
 * through an assistant request before keeping it. A question that already has a fact-check URL is
 * accepted as is. Otherwise up to two assistant attempts are made: a failed check replaces the
 * question text with the assistant's version, and the next attempt checks that new text. If no
 * attempt confirms the question, it is rejected through the parent list script. The in-progress
 * flag is shown from Awake until the check succeeds or is skipped.
 */
using System.Collections;
using UnityEngine;

public class PCA_AfficheurQuestionSimplifiee : MonoBehaviour
{

    public TMPro.TMP_Text afficheurQuestion;
    public TMPro.TMP_Text afficheurReponse;
    public TMPro.TMP_Text afficheurSousTheme;

    public QuestionSimplifieAvecSousTheme localQuestion;
    public PCA_AjoutQuestionSimplifieAvecChatGPT scriptListQuestionSimplifie;
    public GPT_EditionQuestionSimplifie editeurQuestionSimplifie;
    public GameObject flagFactCheckEnCours;

    /// <summary>
    /// Marker stored as the fact-check URL when checking is turned off in init.
    /// </summary>
    public const string URL_PAS_DE_FACTCHECKING = "PAS_DE_FACTCHECKING";
    private bool factCheckOK = false;
    private int nbModifQuestionSuiteFactChecking = 0;
    /// <summary>
    /// Counts assistant attempts, not only rewrites, since the counter is incremented at the start
    /// of each attempt.
    /// </summary>
    private const int NB_MAX_MODIF_QUESTION_SUITE_FACTCHECK = 2;
    private string localUrlFactCheck = "";
    private void Awake()
    {
        flagFactCheckEnCours.SetActive(true);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(QuestionSimplifieAvecSousTheme inQuestionSimplifiee, bool inDoFactChecking)
    {
        localQuestion = inQuestionSimplifiee;
        afficheurQuestion.text = inQuestionSimplifiee.question;
        afficheurReponse.text = inQuestionSimplifiee.bonneReponse;
        afficheurSousTheme.text = inQuestionSimplifiee.sousTheme;
        // Turning checking off marks the question as confirmed, so factcheckOuRemplacer will not
        // enter its loop.
        if (!inDoFactChecking)
        {
            factCheckOK = true;
            localUrlFactCheck = URL_PAS_DE_FACTCHECKING;
            flagFactCheckEnCours.SetActive(false);
        }
    }

    public IEnumerator factcheckOuRemplacer()
    {
        if (localQuestion.urlFactCheck == "")
        {
            // Example: the first attempt finds the question false and rewrites it, then the second
            // attempt confirms the new text and the loop ends. If the second attempt also fails,
            // the counter reaches 2 and the question is rejected.
            while (!factCheckOK && nbModifQuestionSuiteFactChecking < NB_MAX_MODIF_QUESTION_SUITE_FACTCHECK)
            {
                yield return StartCoroutine(factCheckAutomatique());
            }


            if (!factCheckOK)
            {
                clicSupprimerQuestion();
            }
            else
            {
                flagFactCheckEnCours.SetActive(false);
            }
        }
        else
        {
            // An existing URL is reused without contacting the assistant.
            localUrlFactCheck = localQuestion.urlFactCheck;
            flagFactCheckEnCours.SetActive(false);
        }
    }

    IEnumerator factCheckAutomatique()
    {
        nbModifQuestionSuiteFactChecking++;
        // A fresh assistant component is added for each attempt.
        AssistantApiOpenAI dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();

        QuestionSimplifiePourChatGPT questionSimplifieePourChatGPT = new QuestionSimplifiePourChatGPT(localQuestion);
        // The request carries the question together with the animation name.
        string requetePelradexChatGPT = JsonUtility.ToJson(new RequeteAssistantFactCheckingQuestion(questionSimplifieePourChatGPT ,
                                                                                                InfoPCA.animationEnCoursDeCreation.nom));
        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(requetePelradexChatGPT, "ASSISTANT_ID_PLACEHOLDER", false));

        ReponseAssistantFactCheckingQuestion reponseObject = null;
        // A response that cannot be parsed leaves reponseObject null, and that counts as a failed
        // attempt.
        try
        {
            reponseObject = JsonUtility.FromJson<ReponseAssistantFactCheckingQuestion>(dialogAvecAssistantOpenAI.outMessageReponse);
            string urlFactCheck = reponseObject.url;
        }
        catch (System.Exception)
        {
            reponseObject = null;
        }

        if (reponseObject != null)
        {

            // The response's verdict is judged against the current question. A true verdict stores
            // the URL on both this display and the question.
            if (reponseObject.estVrai(new QuestionSimplifiePourChatGPT(localQuestion)))
            {
                localUrlFactCheck = reponseObject.url;
                localQuestion.urlFactCheck = reponseObject.url;
                factCheckOK = true;
            }
            else
            {
                // A false verdict swaps in the assistant's question and answer and refreshes the
                // text, so the next attempt checks the corrected version.
                localQuestion.question = reponseObject.question;
                localQuestion.bonneReponse = reponseObject.bonneReponse;
                afficheurQuestion.text = localQuestion.question;
                afficheurReponse.text = localQuestion.bonneReponse;
                factCheckOK = false;
            }
        }
        else
        {
            factCheckOK = false;
        }
    }

    public void clicSupprimerQuestion()
    {
        // The list script receives a new simplified copy of the question, not localQuestion
        // itself.
        scriptListQuestionSimplifie.clicRejeterQuestion(new QuestionSimplifiePourChatGPT(localQuestion));
    }

    public void clicAjouterQuestion()
    {
        scriptListQuestionSimplifie.clicAjouterQuestion(new QuestionSimplifiePourChatGPT(localQuestion));
    }

    public void clicReformuler()
    {
        // The editor gets this display and the current URL, which may be empty or the no-check
        // marker.
        editeurQuestionSimplifie.init(this , localUrlFactCheck);
    }
}
