/*
 * Shows and edits the questions of the sequence being built in the animation under creation,
 * reading and writing the shared state held in InfoPCA. Awake builds or completes that animation's
 * sequence list, and Start hands it to the sequence selector. Start then calls changementSequence,
 * which is also what runs whenever the selected sequence changes. changementSequence starts the
 * init coroutine, which reloads the sequence's questions from the database with up to three tries
 * and then rebuilds one display entry per question with afficherTouteQuestions. The question
 * cache, the display entries and the question counter are all rebuilt from the selected sequence's
 * ID list, so callers change that list first and then refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using TMPro;

public class PCA_AffichageAnimationEnCreation : MonoBehaviour
{
    public GameObject afficheurQuestion;
    public GameObject supportQuestionsSelectionnees;
    /// <summary>
    /// Cached in Awake so the scroll position of the question container can be reset after each
    /// rebuild.
    /// </summary>
    private RectTransform rectTrQuestionSelectionnees;
    public Text affichageNbQuestionAnimation;
    public Text explicationNbQuestion;
    public GameObject iconeAttentionTropDeQuestion;
    public Color couleurNbQuestionNormal;
    public Color couleurNbQuestionProbleme;
    public InputField affichageTitreAnimation;
    public GameObject blockerChargementEnCours;
    /// <summary>
    /// Static cache of loaded questions; it is cleared and refilled for the current sequence by
    /// each init, and retirerQuestion removes from it.
    /// </summary>
    public static List<QuestionEnLigne> toutesLesQuestions = new List<QuestionEnLigne>();
    /// <summary>
    /// Upper bound for the current sequence, recomputed by changementSequence as the larger of its
    /// estimated size and its actual question count.
    /// </summary>
    public static int nbTotalQuestion = 30;
    private List<GameObject> listAfficheurQuestion = new List<GameObject>();
    private List<int> listIdQuestionSequence = new List<int>();
    private List<int> listIdQuestionAcharger = new List<int>();
    private bool erreurChargementBDD;
    private int nbTentativeLectureBDD;
    private bool tutoRunning;
    /// <summary>
    /// Added as a component in Awake and reused for every database read outside moderation mode.
    /// </summary>
    private LectureListBDD lireQuestionNonChargee;
    public DialogueModaleLauncher dialog;
    public PCA_CreationAnimation scriptCreationAnimation;
    private bool initDone;
    public ChoixDefilementSequence choixSequence;
    public PopupChargement popupChargement;
    public PopUpExplication popExplicationDroite;
    public PopUpExplication popExplicationGauche;
    public GameObject tutoCreaAnimation;
    public MenuGeneral menuGeneral;

    private void Awake()
    {
        blockerChargementEnCours.SetActive(false);

        lireQuestionNonChargee = gameObject.AddComponent<LectureListBDD>();

        rectTrQuestionSelectionnees = supportQuestionsSelectionnees.GetComponent<RectTransform>();

        afficheurQuestion.SetActive(false);

        // A new animation gets one SequenceAutomate per chosen form sequence.
        if (InfoPCA.animationEnCoursDeCreation.listSequences.Count == 0)
        {
            for (int i = 0; i < InfoPCA.listSequenceFormChoisi.Count; i++)
            {
                InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate(InfoPCA.listSequenceFormChoisi[i]));
            }
        }
        else
        {
            // For an existing animation, any sequence without scenes takes the scene list of the
            // first chosen form sequence, so listSequenceFormChoisi must not be empty here.
            for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
            {
                if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listSceneAzapper.Count == 0)
                {
                    InfoPCA.animationEnCoursDeCreation.listSequences[i].listSceneAzapper = InfoPCA.listSequenceFormChoisi[0].listSceneAzapper;
                }
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The selector must be initialised before changementSequence, which reads the current
        // choice back from it.
        choixSequence.init(this, InfoPCA.animationEnCoursDeCreation.listSequences, InfoPCA.pointerSequenceEnEdition);

        // With a single form sequence that has never been re-edited there is nothing to choose, so
        // the selector is hidden.
        if (InfoPCA.listSequenceFormChoisi.Count == 1 && InfoPCA.listSequenceFormChoisi[0].nbReedition == 0)
        {
            choixSequence.gameObject.SetActive(false);
        }

        changementSequence();

        affichageTitreAnimation.text = InfoPCA.animationEnCoursDeCreation.nom;

        afficheNbQuestionAnimation();
    }

    IEnumerator init()
    {
        // The blocker stays active for the whole load and is turned off whether or not the load
        // succeeds.
        blockerChargementEnCours.SetActive(true);

        erreurChargementBDD = false;

        toutesLesQuestions.Clear();

        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            Destroy(listAfficheurQuestion[i]);
        }
        listAfficheurQuestion.Clear();
        listIdQuestionAcharger.Clear();
        // This holds the sequence's own list rather than a copy, so later removals from the
        // sequence show up here too.
        listIdQuestionSequence = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;

        // The cache was cleared just above, so at this point every ID in the sequence is queued
        // for loading.
        for (int i = 0; i < listIdQuestionSequence.Count; i++)
        {
            if (QuestionEnLigne.recupQuestionDansListVsID(listIdQuestionSequence[i], toutesLesQuestions) == null)
            {
                listIdQuestionAcharger.Add(listIdQuestionSequence[i]);
            }
        }

        if (listIdQuestionAcharger.Count > 0)
        {
            nbTentativeLectureBDD = 0;
            // Up to three tries. With a failing database the messages read "Chargement des
            // questions...", then "(2ième tentative)", then "(3ième tentative)", and the loop ends
            // with erreurChargementBDD still true.
            do
            {
                nbTentativeLectureBDD++;
                erreurChargementBDD = false;
                if (nbTentativeLectureBDD < 2)
                {
                    popupChargement.Open("Chargement des questions...");
                }
                else
                {
                    popupChargement.Open("Chargement des questions (" + nbTentativeLectureBDD + "ième tentative)");
                }

                yield return StartCoroutine(tentativeChargementQuestion());
            }
            while (erreurChargementBDD && nbTentativeLectureBDD < 3);
        }

        if (!erreurChargementBDD)
        {
            // A first explanation popup is shown only for an empty sequence, before any question
            // has been inserted, for users outside the team and outside moderation.
            if (listIdQuestionSequence.Count == 0 && !InfoPCA.premierQuestionInseree && !AccesAppli.membreEquipePelradex() && !InfoGeneral.enModeration)
            {
                popExplicationDroite.popUp.SetActive(true);
            }
            else if (InfoPCA.premierAccesCreationAnimation)
            {
                popExplicationDroite.lancerExplication();
            }

            FonctionDebug.Log("pop up explication. premierAccesCreationAnimation = " + InfoPCA.premierAccesCreationAnimation);
            if (InfoPCA.premierAccesCreationAnimation)
            {
                FonctionDebug.Log("lance explication gauche");
                popExplicationGauche.lancerExplication();
            }

            afficherTouteQuestions();

            // Turning the container's parent off and on again makes Unity disable and re-enable it
            // and the newly instantiated entries under it.
            supportQuestionsSelectionnees.transform.parent.gameObject.SetActive(false);
            supportQuestionsSelectionnees.transform.parent.gameObject.SetActive(true);

            initDone = true;
        }
        else
        {
            // After three failed tries the user can restart this whole coroutine or close the
            // application.
            dialog.Open("Impossible de charger les questions", () => { StartCoroutine(init()); }, "Réessayer", () => { dialog.fermetureAppli(); }, "Fermer Pelradex");
        }

        blockerChargementEnCours.SetActive(false);

        FonctionDebug.Log("scroll a 0");
        // Waits one frame so that the scroll reset below happens after the new entries have been
        // through a frame.
        yield return null;
        Vector3 positionSupport = rectTrQuestionSelectionnees.localPosition;
        positionSupport.y = 1000f;
        rectTrQuestionSelectionnees.localPosition = positionSupport;

        popupChargement.ClosePanel();
    }

    IEnumerator tentativeChargementQuestion()
    {
        // In moderation mode all questions are first read through a temporary LectureBDD
        // component, which is destroyed afterwards. The cache is then replaced by the questions
        // matching the requested IDs.
        if (InfoGeneral.enModeration)
        {
            LectureBDD lectureModeration = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lectureModeration.lectureToutesQuestionsBDDpourModeration(dialog));
            Destroy(lectureModeration);
            toutesLesQuestions = QuestionEnLigne.recupListQuestionsApartirDeListId(listIdQuestionAcharger, null);
        }
        else
        {
            List<QuestionEnLigne> nouvelleQuestion = new List<QuestionEnLigne>();

            // Only the queued IDs are requested, converted to strings.
            yield return lireQuestionNonChargee.lancerLecture("questions",
                                                             FonctionGeneral.convertirListIntEnListString(listIdQuestionAcharger),
                                                             false,
                                                             "");

            // If the JSON cannot be stored, the attempt is flagged as failed so that init retries.
            // On success, the new questions are appended to the cache.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question", lireQuestionNonChargee.recupTableauJson(), nouvelleQuestion, dialog, popupChargement))
            {
                erreurChargementBDD = true;
            }
            else
            {
                for (int m = 0; m < nouvelleQuestion.Count; m++)
                {
                    toutesLesQuestions.Add(nouvelleQuestion[m]);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Linear search of the display entries for the first one whose question has this ID, returning
    /// null when there is none.
    /// </summary>
    public PCA_AfficheurQuestionSelectionnee recupAfficheurQuestion(int inIdQuestion)
    {
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            PCA_AfficheurQuestionSelectionnee scriptLocal = listAfficheurQuestion[i].GetComponent<PCA_AfficheurQuestionSelectionnee>();
            if (scriptLocal != null)
            {
                if (scriptLocal.question.ID == inIdQuestion)
                {
                    return scriptLocal;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Collects the questions behind the current display entries, skipping destroyed entries,
    /// entries without the component and entries without a question.
    /// </summary>
    public List<QuestionEnLigne> recupListQuestionAffichees()
    {
        List<QuestionEnLigne> retour = new List<QuestionEnLigne>();

        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            if (listAfficheurQuestion[i] != null)
            {
                PCA_AfficheurQuestionSelectionnee scriptLocal = listAfficheurQuestion[i].GetComponent<PCA_AfficheurQuestionSelectionnee>();
                if (scriptLocal != null)
                {
                    if (scriptLocal.question != null)
                    {
                        retour.Add(scriptLocal.question);
                    }
                }
            }
        }

        return retour;
    }

    public void updateNomAnimation()
    {
        InfoPCA.animationEnCoursDeCreation.nom = affichageTitreAnimation.text;
    }

    /// <summary>
    /// Destroys and rebuilds one entry per ID of the current sequence, in sequence order. IDs whose
    /// question is not in the cache are skipped.
    /// </summary>
    public void afficherTouteQuestions()
    {
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            Destroy(listAfficheurQuestion[i]);
        }
        listAfficheurQuestion.Clear();

        List<int> listIdQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
        for (int i = 0; i < listIdQuestion.Count; i++)
        {
            QuestionEnLigne currentQuestion = QuestionEnLigne.recupQuestionDansListVsID(listIdQuestion[i], toutesLesQuestions);
            if (currentQuestion != null)
            {
                afficherQuestion(currentQuestion);
            }
        }

        afficheNbQuestionAnimation();

        // The right-hand explanation is launched on first access, or on a later visit when no
        // question has been inserted yet. Both cases need at least one question, and both record
        // that a first question exists.
        if (InfoPCA.premierAccesCreationAnimation && listIdQuestion.Count > 0)
        {
            FonctionDebug.Log("lance explication gauche");
            popExplicationDroite.lancerExplication();
            InfoPCA.premierQuestionInseree = true;
        }
        else if (!InfoPCA.premierQuestionInseree && listIdQuestion.Count > 0)
        {
            FonctionDebug.Log("lance explication gauche");
            popExplicationDroite.tempsAvantAnimation = 0.1f;
            popExplicationDroite.lancerExplication();
            InfoPCA.premierQuestionInseree = true;
        }
        // Cleared on every rebuild, so the first-access explanations only fire once per session
        // state.
        InfoPCA.premierAccesCreationAnimation = false;

        FonctionDebug.Log("scroll a 0");
        Vector3 positionSupport = rectTrQuestionSelectionnees.localPosition;
        positionSupport.y = 10000f;
        rectTrQuestionSelectionnees.localPosition = positionSupport;
    }

    /// <summary>
    /// Returns the index of the first sequence that has fewer questions than its estimated count,
    /// or -1 when every sequence is full.
    /// </summary>
    private int retournePointerSequenceNonComplete()
    {
        for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
        {
            if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count < InfoPCA.animationEnCoursDeCreation.listSequences[i].tempsHestime)
            {
                return i;
            }
        }
        return -1;
    }

    public void afficheNbQuestionAnimation()
    {
        int nbQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;
        // The count is in range when proportionTempsJeu <= count <= ratioMinuteQuestion. With 10
        // and 30, a count of 35 shows "trop" with the warning icon, a count of 5 shows "pas assez"
        // without the icon, and a count of 20 shows the normal colour.
        if (nbQuestion >= InfoPCA.sequenceUtilisee.proportionTempsJeu &&
            nbQuestion <= InfoPCA.sequenceUtilisee.ratioMinuteQuestion)
        {
            affichageNbQuestionAnimation.color = couleurNbQuestionNormal;
            affichageNbQuestionAnimation.text = nbQuestion.ToString();

            explicationNbQuestion.text = "Nombre de contenus dans votre jeu";
            iconeAttentionTropDeQuestion.SetActive(false);
        }
        else
        {
            affichageNbQuestionAnimation.color = couleurNbQuestionProbleme;
            affichageNbQuestionAnimation.text = nbQuestion.ToString();
            if (nbQuestion > InfoPCA.sequenceUtilisee.ratioMinuteQuestion)
            {
                explicationNbQuestion.text = "Vous avez trop de contenus pour générer votre jeu. (max " + InfoPCA.sequenceUtilisee.ratioMinuteQuestion + ")";
                iconeAttentionTropDeQuestion.SetActive(true);
            }
            else
            {
                explicationNbQuestion.text = "Vous n'avez pas assez de contenus pour générer votre jeu. (min " + InfoPCA.sequenceUtilisee.proportionTempsJeu + ")";
                iconeAttentionTropDeQuestion.SetActive(false);
            }
        }
    }

    public void afficherQuestion(QuestionEnLigne inQuestion)
    {
        GameObject currentQuestion = Instantiate(afficheurQuestion, supportQuestionsSelectionnees.transform);
        currentQuestion.SetActive(true);

        currentQuestion.GetComponent<PCA_AfficheurQuestionSelectionnee>().majQuestion(inQuestion, scriptCreationAnimation, this);

        listAfficheurQuestion.Add(currentQuestion);
    }

    public void retirerQuestion(QuestionEnLigne inQuestion)
    {
        // List.Remove drops only the first occurrence of the ID. The display entry is not
        // destroyed here.
        InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove(inQuestion.ID);
        toutesLesQuestions.Remove(inQuestion);
        afficheNbQuestionAnimation();
    }

    public void changementSequence()
    {
        // The theme lists are reset before the new sequence is selected, but they are re-filtered
        // only once the first init has finished.
        ThemeManager.ResetListes();

        InfoPCA.pointerSequenceEnEdition = choixSequence.recupChoix();

        // Reads the current choice from the selector and makes it the sequence in edition.
        InfoPCA.sequenceUtilisee = InfoPCA.recupSequenceFormulaire(InfoPCA.pointerSequenceEnEdition);
        if (initDone)
        {
            InfoPCA.definitTypeUsageVsSequence();
            FiltrerTheme.filtrerThemeVsSequence();
            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListThemeSequence);
        }

        // nbTotalQuestion = max(estimated, actual). With tempsHestime 20 and 25 questions it
        // becomes 25; with 20 and 12 it becomes 20.
        if (InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].tempsHestime >= InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count)
        {
            nbTotalQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].tempsHestime;
        }
        else
        {
            nbTotalQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;

        }

        // The reload runs as a coroutine, so adapterVsNouvelleSequence runs before the questions
        // have been reloaded.
        StartCoroutine(init());

        scriptCreationAnimation.adapterVsNouvelleSequence();
    }

    public void clicTutoriel()
    {
        tutoCreaAnimation.SetActive(true);
    }

    /// <summary>
    /// Searches every sequence of the animation for the ID, and returns false when no animation is
    /// being created.
    /// </summary>
    static public bool idQuestionDansAnimation(int inIdQuestion)
    {
        if (InfoPCA.animationEnCoursDeCreation != null)
        {
            for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
            {
                for (int q = 0; q < InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count; q++)
                {
                    if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions[q] == inIdQuestion)
                    {
                        return true;
                    }
                }
            }
        }
        return false;

    }


}
