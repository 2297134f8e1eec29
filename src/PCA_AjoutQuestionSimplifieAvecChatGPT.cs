/*
 * Lets an editor have ChatGPT produce simplified questions, review them, and add chosen ones to
 * the animation being edited. Start shows the tool only for certain sequences, and only for team
 * members outside moderation. It reopens the tool with any questions left pending from an earlier
 * opening; these are kept in static fields until resetDonnees clears them. Each pending question
 * gets a displayer cloned from a template, and for some sequences the displayers are then
 * fact-checked one at a time. Accepting a question writes it to the database, links its new ID to
 * the current sequence and starts full question creation; rejecting one records it as excluded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_AjoutQuestionSimplifieAvecChatGPT : MonoBehaviour
{
    public GameObject boutonOuvrirOutil;
    public GameObject ensembleVisible;
    /// <summary>
    /// Template for one question displayer; hidden in Awake and cloned under
    /// supportQuestionCreeParChatGPT for each question.
    /// </summary>
    public GameObject afficheurQuestionCreeParChatGPT;
    public GameObject supportQuestionCreeParChatGPT;
    public RectTransform rectTransformScrollQuestionCree;
    public GridLayoutGroup gridLayoutGroupQuestionCree;
    public PCA_ParametreCreationAnimationGPT scriptChoixParametre;

    /// <summary>
    /// Displayers on screen, kept in the same order as listQuestionSimplifieEnAttenteDeSelection
    /// because both are appended together, so one index removes a question from both.
    /// </summary>
    private List<PCA_AfficheurQuestionSimplifiee> listQuestionsCreesParChatGPT = new List<PCA_AfficheurQuestionSimplifiee>();

    /// <summary>
    /// Static, so questions not yet accepted or rejected survive this instance and are shown again
    /// by the next Start.
    /// </summary>
    private static List<QuestionSimplifieAvecSousTheme> listQuestionSimplifieEnAttenteDeSelection = new List<QuestionSimplifieAvecSousTheme>();
    /// <summary>
    /// Static project holding the selected and excluded questions; created lazily by clicOuvrir and
    /// dropped by resetDonnees.
    /// </summary>
    private static ProjetAnimationSimplifiePourChatGPT projetAnimationEnCoursCreation = null;

    private AssistantApiOpenAI dialogAssistantApiOpenAI;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public PCA_AffichageAnimationEnCreation scriptAnimationEnCreation;
    /// <summary>
    /// Added to this GameObject on first use by ajouterQuestionSimplifieSurLeProjetAnimation.
    /// </summary>
    private AjoutModifQuestionBDD scriptAjoutModifQuestion;
    private LectureListBDD lectureListQuestionBDD;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
        afficheurQuestionCreeParChatGPT.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The tool is offered only for quiz, crossword and Wimap sequences and for the listed
        // sequence IDs; in every other case the button is hidden below.
        if (
            InfoPCA.sequenceUtilisee.estUneSequenceQuizz() ||
            InfoPCA.sequenceUtilisee.ID == 18 ||
            InfoPCA.sequenceUtilisee.estUneSequenceMotsCroises() ||
            InfoPCA.sequenceUtilisee.estUneSequenceWimap() ||
            InfoPCA.sequenceUtilisee.ID == 23 ||    //Les mains contaminées
            InfoPCA.sequenceUtilisee.ID == 34 ||
            InfoPCA.sequenceUtilisee.ID == 7 ||     //Avatar ou réel ? (Dico ton mot & Dico mime ton mot)
            InfoPCA.sequenceUtilisee.ID == 26 || //Quiz des mythes
            InfoPCA.sequenceUtilisee.ID == 54 || //Tic Tac chrono spécial satire Quiz des mythes
            InfoPCA.sequenceUtilisee.ID == 8    //Trilogie punchlines
        )
        {
            if (
                AccesAppli.membreEquipePelradex() &&
                !InfoGeneral.enModeration
            )
            {
                boutonOuvrirOutil.SetActive(true);

                if(listQuestionSimplifieEnAttenteDeSelection.Count> 0)
                {
                    clicOuvrir();

                    // The pending list is copied and then cleared because the coroutine adds each
                    // displayed question back to it; without clearing, every question would appear
                    // twice.
                    var listQuestionAafficher = FonctionGeneral.copieList(listQuestionSimplifieEnAttenteDeSelection);
                    listQuestionSimplifieEnAttenteDeSelection.Clear();
                    StartCoroutine(affichageDeToutesLesQuestionsChatGPT(listQuestionAafficher));

                }

                // Returning here keeps the button visible; only the fall-through path hides it.
                return;
            }
        }

        boutonOuvrirOutil.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void resetDonnees()
    {
        listQuestionSimplifieEnAttenteDeSelection.Clear();
        projetAnimationEnCoursCreation = null;
        PCA_ParametreCreationAnimationGPT.resetDonnees();
    }

    public void clicOuvrir()
    {
        ensembleVisible.SetActive(true);

        if (projetAnimationEnCoursCreation == null)
        {
            projetAnimationEnCoursCreation = new ProjetAnimationSimplifiePourChatGPT();
        }

        // The selected list is rebuilt on every opening from the questions the animation currently
        // shows, so it mirrors the animation even after edits made outside the tool.
        projetAnimationEnCoursCreation.nomAnimation = scriptAnimationEnCreation.affichageTitreAnimation.text;

        projetAnimationEnCoursCreation.listQuestionsSelectionnee.Clear();
        var listExistante = scriptAnimationEnCreation.recupListQuestionAffichees();
        for(int i = 0; i < listExistante.Count; i++)
        {
            projetAnimationEnCoursCreation.listQuestionsSelectionnee.Add(new QuestionSimplifiePourChatGPT(listExistante[i]));
        }
        FonctionDebug.Log(projetAnimationEnCoursCreation.listQuestionsSelectionnee.Count + " questions déjà dans animation.");

        // Cell size is recalculated from the scroll area each time the tool opens, passing 5 and
        // false to the sizing helper.
        gridLayoutGroupQuestionCree.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(
            rectTransformScrollQuestionCree,
            gridLayoutGroupQuestionCree,
            5,
            false
        );

        // With nothing pending, the parameter screen opens straight away so a new search can be
        // started.
        if (listQuestionSimplifieEnAttenteDeSelection == null || listQuestionSimplifieEnAttenteDeSelection.Count == 0)
        {
            clicVoirParametre();
        }
    }

    public void clicQuitterOutil()
    {
        // Closing is refused while the parameter script reports a search in progress.
        if (!PCA_ParametreCreationAnimationGPT.rechercheQuestionSimplifieEnCours)
        {
            ensembleVisible.SetActive(false);
        }
        else
        {
            dialog.Open("Recherche de questions simplifiées en cours. Impossible de quitter pendant cette opération.", () => { }, "OK");

        }
    }

    public void clicVoirParametre()
    {
        scriptChoixParametre.init();
    }

    public IEnumerator affichageDeToutesLesQuestionsChatGPT(List<QuestionSimplifieAvecSousTheme> inListQuestionSimplifie)
    {
        // Automatic fact-checking is only enabled for sequences 1, 53 and 42.
        bool localDoFactCheckingAuto = false;
        if (
            InfoPCA.sequenceUtilisee.ID == 1 || //Animation quiz
            InfoPCA.sequenceUtilisee.ID == 53 || //Doublon de la séquence 1 avec un clavier AZERTY en fond de page
            InfoPCA.sequenceUtilisee.ID == 42 //Page solo
        )
        { 
            localDoFactCheckingAuto = true;
        }



        for (int i = 0; i < inListQuestionSimplifie.Count; i++)
        {
            afficherQuestionSimplifie(inListQuestionSimplifie[i], afficheurQuestionCreeParChatGPT, supportQuestionCreeParChatGPT, listQuestionsCreesParChatGPT, localDoFactCheckingAuto);

            //On remet la question à la fin de la list pour la prochaine fois qu'on ouvre l'outil.
            listQuestionSimplifieEnAttenteDeSelection.Add(inListQuestionSimplifie[i]);
        }
        // One frame passes after the displayers are created, before any fact-checking starts.
        yield return null;

        if (localDoFactCheckingAuto)
        {
            bool rechercheQuestionAfactcheck = true;
            // Each pass finds the first displayer whose fact-check flag is active, waits for its
            // factcheckOuRemplacer coroutine, then rescans from the start; the loop ends on a pass
            // that finds no active flag, so checks run strictly one after another.
            while (rechercheQuestionAfactcheck)
            {
                rechercheQuestionAfactcheck = false;
                for (int i = 0; i < listQuestionsCreesParChatGPT.Count; i++)
                {
                    //Check si il y a une question à fact checker
                    if (listQuestionsCreesParChatGPT[i].flagFactCheckEnCours.activeSelf)
                    {
                        rechercheQuestionAfactcheck = true;
                        yield return StartCoroutine(listQuestionsCreesParChatGPT[i].factcheckOuRemplacer());
                        break;
                    }
                }
            }
        }
    }

    private void afficherQuestionSimplifie(QuestionSimplifieAvecSousTheme inQuestionSimplifiePourChatGPT,
        GameObject inAfficheurQuestion,
        GameObject inSupportAfficheurQuestion, List<PCA_AfficheurQuestionSimplifiee> inListAfficheur, bool inDoFactChecking)
    {
        // The clone is activated because the template was deactivated in Awake.
        GameObject newAfficheurQuestion = GameObject.Instantiate(inAfficheurQuestion, inSupportAfficheurQuestion.transform);
        newAfficheurQuestion.SetActive(true);

        inListAfficheur.Add(newAfficheurQuestion.GetComponent<PCA_AfficheurQuestionSimplifiee>());
        // init runs on the entry just added to the list, which is the new clone's displayer
        // component.
        inListAfficheur[inListAfficheur.Count - 1].init(inQuestionSimplifiePourChatGPT, inDoFactChecking);

    }

    public void clicSupprimerToutesLesQuestionsAfficher()
    {
        // Only the confirm button clears anything; Annuler does nothing.
        dialog.Open("Etes vous certain de vouloir supprimer toutes les questions simplifiées affichées ?", () =>
        {
            resetListQuestionsAffichee(listQuestionsCreesParChatGPT);
        }, "OUI SUPPRIMER",
        () =>
        {

        }, "Annuler");
    }

    /// <summary>
    /// Destroys every displayer and empties both lists; the project's selected and excluded lists
    /// are left unchanged.
    /// </summary>
    private void resetListQuestionsAffichee(List<PCA_AfficheurQuestionSimplifiee> inListAfficheur)
    {
        for (int i = 0; i < inListAfficheur.Count; i++)
        {
            Destroy(inListAfficheur[i].gameObject);
        }
        inListAfficheur.Clear();
        listQuestionSimplifieEnAttenteDeSelection.Clear();
    }

    public void clicRejeterQuestion(QuestionSimplifiePourChatGPT inQuestionAsupprimer)
    {
        // The question is recorded as excluded even if no displayer matches it.
        projetAnimationEnCoursCreation.listQuestionsExclus.Add(inQuestionAsupprimer);

        for (int i = 0; i < listQuestionsCreesParChatGPT.Count; i++)
        {
            // Each displayer's question is converted before comparison; only the first match is
            // removed, at the same index in both lists.
            if (QuestionSimplifiePourChatGPT.questionEgal(new QuestionSimplifiePourChatGPT(listQuestionsCreesParChatGPT[i].localQuestion), inQuestionAsupprimer))
            {
                Destroy(listQuestionsCreesParChatGPT[i].gameObject);
                listQuestionsCreesParChatGPT.RemoveAt(i);
                listQuestionSimplifieEnAttenteDeSelection.RemoveAt(i);
                break;
            }
        }
    }

    public void clicAjouterQuestion(QuestionSimplifiePourChatGPT inQuestionAajouter)
    {
        StartCoroutine(ajouterQuestionSimplifieSurLeProjetAnimation(inQuestionAajouter));
    }

    /// <summary>
    /// Converts the simplified question into a full question of the sequence's first usage type,
    /// saves it, and on success puts it into the animation and starts its full ChatGPT creation.
    /// </summary>
    private IEnumerator ajouterQuestionSimplifieSurLeProjetAnimation(QuestionSimplifiePourChatGPT inQuestionAajouter)
    {
        popupChargement.Open("Enregistrement de la question dans le projet d'animation...");

        var typeQuestionAnimationCreer = InfoPCA.sequenceUtilisee.typesUsages[0];
        var tempVraiQuestionPelradex = QuestionSimplifiePourChatGPT.creationVraiQuestionPelradex(inQuestionAajouter, typeQuestionAnimationCreer);

        if (scriptAjoutModifQuestion == null)
        {
            scriptAjoutModifQuestion = gameObject.AddComponent<AjoutModifQuestionBDD>();
        }

        // Waits one frame after the component may have been added, before writing.
        yield return null;

        yield return StartCoroutine(scriptAjoutModifQuestion.ecrireQuestionDansBDD(tempVraiQuestionPelradex));

        // An idRetourne of -1 means the write failed and sends control to the retry dialog.
        if (scriptAjoutModifQuestion.idRetourne != -1)
        {
            tempVraiQuestionPelradex.ID = scriptAjoutModifQuestion.idRetourne;

            // The new question is recorded as private, added to the sequence being edited and to
            // the shared question list before it is displayed, so the display and count reflect
            // it.
            InfoPCA.listIDQuestionsPrivees.Add(scriptAjoutModifQuestion.idRetourne);
            InfoPCA.listQuestionPrivee.Add(tempVraiQuestionPelradex);

            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Add(tempVraiQuestionPelradex.ID);
            PCA_AffichageAnimationEnCreation.toutesLesQuestions.Add(tempVraiQuestionPelradex);

            scriptAnimationEnCreation.afficherQuestion(tempVraiQuestionPelradex);
            scriptAnimationEnCreation.afficheNbQuestionAnimation();

            projetAnimationEnCoursCreation.listQuestionsSelectionnee.Add(inQuestionAajouter);
            // The accepted question's displayer is removed the same way as in clicRejeterQuestion,
            // keeping both lists aligned.
            for (int i = 0; i < listQuestionsCreesParChatGPT.Count; i++)
            {
                if (QuestionSimplifiePourChatGPT.questionEgal(new QuestionSimplifiePourChatGPT(listQuestionsCreesParChatGPT[i].localQuestion), inQuestionAajouter))
                {
                    Destroy(listQuestionsCreesParChatGPT[i].gameObject);
                    listQuestionsCreesParChatGPT.RemoveAt(i);
                    listQuestionSimplifieEnAttenteDeSelection.RemoveAt(i);
                    break;
                }
            }

            // The displayer for the new ID is looked up after afficherQuestion has created it.
            scriptAnimationEnCreation.recupAfficheurQuestion(tempVraiQuestionPelradex.ID).creationQuestionCompleteAvecChatGPT();
        }
        else
        {
            // Réessayer starts a fresh run of this coroutine, which reopens the loading popup.
            dialog.Open("Echec dans l'enregistrement de la question", () =>
            {
                StartCoroutine(ajouterQuestionSimplifieSurLeProjetAnimation(inQuestionAajouter));
            }, "Réessayer",
            () =>
            {

            }, "Annuler");

        }

        // Runs in both branches, so after a failure the popup closes while the retry dialog stays
        // open.
        popupChargement.ClosePanel();
    }
}
