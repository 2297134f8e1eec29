/*
 * Builds a list of sub-themes under a main theme and asks an assistant service to generate
 * questions for each one. init shows the panel and fills it once with sixteen default sub-themes;
 * rows can also be added by hand or suggested by an assistant request built from the main theme.
 * clicLancerRechercheQuestion walks the rows one at a time, and each pending row sends a question
 * request whose assistant and message depend on the current sequence in InfoPCA. Results are
 * tagged with their sub-theme and passed to localScriptAjoutQuestionAvecChatGPT for display, while
 * a static flag blocks a second run until the first ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class PCA_ParametreCreationAnimationGPT : MonoBehaviour
{
    public GameObject ensembleVisible;
    public InputField if_thematiquePrincipale;
    public GameObject afficheurSousTheme;
    public GameObject supportAfficheurSousTheme;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    /// <summary>
    /// Rows shown in the scroll view, in creation order; clicClearAllSousTheme can destroy entries,
    /// and they are null-checked before use.
    /// </summary>
    private List<PCA_AfficheurSousThemeParametreGPT> listAfficheurSousThematique = new List<PCA_AfficheurSousThemeParametreGPT>();
    /// <summary>
    /// Sixteen starting sub-themes, each added by init with the row's default question count.
    /// </summary>
    private List<string> listSousThematiqueDefaut = new List<string>()
    {
        "Les fêtes",
        "La religion",
        "La musique",
        "La géographie",
        "Les célébrités",
        "L'histoire",
        "L'art",
        "La littérature",
        "La science",
        "La nature",
        "Le sport",
        "Les loisirs",
        "L'humour",
        "L'insolite",
        "La gastronomie",
        "La politique"
    };
    public TMP_InputField choixNbSujetAchercher;
    public InputField if_demandeSupplementaire;
    public PCA_AjoutQuestionSimplifieAvecChatGPT localScriptAjoutQuestionAvecChatGPT;

    private void Start()
    {
        // The template row is hidden so only its clones appear; ajoutAfficheurSousThematique
        // activates each copy.
        ensembleVisible.SetActive(false);
        afficheurSousTheme.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Static, so the guard is shared by every instance and outlives any one panel; resetDonnees
    /// clears it.
    /// </summary>
    public static bool rechercheQuestionSimplifieEnCours = false;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public void init()
    {
        ensembleVisible.SetActive(true);
        // Defaults are added only while the list is empty, so reopening the panel keeps the
        // current rows, but after clicClearAllSousTheme the next init brings the sixteen defaults
        // back.
        if (listAfficheurSousThematique.Count == 0)
        {
            for (int i = 0; i < listSousThematiqueDefaut.Count; i++)
                ajoutAfficheurSousThematique(listSousThematiqueDefaut[i]);
        }
        // The cell size is recomputed on each init from the scroll area and the grid, with 12
        // passed as the element count.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 12);
    }

    void ajoutAfficheurSousThematique(string inNomSousThematique,int inNBQuestionAchercher = PCA_AfficheurSousThemeParametreGPT.NB_QUESTION_A_GENERER_PAR_DEFAUT)
    {
        // Clones the hidden template under the support, then initializes the last list entry,
        // which is the row just added.
        GameObject localObjet = Instantiate(afficheurSousTheme, supportAfficheurSousTheme.transform);
        localObjet.SetActive(true);
        listAfficheurSousThematique.Add(localObjet.GetComponent<PCA_AfficheurSousThemeParametreGPT>());
        listAfficheurSousThematique[listAfficheurSousThematique.Count - 1].init(inNomSousThematique, inNBQuestionAchercher);
    }

    public void clicAjouterNouveauThemeManuelle()
    {
        // An empty name gives a blank row for the user to fill in.
        ajoutAfficheurSousThematique("");
    }

    public void clicRechercheSousThematique()
    {
        StartCoroutine(lancerRechercheSousThematique());
    }

    IEnumerator lancerRechercheSousThematique()
    {
        if (if_thematiquePrincipale.text == "")
        {
            dialog.Open("Aucune thèmatiques renseignées", () => { });
            yield break;
        }

        int nbSousThematiqueChoisi = 30;
        // TryParse overwrites the starting 30, so that value is never used. "12" requests 12
        // sub-themes, while "" or "abc" opens the dialog and stops before the loading popup
        // appears.
        if(choixNbSujetAchercher.text == "" || !int.TryParse(choixNbSujetAchercher.text, out nbSousThematiqueChoisi))
        {
            dialog.Open("Aucune nombre de sous thèmatique renseigné", () => { });
            yield break;
        }

        popupChargement.Open();
        // Each request adds a fresh AssistantApiOpenAI component; its outMessageReponse is read
        // only after the coroutine has finished.
        AssistantApiOpenAI dialogAssistantApiOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        RequeteAssistantRechercheSousThematique localAssistantOpenAIRequest = new RequeteAssistantRechercheSousThematique(if_thematiquePrincipale.text,nbSousThematiqueChoisi);
        yield return StartCoroutine(dialogAssistantApiOpenAI.lancerRequeteAssistant(JsonUtility.ToJson(localAssistantOpenAIRequest), "<ASSISTANT_ID_SOUS_THEMATIQUE>", false));
        ReponseAssistantRechercheSousThematique reponseFormat = null;
        try{
            reponseFormat = JsonUtility.FromJson<ReponseAssistantRechercheSousThematique>(dialogAssistantApiOpenAI.outMessageReponse);
            // Reading the first element makes an empty or missing list throw, so both cases fall
            // into the catch and end with reponseFormat null.
            var premierSujet = reponseFormat.listeSujets[0];
        }
        catch(Exception)
        {
            reponseFormat = null;
        }

        if (reponseFormat != null && reponseFormat.listeSujets.Count > 0)
        {
            for (int i = 0; i < reponseFormat.listeSujets.Count; i++)
            {
                // Suggested sub-themes are appended after the existing rows, each asking for 5
                // questions rather than the default count.
                ajoutAfficheurSousThematique(reponseFormat.listeSujets[i], 5);
            }
        }
        else
        {
            dialog.Open("Impossible de recuperer les sous theme à partir de la réponse de open AI", () => { });
        }
        // Reached on success and on failure, so the popup opened above is closed in both cases.
        popupChargement.ClosePanel();
    }

    public void clicClearAllSousTheme()
    {
        for (int i = 0; i < listAfficheurSousThematique.Count; i++)
        {
            // Unity's null check also skips rows that were already destroyed elsewhere.
            if (listAfficheurSousThematique[i] != null)
            {
                Destroy(listAfficheurSousThematique[i].gameObject);
            }
        }
        // Emptying the list after destroying the rows makes the next init add the defaults again.
        listAfficheurSousThematique.Clear();
    }

    public static void resetDonnees()
    {
        rechercheQuestionSimplifieEnCours = false;
    }

    

    public void clicLancerRechercheQuestion()
    {
        StartCoroutine(lancerRechercheQuestion());
    }

    IEnumerator lancerRechercheQuestion()
    {
        if (!rechercheQuestionSimplifieEnCours)
        {
            rechercheQuestionSimplifieEnCours = true;
            // Rows are processed one after another: each yield waits for that row's request and
            // display to finish before the next row begins.
            for (int st = 0; st < listAfficheurSousThematique.Count; st++)
            {
                if (listAfficheurSousThematique[st] != null)
                {
                    yield return StartCoroutine(lancerRechercheToutesLesQuestions(listAfficheurSousThematique[st]));
                }
            }
            // Cleared only when the loop ends; resetDonnees is the other way to clear it.
            rechercheQuestionSimplifieEnCours = false;
        }
        else
        {
            dialog.Open("Recherche de questions simplifiées déjà en cours...", () => { });
        }
    }

    public IEnumerator lancerRechercheToutesLesQuestions(PCA_AfficheurSousThemeParametreGPT inAfficheurSousTheme)
    {
        // Rows in error, already successful or still in progress are skipped, so a second run
        // handles only rows that have not been processed yet.
        if (!inAfficheurSousTheme.isError() && !inAfficheurSousTheme.objetFlagSucces.activeSelf && !inAfficheurSousTheme.objetFlagEnCoursDeTraitement.activeSelf)
        {
            inAfficheurSousTheme.objetFlagEnCoursDeTraitement.SetActive(true);
            // While a row is processed, its text is locked and its delete button hidden, so the
            // sub-theme cannot change or disappear during the request.
            inAfficheurSousTheme.choixTexteSousTheme.interactable = false;
            inAfficheurSousTheme.boutonSupprimer.SetActive(false);
            // Only rows whose type is TYPE_SOUS_THEME start a request here.
            if (inAfficheurSousTheme.choixType.value == PCA_AfficheurSousThemeParametreGPT.TYPE_SOUS_THEME)
            {
                yield return StartCoroutine(lancementRechercheQuestionSousTheme(inAfficheurSousTheme,if_thematiquePrincipale.text, inAfficheurSousTheme.choixTexteSousTheme.text, int.Parse(inAfficheurSousTheme.choixNbQuestion.text)));
            }
        }
    }

    IEnumerator lancementRechercheQuestionSousTheme(PCA_AfficheurSousThemeParametreGPT inAfficheurSousTheme,string inThematiquePrincipale, string inThematiqueSecondaire, int inNBQuestionAgenerer)
    {
        yield return StartCoroutine(rechercheQuestion(inAfficheurSousTheme, inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer));
    }

    IEnumerator rechercheQuestion(PCA_AfficheurSousThemeParametreGPT inAfficheurSousTheme, string inThematiquePrincipale, string inThematiqueSecondaire, int inNBQuestionAgenerer)
    {
        // Waits one frame before building the request.
        yield return null;
        AssistantApiOpenAI dialogAssistantApiOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        string messageEntree = JsonUtility.ToJson(new RequeteAssistantChercheurNouvellesQuestions(inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer));
        // The default assistant, used when none of the checks below matches the current sequence.
        string idAssistant = "<ASSISTANT_ID_QUESTIONS_DEFAUT>";

        // The checks run in order and the first match wins. For example, a sequence with ID 34
        // that also satisfies estUneSequenceMotsCroises gets the mots-croisés assistant, not the
        // ID 34 one.
        if (InfoPCA.sequenceUtilisee.ID == 18)
        {
            idAssistant = "<ASSISTANT_ID_QUESTIONS_SEQUENCE_18>";
        }
        else if (InfoPCA.sequenceUtilisee.estUneSequenceMotsCroises())
        {
            idAssistant = "<ASSISTANT_ID_QUESTIONS_MOTS_CROISES>";
        }
        else if (InfoPCA.sequenceUtilisee.ID == 34)
        {
            idAssistant = "<ASSISTANT_ID_QUESTIONS_SEQUENCE_34>";
        }
        else if (InfoPCA.sequenceUtilisee.ID == 7)
        {
            idAssistant = "<ASSISTANT_ID_QUESTIONS_SEQUENCE_7>";
        }
        else if (InfoPCA.sequenceUtilisee.ID == 26)
        {
            idAssistant = "<ASSISTANT_ID_QUESTIONS_SEQUENCE_26>";
        }
        else if (InfoPCA.sequenceUtilisee.ID == 54 || InfoPCA.sequenceUtilisee.ID == 8)
        {
            idAssistant = "<ASSISTANT_ID_QUESTIONS_SEQUENCE_54_8>";
        }
        else if (InfoPCA.sequenceUtilisee.estUneSequenceWimap())
        {
            // The Wimap request also carries the imposed texts from the answer block of the
            // sequence's first usage type, looked up in the preloaded list.
            TypeUsage localTypeUsage = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[0], TypeUsage.listPrecharge);
            if (localTypeUsage != null)
            {
                messageEntree = JsonUtility.ToJson(new RequeteAssistantChercheurNouvellesQuestionsWimap(inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer,localTypeUsage.blocReponse.listTextImpose));
                idAssistant = "<ASSISTANT_ID_QUESTIONS_WIMAP>";
            }
            else
            {
                // Without that usage type, the row shows an error and the coroutine ends without
                // sending a request.
                inAfficheurSousTheme.afficherErreur("PROBLEME TYPE USAGE WIMAP");
                yield break;
            }
        }
        else if(InfoPCA.sequenceUtilisee.ID == 23)
        {
            TypeUsage localTypeUsage = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[0], TypeUsage.listPrecharge);
            if (localTypeUsage != null)
            {
                // Same pattern as the Wimap case, but the imposed texts come from the usage type's
                // hint block.
                messageEntree = JsonUtility.ToJson(new RequeteAssistantChercheurNouvellesQuestionsIndice(inThematiquePrincipale, inThematiqueSecondaire, inNBQuestionAgenerer, localTypeUsage.blocIndice.listTextImpose));
                idAssistant = "<ASSISTANT_ID_QUESTIONS_INDICE>";
            }
            else
            {
                inAfficheurSousTheme.afficherErreur("PROBLEME TYPE USAGE INDICE");
                yield break;
            }
        }

        if(if_demandeSupplementaire.text != "")
        {
            // The extra request is appended as plain text after the JSON, so the assistant
            // receives the JSON followed by the user's note.
            messageEntree += "\nDemande supplémentaire :\n" + if_demandeSupplementaire.text;
        }

        yield return StartCoroutine(dialogAssistantApiOpenAI.lancerRequeteAssistant(messageEntree,idAssistant, false));

        ReponseAssistantChercheurNouvellesQuestions reponseFormat = null;
        try
        {
            reponseFormat = JsonUtility.FromJson<ReponseAssistantChercheurNouvellesQuestions>(dialogAssistantApiOpenAI.outMessageReponse);

        }
        catch (Exception)
        {
            reponseFormat = null;
        }

        // Unlike the sub-theme search, an empty question list still counts as success here and
        // shows "0 QUESTIONS TROUVEES".
        if(reponseFormat != null)
        {
            FonctionDebug.Log("Recuperation " + reponseFormat.listeQuestions.Count.ToString() + " nouvelles questions");
            inAfficheurSousTheme.objetFlagSucces.SetActive(true);
            inAfficheurSousTheme.texteFlagSucces.text = reponseFormat.listeQuestions.Count.ToString() + " QUESTIONS TROUVEES";
            inAfficheurSousTheme.objetFlagEnCoursDeTraitement.SetActive(false);

            List<QuestionSimplifieAvecSousTheme> tabAAfficher = new List<QuestionSimplifieAvecSousTheme>();
            for (int i = 0; i < reponseFormat.listeQuestions.Count; i++)
            {
                // Each question is tagged with the row's sub-theme text so it stays linked to that
                // row once displayed.
                tabAAfficher.Add(new QuestionSimplifieAvecSousTheme(reponseFormat.listeQuestions[i], inAfficheurSousTheme.choixTexteSousTheme.text));
            }
            // Waiting here keeps lancerRechercheQuestion sequential until this row's questions
            // have been displayed.
            yield return StartCoroutine(localScriptAjoutQuestionAvecChatGPT.affichageDeToutesLesQuestionsChatGPT(tabAAfficher));
        }
        else
        {
            inAfficheurSousTheme.afficherErreur("ERREUR REPONSE OPEN AI");
        }
    }
}
