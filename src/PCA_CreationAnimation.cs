using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ecran de creation d'une animation : a droite les questions de la sequence editee
/// (PCA_AffichageAnimationEnCreation), a gauche les questions trouvees pour la sequence, avec les
/// outils de recherche et de creation par l'IA.
/// </summary>
public class PCA_CreationAnimation : MonoBehaviour
{
    public PCA_AffichageAnimationEnCreation scriptAffichageAnimationEnCreation;
    public PCA_AjoutQuestionSimplifieAvecChatGPT scriptAjoutQuestionAvecChatGPT;
    public PCA_RechercheQuestionAvecPinecone scriptRechercheQuestionAvecPinecone;
    public GameObject afficheurQuestionTrouvee;
    public GameObject supportQuestionsTrouvees;
    public Text texteNbQuestionsTrouvees;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private List<GameObject> listAfficheurQuestionTrouvee = new List<GameObject>();
    private LectureListBDD lectureQuestions;

    void Awake()
    {
        afficheurQuestionTrouvee.SetActive(false);
        lectureQuestions = gameObject.AddComponent<LectureListBDD>();
    }

    /// <summary>
    /// Les questions trouvees l'ont ete pour les types d'usage de la sequence precedente : elles
    /// sont retirees.
    /// </summary>
    public void adapterVsNouvelleSequence()
    {
        afficherQuestionsTrouvees(new List<QuestionEnLigne>());
    }

    /// <summary>
    /// Lit les questions de ces ID et les montre dans l'ordre des ID (le rang de la recherche).
    /// </summary>
    public IEnumerator chargementEtAffichageQuestions(List<int> inListIdQuestion)
    {
        yield return StartCoroutine(lectureQuestions.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(inListIdQuestion)));
        List<QuestionEnLigne> listQuestionLue = new List<QuestionEnLigne>();
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions", lectureQuestions.recupTableauJson(), listQuestionLue, dialog, popupChargement))
        {
            afficherQuestionsTrouvees(QuestionEnLigne.recupListQuestionsApartirDeListId(inListIdQuestion, listQuestionLue));
        }
    }

    void afficherQuestionsTrouvees(List<QuestionEnLigne> inListQuestion)
    {
        for (int i = 0; i < listAfficheurQuestionTrouvee.Count; i++)
        {
            Destroy(listAfficheurQuestionTrouvee[i]);
        }
        listAfficheurQuestionTrouvee.Clear();
        for (int i = 0; i < inListQuestion.Count; i++)
        {
            GameObject localAfficheur = Instantiate(afficheurQuestionTrouvee, supportQuestionsTrouvees.transform);
            localAfficheur.SetActive(true);
            localAfficheur.GetComponent<Text>().text = PCA_AfficheurQuestionSelectionnee.texteQuestion(inListQuestion[i]);
            listAfficheurQuestionTrouvee.Add(localAfficheur);
        }
        texteNbQuestionsTrouvees.text = inListQuestion.Count > 0 ? inListQuestion.Count + " questions trouvées" : "";
    }
}
