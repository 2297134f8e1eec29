/*
 * Opens the video library scene, passing it any video id picked on the question screen, then
 * resets that id; quitting returns to the admin home only in moderation mode.
 */
using UnityEngine;

public class OM_BibliothequeVideo : MonoBehaviour {
    public BV_BibliothequeVideo bibliothequeVideo;



    void Start() {
        if ( PCA_AjoutVideo.idVideoChoisi != -1 ) {
            bibliothequeVideo.init( PCA_AjoutVideo.idVideoChoisi );
            // Resetting to -1 keeps a later opening of the library from reselecting this video.
            PCA_AjoutVideo.idVideoChoisi = -1;
        }
        else {
            bibliothequeVideo.init(-1);
        }

    }

    void Update() {    }

    public void clicQuitter() {
        if ( InfoGeneral.enModeration ) {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
    }
}
