using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// La bibliotheque video (table bibliotheque_video) : une ligne par video; venant d'un bloc de
/// question, la video choisie va sur ce bloc.
/// </summary>
public class BV_BibliothequeVideo : MonoBehaviour
{
    /// <summary>
    /// Numero du bloc de la question en edition qui attend une video; -1 hors edition de question.
    /// </summary>
    public static int numDataBlocSurTotal = -1;

    public GameObject afficheurVideo;
    public GameObject supportVideo;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public void init(int inIdVideoChoisi)
    {
        afficheurVideo.SetActive(false);
        StartCoroutine(affichageVideos(inIdVideoChoisi));
    }

    IEnumerator affichageVideos(int inIdVideoChoisi)
    {
        if (DonneeVideo.listPreCharge.Count == 0)
        {
            popupChargement.Open("Chargement des vidéos...");
            LectureBDD lecture = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lecture.lancerLecture("bibliotheque_video"));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeVideo>("Vidéos", lecture.recupTableauJson(), DonneeVideo.listPreCharge, dialog, popupChargement))
            {
                DonneeVideo.listPreCharge.Clear();
            }
            popupChargement.ClosePanel();
        }
        for (int i = 0; i < DonneeVideo.listPreCharge.Count; i++)
        {
            DonneeVideo localVideo = DonneeVideo.listPreCharge[i];
            GameObject localAfficheur = Instantiate(afficheurVideo, supportVideo.transform);
            localAfficheur.SetActive(true);
            localAfficheur.GetComponent<Text>().text = localVideo.ID + ". " + localVideo.nom + (localVideo.ID == inIdVideoChoisi ? " (vidéo actuelle)" : "");
        }
    }

    /// <summary>
    /// Bouton d'une ligne (il passe l'ID de sa video) : venant d'un bloc de question, la video lui est
    /// donnee et l'editeur de question se rouvre; sinon rien.
    /// </summary>
    public void clicChoisirVideo(int inIdVideo)
    {
        if (numDataBlocSurTotal != -1)
        {
            PCA_AjoutVideo.idVideoChoisi = inIdVideo;
            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
    }
}
