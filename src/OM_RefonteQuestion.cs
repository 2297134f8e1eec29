/*
 * Runs the admin screen for reworking questions. Start shows the type-choice panel and loads all
 * questions and usage types when they are not already cached. It then clones one row per
 * configured usage type, pairs each with its exclusion type by list position, and sizes the grid.
 * Clicking a row shows that type's statistics. The two action buttons fill the static
 * listQuestionAgerer by status, set the static mode flags and open the first question through
 * ChargementEnJeu. Quitting clears both flags and loads AccueilAdmin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Networking;
using UnityEngine.Events;
using TMPro;

public class OM_RefonteQuestion : MonoBehaviour
{
    // Start is called before the first frame update
    public Text affichageTypeUsageChoisi;
    /// <summary>
    /// Static so that other scenes can tell which mode launched the question; at most one of the
    /// two flags is set by the click handlers.
    /// </summary>
    public static bool refonteQuestionEnCours = false;
    public Text affichageStatsTypeUsageChoisi;
    public Text nbContenusEnAttenteVerif;
    public static bool moderationTexteEnCours = false;
    public Text nbContenusEnAttenteModerationTexte;

    public GameObject ensembleChoixTypeUsage;
    public GameObject afficheurTypeUsageRefonte;
    public GameObject supportAfficheurTypeUsageRefonte;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    /// <summary>
    /// Paired by position with the exclusion list: 1 with 52, 2 with 53 and 9 with 55. Both lists
    /// must stay the same length and in the same order.
    /// </summary>
    List<int> listIdTypeUsageArefondre = new List<int>() { 1, 2,9};
    List<int> listIdTypeUsageExclusion = new List<int>() { 52, 53,55};

    /// <summary>
    /// Set by a row click and read by the two action handlers, so typeUsageChoisi must be set
    /// before either button is used.
    /// </summary>
    public static TypeUsage typeUsageChoisi = null;
    public static TypeUsage typeUsageHorsCultureG = null;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Static so the question flow can go on through it after the scene changes; it is cleared
    /// before each rebuild.
    /// </summary>
    public static List<QuestionEnLigne> listQuestionAgerer = new List<QuestionEnLigne>();

    void Start()
    {
        // The template row stays inactive; each clone is activated in affichageTypeUsage.
        afficheurTypeUsageRefonte.SetActive(false);
        ensembleChoixTypeUsage.SetActive(true);
        StartCoroutine(chargementInitial());
        Score.resetMemoReponse();
    }
    IEnumerator chargementInitial()
    {
        popupChargement.Open();
        // Waits one frame after opening the popup, before any loading starts.
        yield return null;
        // Questions are loaded only when the cache is empty. If it is still empty after the load,
        // a dialog is shown and loading stops with no rows created.
        if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
        {
            popupChargement.Open("Chargement de toutes les questions Pelradex");
            LectureBDD lec = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lec.lectureToutesQuestionsBDDpourModeration());
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                dialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", () => { });
                popupChargement.ClosePanel();
                yield break;
            }
        }
        // Usage types are cached the same way, but an empty result is not checked.
        if (TypeUsage.listPrecharge.Count == 0)
        {
            LectureBDD lectureTypeUsage = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lectureTypeUsage.lancerLecture("type_usage"));
            TypeUsage.listPrecharge = FonctionGeneral.recupListObjetApartirJson<TypeUsage>(lectureTypeUsage.recupTableauJson());
        }
        for(int i =0; i< TypeUsage.listPrecharge.Count; i++)
        {
            if (TypeUsage.listPrecharge[i] != null&&listIdTypeUsageArefondre.Contains(TypeUsage.listPrecharge[i].ID))
            {
                // The exclusion type is found at the same index as the rework type's ID in the
                // paired lists.
                affichageTypeUsage(TypeUsage.listPrecharge[i], TypeUsage.recupTypeUsageAvecId(listIdTypeUsageExclusion[listIdTypeUsageArefondre.IndexOf(TypeUsage.listPrecharge[i].ID)], TypeUsage.listPrecharge));
            }
        }
        // Cell size is based on the number of configured IDs, not on how many rows were actually
        // created.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, listIdTypeUsageArefondre.Count,false);
        popupChargement.ClosePanel();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void affichageTypeUsage(TypeUsage inTypeUsageArefondre,TypeUsage inTypeUsageExclusion)
    {
        GameObject nouveauFils;
        nouveauFils = Instantiate(afficheurTypeUsageRefonte, supportAfficheurTypeUsageRefonte.transform) as GameObject;
        nouveauFils.SetActive(true);
        nouveauFils.GetComponent<OM_AfficheurTypeUsageRefonteQuestion>().init(inTypeUsageArefondre,inTypeUsageExclusion,this);
    }
    public void afficherTypeUsageChoisi(OM_AfficheurTypeUsageRefonteQuestion inAfficheurTypeUsageSelectionne)
    {
        ensembleChoixTypeUsage.SetActive(false);
        // The summary is built from the selected row's text fields, so that row's init must
        // already have filled them.
        affichageTypeUsageChoisi.text = inAfficheurTypeUsageSelectionne.affichageNomTypeUsage.text;
        affichageStatsTypeUsageChoisi.text = inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteVerifTri.text + " questions en attente de vérification / tri.";
        affichageStatsTypeUsageChoisi.text += "\n"+ inAfficheurTypeUsageSelectionne.affichageNombreQuestionDejaDansCultureG.text + " questions sont déjà dans culture générale.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteModerationTexte.text + " questions sont en attente de moderation.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.nombreQuestionDeCoteCarChiante.ToString() + " sont mises de coté pour le moment car chiantes.";
        affichageStatsTypeUsageChoisi.text += "\n" + inAfficheurTypeUsageSelectionne.affichageNombreQuestionExclus.text + " questions ont été exclus de ce type d'usage.";

        nbContenusEnAttenteVerif.text = inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteVerifTri.text+" en attente";
        nbContenusEnAttenteModerationTexte.text = inAfficheurTypeUsageSelectionne.affichageNombreQuestionEnAttenteModerationTexte.text +" en attente";
    }
    public void clicVerifierTrierQuestion()
    {
        // Sort mode: only questions of the chosen type with status STATUS_CG_PAS_ENCORE_VU are
        // gathered.
        refonteQuestionEnCours = true;
        moderationTexteEnCours = false;
        listQuestionAgerer.Clear();
        for (int i = 0; i< QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estCeQueDansTypeUsageEtCultureG(typeUsageChoisi.ID)&& QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU)
            {
                listQuestionAgerer.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i]);
            }
        }
        if (listQuestionAgerer.Count > 0)
        {
            // Only the first question is launched here; the rest wait in the static list.
            ChargementEnJeu.lancerQuestion(listQuestionAgerer[0]);
        }
        else
        {
            dialog.Open("Il n'y a pas de question à trier", () => {  });
        }
    }
    public void clicModerationTexte()
    {
        refonteQuestionEnCours = false;
        // Moderation mode: only questions with status STATUS_CG_A_MODERER are gathered, and the
        // sort flag is cleared.
        moderationTexteEnCours = true;
        listQuestionAgerer.Clear();
        for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estCeQueDansTypeUsageEtCultureG(typeUsageChoisi.ID) && QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_A_MODERER)
            {
                listQuestionAgerer.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i]);
            }
        }
        if (listQuestionAgerer.Count > 0)
        {
            ChargementEnJeu.lancerQuestion(listQuestionAgerer[0]);
        }
        else
        {
            dialog.Open("Il n'y a pas de question à moderer", () => { });
        }
    }
    public void clicQuitter()
    {
        // Both flags are cleared so that no mode carries over into other scenes.
        refonteQuestionEnCours = moderationTexteEnCours = false;
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
}
