/*
 * Shows the video screen with the block's preview, then finds the block's library video, reading
 * it from the server only when it is not already in DonneeVideo's preload cache. A caller must run
 * it with StartCoroutine, since it waits for the read. It builds the stream address from the
 * server address, the library video directory and the first extract's server link, then plays it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Lecteur de la video d'un bloc : le premier extrait de la video de la bibliotheque, lu depuis le
/// serveur, avec l'apercu du bloc en attendant.
/// </summary>
public class DiffuseurVideo : MonoBehaviour
{
    public GameObject ecranVideo;
    public Image imageApercu;
    public VideoPlayer videoPlayer;

    public IEnumerator lancerVideo(DataBlock inDataBlock, Sprite inApercu)
    {
        ecranVideo.SetActive(true);
        imageApercu.sprite = inApercu;

        DonneeVideo donneeVideo = DonneeVideo.recupDonneeVideoPrecharge(inDataBlock.idDonneeVideo);
        if (donneeVideo == null)
        {
            // On a cache miss the record is read and added to DonneeVideo.listPreCharge, so later
            // calls for the same id skip the server read.
            LectureListBDD lectureDonneeVideo = gameObject.AddComponent<LectureListBDD>();
            yield return StartCoroutine(lectureDonneeVideo.lancerLecture("bibliotheque_video", inDataBlock.idDonneeVideo.ToString()));
            string[] tableauJson = lectureDonneeVideo.recupTableauJson();
            if (tableauJson.Length > 0)
            {
                donneeVideo = JsonUtility.FromJson<DonneeVideo>(tableauJson[0]);
                DonneeVideo.listPreCharge.Add(donneeVideo);
            }
        }

        // Only the first extract is played here, whatever pointeurExtraitVideo holds in the block.
        if (donneeVideo != null && donneeVideo.listExtrait.Count > 0 && donneeVideo.listExtrait[0] != null)
        {
            videoPlayer.url = InfoGeneral.adresseServer + DonneeVideo.repertoireVideoBibliothequeServeur + donneeVideo.listExtrait[0].lienServeurVideo;
            videoPlayer.Play();
        }
        else
        {
            FonctionDebug.Log("Pas de video pour la donnee " + inDataBlock.idDonneeVideo.ToString());
        }
    }
}
