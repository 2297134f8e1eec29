/*
 * Loads what the activity editor needs and then opens it. It first reads the sequences listed by
 * the chosen form. Only when their static caches are still empty does it then read the usage types
 * and the themes. The sequences are put back in the form's order, and the first one becomes the
 * sequence being edited before the editor scene loads. If reading fails or no sequence matches,
 * the loading popup closes, a dialog reports it and the current scene stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prepare l'edition de l'animation en creation (InfoPCA.animationEnCoursDeCreation) : lit les
/// sequences de son formulaire, les types d'usage et les themes, puis ouvre PCA_CreationAnimation.
/// </summary>
public class PCA_InitPostCreationAnimation : MonoBehaviour
{
    public IEnumerator recupDonnesFormulaireAdataptionAutomate(DialogueModaleLauncher inDialog, PopupChargement inPopup)
    {
        inPopup.Open("Chargement du formulaire...");
        LectureListBDD lectureSequences = gameObject.AddComponent<LectureListBDD>();
        // The form's sequence IDs are sent as strings, and the read is awaited before its JSON is
        // parsed into listSequenceLue.
        yield return StartCoroutine(lectureSequences.lancerLecture("sequence", FonctionGeneral.convertirListIntEnListString(InfoPCA.formulaireChoisi.listSequence)));
        List<Sequence> listSequenceLue = new List<Sequence>();
        bool lectureOK = FonctionGeneral.tentativeEnregistrementJSONDansList<Sequence>("Séquences", lectureSequences.recupTableauJson(), listSequenceLue, inDialog, inPopup);
        // A filled cache is reused as is, and both table reads are skipped once the sequence read
        // has failed.
        if (lectureOK && TypeUsage.listPrecharge.Count == 0)
        {
            yield return StartCoroutine(lectureTable("type_usage", TypeUsage.listPrecharge, inDialog, inPopup));
        }
        if (lectureOK && FiltrerTheme.ListToutThemeBDD.Count == 0)
        {
            yield return StartCoroutine(lectureTable("themes", FiltrerTheme.ListToutThemeBDD, inDialog, inPopup));
        }

        // The form's order is kept (the server answers in ID order).
        InfoPCA.listSequenceFormChoisi.Clear();
        for (int i = 0; i < InfoPCA.formulaireChoisi.listSequence.Count; i++)
        {
            // Matching is by ID, so the server's order does not matter and an ID it did not return
            // is simply skipped; for example, form IDs [7, 3] with an answer [3, 7] give [7, 3].
            Sequence localSequence = listSequenceLue.Find(s => s.ID == InfoPCA.formulaireChoisi.listSequence[i]);
            if (localSequence != null)
            {
                InfoPCA.listSequenceFormChoisi.Add(localSequence);
            }
        }
        // This also covers a successful read where no returned sequence matches any ID of the
        // form.
        if (!lectureOK || InfoPCA.listSequenceFormChoisi.Count == 0)
        {
            inPopup.ClosePanel();
            inDialog.Open("Impossible de charger les séquences de ce module", () => { }, "OK");
            yield break;
        }

        InfoPCA.listTypeUsage = TypeUsage.listPrecharge;
        // Editing starts on the first sequence in the form's order, and sequenceUtilisee is set
        // before definitTypeUsageVsSequence is called.
        InfoPCA.pointerSequenceEnEdition = 0;
        InfoPCA.sequenceUtilisee = InfoPCA.listSequenceFormChoisi[0];
        InfoPCA.definitTypeUsageVsSequence();
        // The AI tool's pending suggestions belonged to the previous activity.
        PCA_AjoutQuestionSimplifieAvecChatGPT.resetDonnees();
        inPopup.ClosePanel();
        SceneControllerLauncher.loadByName("PCA_CreationAnimation");
    }

    /// <summary>
    /// When parsing fails, the list is emptied, so its Count is back to 0 and the next call reads
    /// the table again.
    /// </summary>
    IEnumerator lectureTable<T>(string inNomTable, List<T> inList, DialogueModaleLauncher inDialog, PopupChargement inPopup)
    {
        LectureBDD lecture = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lecture.lancerLecture(inNomTable));
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<T>(inNomTable, lecture.recupTableauJson(), inList, inDialog, inPopup))
        {
            inList.Clear();
        }
    }
}
