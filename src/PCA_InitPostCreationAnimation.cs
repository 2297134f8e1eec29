using System.Collections;
using UnityEngine;

/// <summary>
/// Apres le choix du formulaire d'une animation (nouvelle ou reprise) : lit les sequences du
/// formulaire choisi, puis ouvre la creation de l'animation.
/// </summary>
public class PCA_InitPostCreationAnimation : MonoBehaviour
{
    public IEnumerator recupDonnesFormulaireAdataptionAutomate(DialogueModaleLauncher inDialog, PopupChargement inPopup)
    {
        inPopup.Open("Chargement du formulaire");
        LectureListBDD localLecture = gameObject.AddComponent<LectureListBDD>();
        yield return StartCoroutine(localLecture.lancerLecture("sequence", string.Join(",", InfoPCA.formulaireChoisi.listSequence), true, ""));
        InfoPCA.listSequenceFormChoisi = FonctionGeneral.recupListObjetApartirJson<Sequence>(localLecture.recupTableauJson());
        inPopup.ClosePanel();
        if (InfoPCA.listSequenceFormChoisi.Count == 0)
        {
            inDialog.Open("Impossible de recuperer les sequences du formulaire...", () => { });
            yield break;
        }
        SceneControllerLauncher.loadByName("PCA_CreationAnimation");
    }
}
