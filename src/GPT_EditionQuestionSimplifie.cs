/*
 * Edit panel for one simplified question shown by a PCA_AfficheurQuestionSimplifiee. The public
 * init stores the fact-check URL and the viewer, takes the viewer's question, and opens the panel
 * filled with the question and answer text. Validating pushes a question rebuilt from the fields
 * back into the viewer and calls the viewer's add handler. Deleting is handed to the viewer. The
 * sub-theme is carried over unchanged each time the question is rebuilt.
 */
using UnityEngine;
using TMPro;


public class GPT_EditionQuestionSimplifie : MonoBehaviour
{
    private string localUrlFactCheck = "";
    public GameObject ensembleVisible;
    public TMP_InputField IF_modifQuestion;
    public TMP_InputField IF_modifReponse;
    private PCA_AfficheurQuestionSimplifiee afficheurQuestionPCA;
    public QuestionSimplifieAvecSousTheme questionSimplifieeAvecSousTheme;
    private OperationApiOpenAI dialogAvecChatGPT;
    private AssistantApiOpenAI dialogAvecAssistantOpenAI;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;


    void Awake()
    {
        // The panel stays hidden until init opens it.
        ensembleVisible.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void init(PCA_AfficheurQuestionSimplifiee inAfficheurQuestion, string inURLfactCheck)
    {
        localUrlFactCheck = inURLfactCheck;
        afficheurQuestionPCA = inAfficheurQuestion;
        questionSimplifieeAvecSousTheme = inAfficheurQuestion.localQuestion;
        init();
    }

    private void init()
    {
        ensembleVisible.SetActive(true);
        IF_modifQuestion.text = questionSimplifieeAvecSousTheme.question;
        IF_modifReponse.text = questionSimplifieeAvecSousTheme.bonneReponse;
    }

    public void clicValiderModificationEtEnregistrer()
    {
        // The viewer gets a question built from the current fields, with true as its second
        // argument, and then its own add handler runs before the panel closes.
        afficheurQuestionPCA.init(new QuestionSimplifieAvecSousTheme(IF_modifQuestion.text, IF_modifReponse.text, questionSimplifieeAvecSousTheme.sousTheme), true);
        afficheurQuestionPCA.clicAjouterQuestion();
        ensembleVisible.SetActive(false);
    }

    public void clicSupprimerQuestion()
    {
        afficheurQuestionPCA.clicSupprimerQuestion();
        ensembleVisible.SetActive(false);
    }

    public void enregistrerModifQuestion(string inQuestion, string inReponse)
    {
        IF_modifQuestion.text = inQuestion;
        IF_modifReponse.text = inReponse;
        enregistrerModifQuestion();
    }


    public void enregistrerModifQuestion()
    {
        // A new object replaces the old one and keeps its sub-theme; the viewer is updated only if
        // one was given through init.
        questionSimplifieeAvecSousTheme = new QuestionSimplifieAvecSousTheme(IF_modifQuestion.text, IF_modifReponse.text, questionSimplifieeAvecSousTheme.sousTheme);
        if (afficheurQuestionPCA != null)
        {
            afficheurQuestionPCA.localQuestion = questionSimplifieeAvecSousTheme;
        }
    }

    public void clicVerifieVeracite()
    {
        // The viewer's constant marks modules that have no fact-check URL; any other value is
        // opened in the browser.
        if (localUrlFactCheck != PCA_AfficheurQuestionSimplifiee.URL_PAS_DE_FACTCHECKING)
        {
            Application.OpenURL(localUrlFactCheck);
        }
        else
        {
            dialog.Open("Pas de fact checking possible sur ce module", delegate { ; }, "OK");
        }
        
    }

    public void clicReformuler()
    {
        // Saves the field texts into the question and into the viewer.
        enregistrerModifQuestion();
    }
}
