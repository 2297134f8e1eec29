/*
 * Shows a problem report sent from a game, lets a moderator mark it handled or change its text,
 * and jumps to the user, question or animation it concerns. init fills the panel and shows a
 * button for each related item that is present. Finding the question may need a database read, so
 * a coroutine finishes the display. The chargementEnCours flag blocks the jump buttons until every
 * path of init or that coroutine has cleared it. Each jump first stores the report in
 * OM_AfficheurProblemeHorsLigne.problemeEnEdition and sets the static context the target scene
 * reads. Saving writes the report back to the "probleme_animation" table after a confirmation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_EditerSignalerProbleme : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text sceneDuProbleme;
    public Text versionPelradex;
    public InputField descriptionProbleme;
    public Toggle problemeTraite;

    SignalerProblemeEnJeu localSignalerProblemeEnJeu;
    AnimationAutomate localAnimationAutomate;
    QuestionEnLigne localQuestionEnLigne;
    Utilisateur localUtilisateur;

    public GameObject boutonVoirAnimation;
    public Text textBoutonAnimation, textSequenceActuel;
    public GameObject boutonVoirQuestion;
    public Text textBoutonQuestion;
    public GameObject boutonEnvoyerMessageUtilisateur;
    public Text textBoutonMessageUtilisateur;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    PCA_InitPostCreationAnimation initPostCreationAnimation;


    void Awake()
    {
        // The panel stays hidden until init is given a report that is not null.
        ensembleVisible.SetActive(false);
    }
    void Start()
    {
        // The helper is added in Start and is only used by clicSurAnimation.
        initPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Set true at the start of init and set false at the end of each branch: when there is no
    /// report, when the report has no question, at the end of the question coroutine, or when that
    /// coroutine stops early.
    /// </summary>
    bool chargementEnCours;
    public void init(SignalerProblemeEnJeu inSignalerProblemeEnJeu, AnimationAutomate inAnimationAutomate, ModuleJeu inModule,Utilisateur inUtilisateur)
    {
        chargementEnCours = true;
        localSignalerProblemeEnJeu = inSignalerProblemeEnJeu;
        localAnimationAutomate = inAnimationAutomate;
        localUtilisateur = inUtilisateur;

        // When the report is null, only the error dialog opens and the panel stays hidden.
        if (localSignalerProblemeEnJeu != null)
        {
            ensembleVisible.SetActive(true);
            descriptionProbleme.text = localSignalerProblemeEnJeu.descriptionDuProbleme;
            sceneDuProbleme.text = localSignalerProblemeEnJeu.sceneOuverte;
            versionPelradex.text = localSignalerProblemeEnJeu.vPelradex;
            problemeTraite.isOn = localSignalerProblemeEnJeu.problemeTraite;

            if (inAnimationAutomate != null)
            {
                boutonVoirAnimation.SetActive(true);
                textBoutonAnimation.text = inAnimationAutomate.nom;
                // The module name is added in brackets only when a module is given, for example
                // "Name (Module)".
                if(inModule != null)
                    textBoutonAnimation.text += " (" + inModule.nom + ")";
            }
            else
            {
                boutonVoirAnimation.SetActive(false);
            }

            if(inUtilisateur != null)
            {
                boutonEnvoyerMessageUtilisateur.SetActive(true);
                
                textBoutonMessageUtilisateur.text = inUtilisateur.contact.recupNomTexte(); 
            }
            else
            {
                boutonEnvoyerMessageUtilisateur.SetActive(false);
            }

            // An idQuestion of -1 means no question is linked, so the question button and the
            // sequence label are cleared at once.
            if (localSignalerProblemeEnJeu.idQuestion != -1)
            {
                StartCoroutine(recupQuestionEtAffiche(localSignalerProblemeEnJeu.idQuestion, inAnimationAutomate));
            }
            else
            {
                boutonVoirQuestion.SetActive(false);

                textSequenceActuel.text = "";
                chargementEnCours = false;
            }
        }
        else
        {
            dialog.Open("Impossible d'ouvrir le problème...", () => { });
            chargementEnCours = false;
        }
    }

    IEnumerator recupQuestionEtAffiche(int inIdQuestion, AnimationAutomate inAnimation)
    {
        // The full question list is read only when the static cache is empty, and later opens
        // reuse it. If it is still empty after the read, the error dialog opens and the display
        // stops there.
        if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            LectureBDD localLecture = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(localLecture.lectureToutesQuestionsBDDpourModeration(null));
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", () => { });
                chargementEnCours = false;
                yield break;
            }
        }

        // This looks up the question by ID in the cached list. When nothing is found the question
        // button is hidden.
        localQuestionEnLigne = QuestionEnLigne.recupQuestionDansListVsID(inIdQuestion, QuestionEnLigne.listToutesLesQuestionsBDD);

        if (localQuestionEnLigne != null)
        {
            boutonVoirQuestion.SetActive(true);

            // The button label is the first question text. If there is none, all answer texts are
            // joined with " / ", so answers "A" and "B" give "A / B / ". If there are neither, the
            // button is hidden.
            if (localQuestionEnLigne.question != null && localQuestionEnLigne.question.Count > 0)
                textBoutonQuestion.text = localQuestionEnLigne.question[0].texte;

            else if (localQuestionEnLigne.reponses != null && localQuestionEnLigne.reponses.Count > 0)
            {
                textBoutonQuestion.text = "";
                for (int i = 0; i < localQuestionEnLigne.reponses.Count; i++)
                    textBoutonQuestion.text += localQuestionEnLigne.reponses[i].texte + " / ";
            }
            else
                boutonVoirQuestion.SetActive(false);
        }
        else
        {
            boutonVoirQuestion.SetActive(false);
        }

        // The sequence is only shown when the animation has more than one sequence. The label
        // starts as "-", and each sequence listing the question ID overwrites it, so the last
        // match is shown. With no animation, or only one sequence, the label is empty.
        if (inAnimation != null && inAnimation.listSequences.Count > 1)
        {
            textSequenceActuel.text = "-";
            for (int i = 0; i < inAnimation.listSequences.Count; i++)
            {
                if (inAnimation.listSequences[i].listQuestions.Contains(inIdQuestion))
                {
                    textSequenceActuel.text = "Séquence : " + inAnimation.listSequences[i].nom;
                }
            }
        }
        else
        {
            textSequenceActuel.text = "";
        }
        chargementEnCours = false;
    }

    #region CLICK

    public void clicSurUtilisateur()
    {
        // Each jump button does nothing but show a waiting message while chargementEnCours is
        // still true.
        if (!chargementEnCours)
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = localSignalerProblemeEnJeu;
            // The current user is set before the lookup below because the establishment is found
            // from that user's idEtablissement.
            Utilisateur.utilisateurActuel = localUtilisateur;
            Etablissement.etablissementActuel = Etablissement.recupEtablissementPrecharge(Utilisateur.utilisateurActuel.idEtablissement);
            SceneControllerLauncher.loadByName("Mc_espacepersonnel");
        }
        else
        {
            dialog.Open("Chargement en cours...", () => { });
        }
    }

    public void clicSurQuestion()
    {
        if (!chargementEnCours)
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = localSignalerProblemeEnJeu;
            // The question editor is prepared with no type usage selected and a copy of the full
            // type-usage list. A new Sequence is made holding the question's first type usage, so
            // the question needs at least one.
            PCA_CreationQuestion.localTypeUsageSelectionne = -1;
            InfoPCA.listTypeUsageSequenceEnCours.Clear();
            for (int i = 0; i < InfoPCA.listTypeUsage.Count; i++)
                InfoPCA.listTypeUsageSequenceEnCours.Add(InfoPCA.listTypeUsage[i]);
            // localQuestionEnLigne is only set when the ID lookup succeeded, and the question
            // button is only shown then.
            InfoPCA.questionEnCreation = localQuestionEnLigne;
            InfoPCA.sequenceUtilisee = new Sequence();
            InfoPCA.sequenceUtilisee.typesUsages.Add(localQuestionEnLigne.listTypeUsage[0]);
            // The editor opens as the question's author, looked up by ID_editeur in the preloaded
            // user list.
            Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(InfoPCA.questionEnCreation.ID_editeur, Utilisateur.listPreCharge);

            // The usable themes are rebuilt from the full theme list before the editor scene
            // loads.
            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);

            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
        else
        {
            dialog.Open("Chargement en cours...", () => { });
        }
    }

    public void clicSurAnimation()
    {
        if (!chargementEnCours)
        {
            OM_AfficheurProblemeHorsLigne.problemeEnEdition = localSignalerProblemeEnJeu;
            PCA_AfficheurJeuPermanent.enCreationAnimationAleatoire = false;
            // The animation is put in InfoPCA, and the user is set to its editor by idEditeur from
            // the preloaded list.
            InfoPCA.animationEnCoursDeCreation = localAnimationAutomate;
            Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(InfoPCA.animationEnCoursDeCreation.idEditeur, Utilisateur.listPreCharge);

            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);
            // Themes in use are cleared after the usable ones are rebuilt.
            ThemeManager.themesUtilises.Clear();

            // The preloaded form is looked up by the animation's idFormulaire, then the helper
            // coroutine takes over the loading, with this panel's dialog and loading popup.
            InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(InfoPCA.animationEnCoursDeCreation.idFormulaire);

            StartCoroutine(initPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));
        }
        else
        {
            dialog.Open("Chargement en cours...", () => { });
        }
    }

    public void clicEnvoyerModification()
    {
        // The save only runs if "Confirmer" is chosen; "Annuler" does nothing.
        dialog.Open("Vous allez modifier le sigalement du problème !", () => { StartCoroutine(enregistrerEtEnvoyerModif()); },
                                                                       "Confirmer", () => { }, "Annuler");
    }

    IEnumerator enregistrerEtEnvoyerModif()
    {
        // The toggle and description are copied into the report object before it is turned into
        // JSON.
        localSignalerProblemeEnJeu.problemeTraite = problemeTraite.isOn;
        localSignalerProblemeEnJeu.descriptionDuProbleme = descriptionProbleme.text;
        AjouterCaseBDD localModifCaseBDD = this.gameObject.AddComponent<AjouterCaseBDD>();

        // Waits one frame after adding the write component before using it.
        yield return 0;

        // The report is written as JSON under its ID, and the remaining arguments are taken from
        // the report's own fields.
        yield return StartCoroutine(localModifCaseBDD.ecrireDansBDD("probleme_animation", localSignalerProblemeEnJeu.ID, JsonUtility.ToJson(localSignalerProblemeEnJeu),
        localSignalerProblemeEnJeu.idAnimation, localSignalerProblemeEnJeu.problemeTraite, localSignalerProblemeEnJeu.problemeTraite, localSignalerProblemeEnJeu.idUtilisateur, localSignalerProblemeEnJeu.idQuestion));

        // Only after the message is closed is the stored report cleared and the panel hidden.
        dialog.Open("Modification effectuée ! ", () => { OM_AfficheurProblemeHorsLigne.problemeEnEdition = null; ensembleVisible.SetActive(false); });
    }

    #endregion
}
