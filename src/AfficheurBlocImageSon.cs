/*
 * Shows one content block: its text, an optional image loaded by a temporary loader component,
 * sound pictos and a video flag, themed from the current question's graphic extension.
 * chargeBlocCoroutine drives the usual path: afficherTexte picks the with-image or text-only
 * layout, chargementDeLimage fills the image, selectionDuSon may start the sound, then
 * affichageExtensionGraphique runs before memoAfficheurBlocEtEditionInGame, since the extension
 * index is read from the static registry before the block is added. The registry is shared by all
 * blocks, so selecting one block's sound resets every other block's sound picto, and text sizes
 * can be equalised across blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AfficheurBlocImageSon : MonoBehaviour {

    /// <summary>
    /// Parent under which the themed background object is placed; the dispatcher replaces whatever
    /// object was placed there before.
    /// </summary>
    public Transform supportFondBlocEG;
    /// <summary>
    /// Current background object; affichageFondBlocEG overwrites it and changerCouleurFondBlocEG
    /// recolours it, so the background must be placed before its colour is set.
    /// </summary>
    public GameObject fondBlocEG;

    /// <summary>
    /// Only blocks with this flag take part in mettreToutLesTextesAlaMemeTaille.
    /// </summary>
    public bool resizeTexte = false;

    /// <summary>
    /// Its rect size is the area a loaded image is cropped to when cropImageSurFond is set.
    /// </summary>
    public RectTransform RectTransformFondPourCropImage;

    /// <summary>
    /// Block last shown, read by the sound, video, full-screen and reload actions; they all assume
    /// a display or a duplication has set it.
    /// </summary>
    DataBlock dataBlocAfficher;

    public DiffuseurSonAppli diffuseurSon;

    public AffichagePleinEcran affichagePleinEcran; 

    public Image image;

    public GA_AffichageImageAvecBoutArrondi affichageImageBoutArrondi;

    public GameObject popupChargementImage;
    /// <summary>
    /// Shows the load progress as a whole percent while chargementDeLimage waits.
    /// </summary>
    public Text textePopupChargement;

    /// <summary>
    /// Shown when the load loop ends without a sprite; clicRechargerImage retries the load.
    /// </summary>
    public GameObject popupEchecChargementImage;

    public GameObject sonDisponible;
    public GameObject sonSelectionne;

    /// <summary>
    /// Active only for blocks with a video; while it is active, clicImage plays the video instead
    /// of opening the image full screen.
    /// </summary>
    public GameObject flagVideoLancable;
    public DiffuseurVideo diffuseurVideo;

    /// <summary>
    /// textAvecImage is used when there is an image, a video or a shown sound, textSansImage
    /// otherwise; after afficherTexte exactly one is active, and both receive the theme's font,
    /// colour and size.
    /// </summary>
    public Text textAvecImage;
    public Text textSansImage;

    /// <summary>
    /// Forced start and end seconds handed to the sound player by lancerSon; majAffichage resets
    /// both to 0.
    /// </summary>
    private float forcerDebutSeconde;
    private float forcerFinSeconde;

    /// <summary>
    /// Set by lancerSon; stops selectionDuSon from restarting the sound until desactiveFlagSon
    /// clears it.
    /// </summary>
    private bool sonActuellementJoue;

    /// <summary>
    /// Stored at the end of afficherTexte and reused by majAffichage and by the picto toggles.
    /// </summary>
    private bool afficherPictosSon;

    /// <summary>
    /// Registry of displayed blocks, appended by memoAfficheurBlocEtEditionInGame; its order gives
    /// each block's extension and editor index. Entries are null-checked because Unity objects
    /// compare equal to null once destroyed.
    /// </summary>
    public static List<AfficheurBlocImageSon> listToutAfficheurBlocImageSon = new List<AfficheurBlocImageSon>();

    private bool lancerSonAuto;

    private bool estCeQueSonSelectionne;

    private int localPointerTypo;

    public EG_EditBlocImageSon editeurInGame;

    /// <summary>
    /// When set, a loaded image is cropped to the size of RectTransformFondPourCropImage.
    /// </summary>
    public bool cropImageSurFond = false;

    /// <summary>
    /// Set by afficherTexte; while it is null, the themed background, mask and picto methods do
    /// nothing and return null.
    /// </summary>
    DispacheurVersionGraphique scriptDispacheurVersionGraphique;

    /// <summary>
    /// Seconds, measured with Time.time, that chargementDeLimage waits for the loader before
    /// judging the result.
    /// </summary>
    const float TEMPS_MAX_CHARGEMENT_IMAGE = 30f;

    // Use this for initialization
    void Awake()
    {

        // Starts blank and unselected so nothing from the prefab shows before a block is loaded.
        sonSelectionne.SetActive(false);

        textAvecImage.text = "";
        textSansImage.text = "";

        image.sprite = null;

        if(flagVideoLancable != null)
        {
            flagVideoLancable.SetActive(false);
        }

        if(popupEchecChargementImage != null)
        {
            popupEchecChargementImage.SetActive(false);
        }

    }

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Copies another block's displayed state without loading anything: the same Sprite object is
    /// assigned, so the loading popup is hidden directly. Texts pass through the non-breaking-space
    /// conversion again. The copy is then themed and registered as a new block, taking the next
    /// registry index.
    /// </summary>
    public void dupliquerAutreAfficheurBloc(AfficheurBlocImageSon inAfficheurBloc)
    {

        this.diffuseurSon = inAfficheurBloc.diffuseurSon;

        if(inAfficheurBloc.affichagePleinEcran != null)
        {
            this.affichagePleinEcran = inAfficheurBloc.affichagePleinEcran;
        }

        this.image.color = inAfficheurBloc.image.color;
        this.image.sprite = inAfficheurBloc.image.sprite;

        // The mask is resized only when there is a sprite to fit.
        if (this.affichageImageBoutArrondi != null && this.image.sprite != null)
        {
            this.affichageImageBoutArrondi.scaleMaskToSprite();
        }

        popupChargementImage.SetActive(false);

        this.sonDisponible.SetActive(inAfficheurBloc.sonDisponible.activeSelf);
        this.sonSelectionne.SetActive(inAfficheurBloc.sonSelectionne.activeSelf);

        this.sonActuellementJoue = inAfficheurBloc.sonActuellementJoue;

        this.textAvecImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(inAfficheurBloc.textAvecImage.text);
        this.textSansImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(inAfficheurBloc.textSansImage.text);

        this.textAvecImage.gameObject.SetActive(inAfficheurBloc.textAvecImage.gameObject.activeSelf);
        this.textSansImage.gameObject.SetActive(inAfficheurBloc.textSansImage.gameObject.activeSelf);

        this.dataBlocAfficher = inAfficheurBloc.recupDataBloc();
        this.afficherPictosSon = inAfficheurBloc.afficherPictosSon;

        affichageExtensionGraphique();

        memoAfficheurBlocEtEditionInGame();
    }

    /// <summary>
    /// Appends the block to the shared registry; in in-game edit mode its editor gets Count - 1,
    /// the index just taken, and joins the menu bar's editor list, otherwise the editor object is
    /// hidden.
    /// </summary>
    void memoAfficheurBlocEtEditionInGame()
    {
        listToutAfficheurBlocImageSon.Add(this);

        if (editeurInGame != null)
        {
            if (InfoPCA.editionInGameEnCours)
            {
                editeurInGame.init(listToutAfficheurBlocImageSon.Count - 1, this, scriptDispacheurVersionGraphique);
                BM_EditeurInGameBarreMenu.listEditBlocImageSon.Add(editeurInGame);
            }
            else
            {
                editeurInGame.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies the current question's graphic extension to this block. Blocks are registered in the
    /// order the extensions were created, so the registry count before adding this block is its
    /// entry index. For example, 2 blocks already shown select entry 2. A block already registered
    /// (a redisplay) keeps its own index. With no extension, or when the index reaches the list
    /// size, nothing is changed.
    /// </summary>
    void affichageExtensionGraphique()
    {

        if (ExtensionGraphiqueQuestion.extensionActuellementAffiche != null)
        {
            //On incrémente avec listToutAfficheurBlocImageSon.Count, comme les extensions sont créées dans l'ordre ça marche,
            int pointerBloc = listToutAfficheurBlocImageSon.IndexOf(this);
            if (pointerBloc == -1)
            {
                pointerBloc = listToutAfficheurBlocImageSon.Count;
            }

            if (pointerBloc < ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock.Count)
            {
                ExtensionGraphiqueDataBlock tempBloc = ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock[pointerBloc];

                if (tempBloc != null)
                {

                    if (tempBloc.miseEnPageBlocEntier != null && tempBloc.miseEnPageBlocEntier.active)
                    {
                        tempBloc.miseEnPageBlocEntier.modifRectTransfom(this.gameObject.GetComponent<RectTransform>());
                    }

                    //Fonds de bloc :

                    if (tempBloc.pointerFondBlocEntier != -1)
                    {
                        // Background comes first because changerCouleurFondBlocEG colours the
                        // fondBlocEG this call has just stored.
                        this.affichageFondBlocEG(tempBloc.pointerFondBlocEntier);
                    }
                    if (tempBloc.pointerCouleurFondBlocEntier != -1)
                    {
                        this.changerCouleurFondBlocEG(tempBloc.pointerCouleurFondBlocEntier);
                    }


                    //Affichage texte
                    if (tempBloc.miseEnPageTexte != null && tempBloc.miseEnPageTexte.active)
                    {
                        // The layout goes to whichever text is active, so afficherTexte or a
                        // successful load must already have chosen the layout.
                        if (textAvecImage.gameObject.activeSelf)
                        {
                            tempBloc.miseEnPageTexte.modifRectTransfom(textAvecImage.rectTransform);
                        }
                        else
                        {
                            tempBloc.miseEnPageTexte.modifRectTransfom(textSansImage.rectTransform);
                        }

                    }
                    // A value of 0 or below keeps the prefab's maximum size.
                    if (tempBloc.tailleTexteMAX > 0)
                    {
                        textAvecImage.resizeTextMaxSize = tempBloc.tailleTexteMAX;
                        textSansImage.resizeTextMaxSize = tempBloc.tailleTexteMAX;
                    }
                    if (tempBloc.pointerCouleurTexte > -1)
                    {
                        textAvecImage.gameObject.GetComponent<SousDispacheurVersionGraphique>().clicChangerCouleur(tempBloc.pointerCouleurTexte);
                        textSansImage.gameObject.GetComponent<SousDispacheurVersionGraphique>().clicChangerCouleur(tempBloc.pointerCouleurTexte);
                    }
                    // Indices outside listTypo are ignored, leaving the current font.
                    if (tempBloc.pointerTypo > -1 && tempBloc.pointerTypo < DispacheurVersionGraphique.listTypo.Count)
                    {
                        textAvecImage.font = DispacheurVersionGraphique.listTypo[tempBloc.pointerTypo];
                        textSansImage.font = DispacheurVersionGraphique.listTypo[tempBloc.pointerTypo];
                    }


                    //Affichage image
                    if (tempBloc.miseEnPageImage != null && tempBloc.miseEnPageImage.active)
                    {
                        tempBloc.miseEnPageImage.modifRectTransfom(affichageImageBoutArrondi.gameObject.GetComponent<RectTransform>());
                    }

                    if (tempBloc.pointerMaskSurImage != -1)
                    {
                        this.affichageMaskSurImageEG(tempBloc.pointerMaskSurImage);
                    }

                    //Affichage pictos son
                    if (tempBloc.miseEnPagePictoSon != null && tempBloc.miseEnPagePictoSon.active)
                    {
                        tempBloc.miseEnPagePictoSon.modifRectTransfom(sonDisponible.GetComponent<RectTransform>());
                        tempBloc.miseEnPagePictoSon.modifRectTransfom(sonSelectionne.GetComponent<RectTransform>());
                    }
                    if (tempBloc.pointerPictosSon != -1)
                    {
                        affichagePictosSonEG(tempBloc.pointerPictosSon);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the themed background of the given index on supportFondBlocEG, replacing the previous
    /// one, and keeps it in fondBlocEG; returns null when the dispatcher or support is missing.
    /// </summary>
    public GameObject affichageFondBlocEG(int inPointerFondBloc)
    {

        if(scriptDispacheurVersionGraphique != null && supportFondBlocEG != null)
        {
            fondBlocEG = scriptDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("FondBloc", inPointerFondBloc, supportFondBlocEG);
            return fondBlocEG;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The mask object goes under the image's parent, beside the image.
    /// </summary>
    public GameObject affichageMaskSurImageEG(int inPointerMaskSurImage)
    {
        if (scriptDispacheurVersionGraphique != null)
        {
            return scriptDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("MaskSurImage", inPointerMaskSurImage, image.transform.parent);
        }
        else
        {
            return null;
        }
    }

    public GameObject affichagePictosSonEG(int inPointerPictoSon)
    {
        if(scriptDispacheurVersionGraphique != null)
        {
            // Default pictos are made transparent first; each is made opaque again only when the
            // dispatcher returns no themed object, so a missing themed picto falls back to the
            // default. Returns the 'available' picto.
            FonctionGraphique.modifTransparenceImageObjetEtEnfant(sonDisponible, 0);
            FonctionGraphique.modifTransparenceImageObjetEtEnfant(sonSelectionne, 0);

            GameObject tempPictoSonDispo = scriptDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("PictoSonDispo", inPointerPictoSon, sonDisponible.transform);

            if (tempPictoSonDispo == null)
            {
                FonctionGraphique.modifTransparenceImageObjetEtEnfant(sonDisponible, 1);
            }
            if (scriptDispacheurVersionGraphique.affichageObjetSurSupportAvecSuppressionAncienObjet("PictoSonSelectionne", inPointerPictoSon, sonSelectionne.transform) == null)
            {
                FonctionGraphique.modifTransparenceImageObjetEtEnfant(sonSelectionne, 1);
            }

            return tempPictoSonDispo;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Only the upper bound is checked; affichageExtensionGraphique skips -1 before calling.
    /// Returns false when there is no background or the index is past the colour list.
    /// </summary>
    public bool changerCouleurFondBlocEG(int inPointerCouleur)
    {
        FonctionDebug.Log("Essai change couleur fond bloc");

        if ( fondBlocEG != null)
        {
            FonctionDebug.Log("objet fond bloc trouve");

            if(inPointerCouleur < DispacheurVersionGraphique.listCouleurVersionGraphique.Count)
            {
                FonctionDebug.Log("modif couleur fond bloc");

                return FonctionGraphique.modifCouleurImageObjetEtEnfant(fondBlocEG, DispacheurVersionGraphique.listCouleurVersionGraphique[inPointerCouleur]);
            }
        }
        return false;
        
    }

    public DataBlock recupDataBloc()
    {
        return dataBlocAfficher;
    }

    public void afficherTexte(DataBlock inBloc, DiffuseurSonAppli inDiffuseurSon = null, bool inSonSelectionne = false, bool inLancerSonAuto = false, bool inAffichePictoSon = true, float inForcerDebutSeconde = 0, float inForcerFinSeconde = 0, DispacheurVersionGraphique inDispacherVersionGraphique = null, bool inNewBloc = true)
    {

        // The popup is shown before any branch; chargeBlocCoroutine hides it again when nothing is
        // loaded.
        popupChargementImage.SetActive(true);

        scriptDispacheurVersionGraphique = inDispacherVersionGraphique;

        dataBlocAfficher = inBloc;

        sonActuellementJoue = false;

        //Si aucun diffuseur n'est fourni, on garde le précédent en mémoire, permet de lire un seul son avec plusieurs blocs.
        if (inDiffuseurSon != null)
            this.diffuseurSon = inDiffuseurSon;

        // Both texts get the same content; the test below only chooses which one is visible.
        textAvecImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(dataBlocAfficher.texte);
        textSansImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(dataBlocAfficher.texte);

        forcerDebutSeconde = inForcerDebutSeconde;
        forcerFinSeconde = inForcerFinSeconde;

        // && binds tighter than ||, so the test reads: image, or (pictos flag and sound), or
        // video.
        if ( inBloc.imageDispo() || ( inAffichePictoSon && dataBlocAfficher.sonDispo() || dataBlocAfficher.idDonneeVideo != -1))
        { 


            
            textAvecImage.gameObject.SetActive(true);
            textSansImage.gameObject.SetActive(false);

            if(affichageImageBoutArrondi != null)
            {
                affichageImageBoutArrondi.gameObject.SetActive(true);
            }
            else
            {
                image.gameObject.SetActive(true);
            }


            if(popupChargementImage != null)
            {
                popupChargementImage.SetActive(true);
            }

            if (popupEchecChargementImage != null)
            {
                popupEchecChargementImage.SetActive(false);
            }

            // Video takes priority: both sound pictos stay hidden even when the block also has
            // sound.
            if (dataBlocAfficher.idDonneeVideo != -1)
            {
                sonDisponible.SetActive(false);
                sonSelectionne.SetActive(false);

                if (flagVideoLancable != null)
                {
                    flagVideoLancable.SetActive(true);
                }


            }
            else if (dataBlocAfficher.sonDispo())
            {
                sonSelectionne.SetActive(false);
                sonDisponible.SetActive(true);

                if (!inAffichePictoSon)
                {
                    sonDisponible.SetActive(false);
                }

                // activeFlagSon first resets every registered block's pictos, so only this block
                // shows as selected.
                if (inSonSelectionne)
                {
                    activeFlagSon();
                }

                if (flagVideoLancable != null)
                {
                    flagVideoLancable.SetActive(false);
                }

            }
            else
            {
                sonDisponible.SetActive(false);
                sonSelectionne.SetActive(false);

                if (flagVideoLancable != null)
                {
                    flagVideoLancable.SetActive(false);
                }
            }

            
           
        }
        else
        {
            // Text-only layout: the image, or its rounded frame, is hidden.
            textAvecImage.gameObject.SetActive(false);
            textSansImage.gameObject.SetActive(true);


            if(affichageImageBoutArrondi != null)
            {
                affichageImageBoutArrondi.gameObject.SetActive(false);
            }
            else
            {
                image.gameObject.SetActive(false);
            }
            
            
        }

        afficherPictosSon = inAffichePictoSon;
    }

    /// <summary>
    /// Full display of a block; image loading, sound selection, theming and registration happen
    /// only here, not in afficherTexte. With inNewBloc false, registration is skipped, so a
    /// redisplay adds no second registry entry.
    /// </summary>
    public IEnumerator chargeBlocCoroutine(DataBlock inBloc, DiffuseurSonAppli inDiffuseurSon = null, bool inSonSelectionne = false, bool inLancerSonAuto = false, bool inAffichePictoSon = true, float inForcerDebutSeconde = 0, float inForcerFinSeconde = 0, DispacheurVersionGraphique inDispacherVersionGraphique = null, bool inNewBloc = true)
    {
        afficherTexte(inBloc, inDiffuseurSon, inSonSelectionne, inLancerSonAuto, inAffichePictoSon, inForcerDebutSeconde, inForcerFinSeconde, inDispacherVersionGraphique, inNewBloc);



        // The image is loaded for video blocks too; blocks without image or video skip loading and
        // close both popups.
        if (dataBlocAfficher.imageDispo() || dataBlocAfficher.idDonneeVideo != -1)
        {
            yield return StartCoroutine(chargementDeLimage());
        }
        else
        {
            if (popupChargementImage != null)
            {
                popupChargementImage.SetActive(false);
            }
            if (popupEchecChargementImage != null)
            {
                popupEchecChargementImage.SetActive(false);
            }
        }

        // inLancerSonAuto is used only here, passed on as selectionDuSon's start-now flag.
        if (dataBlocAfficher.sonDispo() & inSonSelectionne)
        {
            selectionDuSon(inLancerSonAuto);
        }




        // Theming comes after loading, so the text that a successful load made active receives the
        // text layout.
        affichageExtensionGraphique();

        if (inNewBloc)
        {
            memoAfficheurBlocEtEditionInGame();
        }
        
    }

    /// <summary>
    /// Redraws the stored block without selecting or auto-starting its sound and without
    /// registering it again; forced start and end seconds are reset to 0.
    /// </summary>
    public IEnumerator majAffichage()
    {
        FonctionDebug.Log("MAJ affichage bloc");

        yield return StartCoroutine(chargeBlocCoroutine(dataBlocAfficher, diffuseurSon, false, false, afficherPictosSon, 0, 0, scriptDispacheurVersionGraphique, false));
    }

    /// <summary>
    /// Reruns the load for the block already stored.
    /// </summary>
    public void clicRechargerImage()
    {
        StartCoroutine(chargementDeLimage());
    }

    public IEnumerator chargementDeLimage()
    {

        if (popupEchecChargementImage != null)
        {
            popupEchecChargementImage.SetActive(false);
        }

        if (popupChargementImage != null)
        {
            popupChargementImage.SetActive(true);
        }
        // One frame passes so the popup state is drawn before loading starts.
        yield return null;

        // Cleared so the success test below only sees a sprite set by this load.
        image.sprite = null;

        // A new loader component is added on each call, and removed at the end.
        ChargementImage tempChargementImage = gameObject.AddComponent<ChargementImage>();

        

        // Run on the loader, so stopping or destroying it stops a late load too.
        tempChargementImage.StartCoroutine(tempChargementImage.chargementImageQuestion(dataBlocAfficher, image, false));

        float tempsDebutChargementImage = Time.time;

        // Ends when the loader reports done or after 30 s of Time.time; for example, started at
        // 12.0, the loop runs while Time.time is at most 42.0. The percent is truncated, so 42.7
        // shows 42%.
        while (!tempChargementImage.chargementTermine && (Time.time - tempsDebutChargementImage <= TEMPS_MAX_CHARGEMENT_IMAGE))
        {
            if (textePopupChargement != null)
            {
                textePopupChargement.text = ((int)tempChargementImage.recupProgressChargement()).ToString() + "%";
            }
            yield return null;
        }

        // Success is judged by the sprite, not the done flag, so a loader that finished without a
        // sprite counts as a failure.
        if (image.sprite != null)
        {
            if (affichageImageBoutArrondi != null && affichageImageBoutArrondi.aspectRatioMask != null)
            {
                if (image.sprite == null)
                {
                    affichageImageBoutArrondi.aspectRatioMask.gameObject.GetComponent<Image>().color = Color.clear;
                }
                else
                {
                    affichageImageBoutArrondi.aspectRatioMask.gameObject.GetComponent<Image>().color = Color.white;
                }
            }

            textAvecImage.gameObject.SetActive(true);
            textSansImage.gameObject.SetActive(false);



            if (affichageImageBoutArrondi != null)
            {
                affichageImageBoutArrondi.gameObject.SetActive(true);
            }
            else
            {
                image.gameObject.SetActive(true);
            }

            image.color = Color.white;


            if (image.sprite == null)
            {
                image.color = Color.clear;
            }
            else if (affichageImageBoutArrondi != null)
            {
                // Text of up to three spaces counts as empty, and the image is then stretched over
                // the text-only area; "  " matches, " a" does not.
                if (dataBlocAfficher.texte == "" || dataBlocAfficher.texte == " " || dataBlocAfficher.texte == "  " || dataBlocAfficher.texte == "   ")
                {
                    FonctionGraphique.scaleObjetSurUnAutre(affichageImageBoutArrondi.gameObject, textSansImage.gameObject.GetComponent<RectTransform>());
                }

                affichageImageBoutArrondi.scaleMaskToSprite();
            }


            if (cropImageSurFond && RectTransformFondPourCropImage != null && image != null)
            {
                // The crop reads the rect size one frame after the objects above were activated.
                yield return null;
                FonctionGraphique.cropImageSurFond(RectTransformFondPourCropImage.rect.size, image);
                FonctionDebug.Log("CROP IMAGE SUR FOND");
            }
        }
        else
        {

            // Stops the loader's pending load so a late sprite cannot appear after the failure
            // popup.
            tempChargementImage.StopAllCoroutines();

            if (popupEchecChargementImage != null)
            {
                popupEchecChargementImage.SetActive(true);
            }

        }

        popupChargementImage.SetActive(false);
        // Removes this call's loader; the next load adds a fresh one.
        Destroy(tempChargementImage);
    }

    /// <summary>
    /// Does nothing if the block has no sound or is already playing it, so repeated clicks do not
    /// restart it; otherwise it stops the player, marks this block selected and starts its sound.
    /// </summary>
    public void selectionDuSon(bool inLancerToutDeSuite)
    {

        if (dataBlocAfficher.sonDispo() && !sonActuellementJoue)
        {
            diffuseurSon.clicBoutonArret();
            activeFlagSon();
            lancerSon(inLancerToutDeSuite);
        }
    }

    public void lancerSon(bool inLancerToutDeSuite)
    {
        diffuseurSon.lancerSons(dataBlocAfficher, inLancerToutDeSuite, true, forcerDebutSeconde, forcerFinSeconde);
        sonActuellementJoue = true;
    }

    /// <summary>
    /// With a player and the video flag showing, the video plays with the current sprite passed
    /// along; otherwise the image opens full screen when the block has an image path or id, and the
    /// sound is then selected and started at once.
    /// </summary>
    public void clicImage()
    {

        if(flagVideoLancable != null && diffuseurVideo != null && flagVideoLancable.activeSelf)
        {
            ReponseDonnee.memoCliqueImage();
            diffuseurSon.clicBoutonArret();
            StartCoroutine(diffuseurVideo.lancerVideo(dataBlocAfficher, image.sprite));
        }
        else
        {

            if (dataBlocAfficher.cheminImage != "" || dataBlocAfficher.idDonneeImage != -1)
            {
                ReponseDonnee.memoCliqueImage();
                affichagePleinEcran.afficherImage(this);
            }

            selectionDuSon(true);
        }
    }

    /// <summary>
    /// Shows the 'available' picto only if pictos are enabled and the block has sound, and always
    /// clears the playing flag so selectionDuSon can start again.
    /// </summary>
    public void desactiveFlagSon()
    {
        if (afficherPictosSon && dataBlocAfficher.sonDispo())
        {
            sonSelectionne.SetActive(false);
            sonDisponible.SetActive(true);
        }
        else
        {
            sonSelectionne.SetActive(false);
            sonDisponible.SetActive(false);
        }

        sonActuellementJoue = false;
    }

    public void activeFlagSon()
    {

        // This block is included, so its own playing flag is cleared before lancerSon sets it
        // again.
        for (int i = 0; i < listToutAfficheurBlocImageSon.Count; i++)
        {
            if (listToutAfficheurBlocImageSon[i] != null)
            {
                listToutAfficheurBlocImageSon[i].desactiveFlagSon();
            }
        }

        if (afficherPictosSon && dataBlocAfficher.sonDispo())
        {
            sonSelectionne.SetActive(true);
            sonDisponible.SetActive(false);
        }
        else
        {
            sonSelectionne.SetActive(false);
            sonDisponible.SetActive(false);
        }
    }

    /// <summary>
    /// Equalises text size across registered blocks that have resizeTexte, taking each block's
    /// visible text with the with-image one first; destroyed blocks and blocks with neither text
    /// active are skipped.
    /// </summary>
    public static void mettreToutLesTextesAlaMemeTaille()
    {
        List<Text> listTexte = new List<Text>();

        for (int i = 0; i < listToutAfficheurBlocImageSon.Count; i++)
        {
            if(listToutAfficheurBlocImageSon[i] != null && listToutAfficheurBlocImageSon[i].resizeTexte)
            {
                if (listToutAfficheurBlocImageSon[i].textAvecImage.gameObject.activeSelf)
                {
                    listTexte.Add(listToutAfficheurBlocImageSon[i].textAvecImage);
                }
                else if (listToutAfficheurBlocImageSon[i].textSansImage.gameObject.activeSelf)
                {
                    listTexte.Add(listToutAfficheurBlocImageSon[i].textSansImage);
                }
            }
        }

        FonctionTexte.mettreListeTextAlaMemeTaille(listTexte, 0);
    }
}
