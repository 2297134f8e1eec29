using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Liste les titres du jukebox (les questions des animations du jukebox) et relie la donnee son en
/// cours d'edition dans la bibliotheque des sons au titre clique.
/// </summary>
public class BS_lienAvecJukebox : MonoBehaviour
{
    /// <summary>
    /// ID de la donnee son en cours d'edition, donne par la bibliotheque des sons qui ouvre cet ecran.
    /// </summary>
    public static int idDonneeSonEnEdition = -1;
    public DialogueModaleLauncher dialog;
    public GameObject afficheurTitre;
    public GameObject supportAfficheurTitre;

    void Start()
    {
        afficheurTitre.SetActive(false);
        StartCoroutine(afficherTitresJukebox());
    }

    IEnumerator afficherTitresJukebox()
    {
        LectureBDD lectureAnimations = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lectureAnimations.lancerLecture("anim_automate"));
        List<string> listIdTitre = new List<string>();
        foreach (AnimationAutomate animation in FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimations.recupTableauJson()))
        {
            if (animation.idFormulaire == FormulaireJeu.ID_FORMULAIRE_JUKEBOX)
            {
                foreach (SequenceAutomate sequence in animation.listSequences)
                {
                    listIdTitre.AddRange(sequence.listQuestions.ConvertAll(id => id.ToString()));
                }
            }
        }
        LectureListBDD lectureTitres = gameObject.AddComponent<LectureListBDD>();
        yield return StartCoroutine(lectureTitres.lancerLecture("questions", listIdTitre));
        foreach (QuestionEnLigne titre in FonctionGeneral.recupListObjetApartirJson<QuestionEnLigne>(lectureTitres.recupTableauJson()))
        {
            GameObject afficheurTitreInstance = Instantiate(afficheurTitre, supportAfficheurTitre.transform);
            afficheurTitreInstance.SetActive(true);
            afficheurTitreInstance.GetComponent<BS_AfficheurTitreLienJukebox>().init(titre, dialog, this);
        }
    }

    /// <summary>
    /// Le premier bloc du titre prend le son edite, puis le titre est enregistre dans la table
    /// questions.
    /// </summary>
    public IEnumerator lieTitreJukeBoxAdonnneSon(QuestionEnLigne inTitre)
    {
        inTitre.question[0].idDonneeSon = idDonneeSonEnEdition;
        AjouterCaseBDD localAjout = gameObject.AddComponent<AjouterCaseBDD>();
        yield return StartCoroutine(localAjout.ecrireDansBDD("questions", inTitre.ID, JsonUtility.ToJson(inTitre), 0, true, true, 0, 0));
        if (localAjout.recupRetourPhp() == "MAJ reussi!")
        {
            dialog.Open("Le titre \"" + inTitre.recupQuestionTexte() + "\" est relié au son.");
        }
        else
        {
            inTitre.question[0].idDonneeSon = -1;
            dialog.Open("Echec de l'enregistrement du lien, veuillez reessayer.");
        }
        Destroy(localAjout);
    }
}
