using OpenAI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestion de ajout d'une vidéo sur une question.
/// </summary>
public class PCA_AjoutVideo : MonoBehaviour {
    public GameObject ensembleVisible;  // Le bloc qui sera desactivé si la video n'est pas possible.
    public Image imageAffichee;         // l'image qui montrera la vidéo.
    public Sprite spriteIconeVideo;     // Le sprite par défaut montrant que l'on peut ajouter une video.

    public PCA_CreationQuestion scriptCreationQuestion;

    /// <summary>
    /// Static so it survives the scene change to the video library; OM_BibliothequeVideo reads it
    /// and then resets it.
    /// </summary>
    public static int idVideoChoisi = -1;   // l'id de la video choisie dans la bibliothèque vidéo.

    private int numDataBlocSurTotal = -1;
    private int localIdVideo = -1;

    public DialogueModaleLauncher dialog;

    void Awake() {    }

    void Start() {
        
    }

    void Update() {
        
    }

    DataBlock localDataBlock;
    public void init(BlocUsage inBlocUsage , DataBlock inDataBlock , int inNumDataBlocSurTotal) {        
        numDataBlocSurTotal = inNumDataBlocSurTotal;
        localDataBlock = inDataBlock; 
        // When the block does not allow video, localIdVideo keeps its previous value.
        if ( inBlocUsage.videoPossible == true ) {
            ensembleVisible.SetActive(true);
            localIdVideo = inDataBlock.idDonneeVideo;
            StartCoroutine(affichageVisuelVideo(inDataBlock.idDonneeVideo));
        }
        else {
            ensembleVisible.SetActive(false);
        }
    }

    // L'affichage visuel pour indiquer une vidéo sur cette video
    IEnumerator affichageVisuelVideo(int inIdVideo) {
        // The default icon is shown first, so an unknown ID or a video with no clips keeps the
        // icon.
        imageAffichee.sprite = spriteIconeVideo;
        if (inIdVideo != -1) {
            DonneeVideo currentVideo = DonneeVideo.recupDonneeVideoPrecharge(inIdVideo);
            if ( currentVideo != null ) {
                if ( currentVideo.listExtrait.Count > 0 ) {
                    if ( currentVideo.listExtrait[0] != null ) {
                        ExtraitVideo currentExtrait = currentVideo.listExtrait[0];
                        // A ChargementImage component is added for this preview and removed after it.
                        ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
                        imageAffichee.color = Color.white;
                        // Only the first clip supplies the thumbnail. A red tint marks a clip that
                        // has neither a library image nor a preview link.
                        if (currentExtrait.idBibliImage != -1 || currentExtrait.lienServeurApercu != "") {
                            yield return StartCoroutine(scriptChargementImage.chargementImage(currentExtrait.idBibliImage, currentExtrait.lienServeurApercu, DonneeVideo.repertoireImagePreviewVideo, imageAffichee, false));
                        }
                        else {
                            imageAffichee.color = Color.red;
                        }
                        Destroy(scriptChargementImage);
                    }
                }
            }
        }
    }

    // Après l'ajout d'une vidéo dans le bloc. ( c'est la bibliothèque vidéo qui appelle cette fonction )
    public void ajouterVideoSurDataBlock( int inIdVideo ) {
        localIdVideo = inIdVideo;
        StartCoroutine(affichageVisuelVideo(inIdVideo));
    }

    // Si l'on clic sur le cadre, ça va ouvrir la bibliothèque
    public void clicAjouterVideo() {
        // The WebGL build refuses before any role check, so even team members cannot add video
        // there.
        if (PlateformeUtilise.isWebGL()) {
            dialog.Open("Vous ne pouvez pas ajouter des images et des sons dans la version Web de Pelradex.", () => { }, "OK");
            return;
        }

        if ( AccesAppli.membreEquipePelradex() ) {
            if ( localIdVideo == -1) {
                goBibliothequeVideoPourSelectionnerVideo();
            }
            else {
                dialog.Open("Voulez vous ajouter une vidéo ou retirer celle existante ? ", () => { goBibliothequeVideoPourSelectionnerVideo(); }, "Ajouter / Modifier" , () => { retirerVideo(); } , "Retirer" , () => { },"Annuler" , false);
            }
        }
        else {
            dialog.Open("Cette fonctionnalité est en cours de développement. Elle n'est actuellement pas disponible.", () => { });
        }
    }

    // Va dans la bibliothèque vidéo pour choisir la vidéo à ajouter.
    void goBibliothequeVideoPourSelectionnerVideo() {
        // Static fields pass the block position and current video to the library scene, since this
        // object is destroyed by the scene load.
        BV_BibliothequeVideo.numDataBlocSurTotal = numDataBlocSurTotal;
        idVideoChoisi = localIdVideo;
        FonctionDebug.Log("Chargement de la video : " + idVideoChoisi);

        // Pending edits to the main fields are saved before the scene switch, otherwise they would
        // be lost.
        scriptCreationQuestion.recupModifChampPrincipaux();
        SceneControllerLauncher.loadByName("OM_BibliothequeVideo");
    }

    // retire la video choisie.
    void retirerVideo() {
        // Only the local state and display are cleared; the DataBlock keeps its idDonneeVideo
        // until the caller reads recupIdVideoChoisi.
        idVideoChoisi = -1;
        localIdVideo = -1;
        imageAffichee.color = Color.white;
        imageAffichee.sprite = spriteIconeVideo;
    }

    /// <summary>
    /// Returns -1 when no video is attached.
    /// </summary>
    public int recupIdVideoChoisi () {
        return localIdVideo;
    }

}
