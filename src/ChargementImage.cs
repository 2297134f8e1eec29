/*
 * Loads an image as a Sprite by trying sources in order: the in-memory attachment cache
 * (PieceJointeLocal), then files in the current animation folder, then the server over HTTP unless
 * the session is offline. A question block that refers to a video first resolves a video record
 * and uses its first extract's library image or preview link. A library id first resolves a
 * DonneeImage record, from memory, disk or database, before its server-side name is loaded.
 * Downloads try the small-extension variant of a name first, then the plain name. Results pass
 * through shared fields (spriteRecuperee, bytes, tailleTelecharge, chargementTermine, www), so
 * loads started together on one component overwrite each other's results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.UI;
using System;

using System.Xml.Serialization;

/// <summary>
///  Gere le chargement d'images depuis Bibliotheque, repertoire local ou serveur
/// </summary>
public class ChargementImage : MonoBehaviour {
    /// <summary>
    /// Sprite from the last load; null when no source had the image or when decoding threw.
    /// </summary>
    public Sprite spriteRecuperee;

    /// <summary>
    /// Raw encoded bytes from disk or download; reset before directory and network loads, so null
    /// afterwards means that source had nothing.
    /// </summary>
    private byte[] bytes;

    /// <summary>
    /// Byte count of the last decoded image; affichageImageEtTailleImage shows it in kilobytes.
    /// </summary>
    public int tailleTelecharge;
    /// <summary>
    /// Callers poll this to know a load has ended; several paths set it true even when nothing was
    /// found.
    /// </summary>
    public bool chargementTermine;

    /// <summary>
    /// Current web request, kept so recupProgressChargement can read its progress and so it can be
    /// disposed before the next request or at destroy.
    /// </summary>
    private UnityWebRequest www;

    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Releases a request still held when the component is destroyed, even in the middle of a
    /// download.
    /// </summary>
    void OnDestroy () {
        www?.Dispose();
    }

    /// <summary>
    /// Picks the picture for a question block: when the block refers to a video, the first
    /// extract's image is used, otherwise the block's own image id or path; chargementTermine stays
    /// false until the chosen load returns.
    /// </summary>
    public IEnumerator chargementImageQuestion(DataBlock inDataBlock, Image inAfficheurImage = null, bool inMemoDansCache = false) {
        chargementTermine = false;
        ExtraitVideo extraitVideo = null;

        //Recup donnee video
        if (inDataBlock.idDonneeVideo != -1) {
            // Video record lookup order: the preloaded list, then the saved file in the animation
            // folder (not on WebGL), then a database read.
            DonneeVideo donneeVideo = DonneeVideo.recupDonneeVideoPrecharge(inDataBlock.idDonneeVideo);

            if (donneeVideo == null) {
                //Recuperation donnee Video sur le disque en prio
                if (!PlateformeUtilise.isWebGL() && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.nomDossierAnimationEnCours != "") {
                    string cheminDossierAnimation = saveOnDisk.recupCheminDoubleSlash(AnimationAutomate.nomDossierAnimationEnCours);
                    string cheminFichierDonneeVideo = cheminDossierAnimation + "/DonneeVideo" + inDataBlock.idDonneeVideo.ToString();
                    if (File.Exists(cheminFichierDonneeVideo)) {
                        donneeVideo = FonctionGeneral.lireObjetFichierTexte<DonneeVideo>(cheminFichierDonneeVideo);
                    }
                }

                if (donneeVideo == null) {
                    // Each database lookup adds a new LectureListBDD component to this GameObject
                    // and waits for its read to finish.
                    LectureListBDD lectureDonneeVideo = gameObject.AddComponent<LectureListBDD>();
                    yield return StartCoroutine(lectureDonneeVideo.lancerLecture("bibliotheque_video", inDataBlock.idDonneeVideo.ToString()));
                    try {
                        // Only the first JSON row is used; an empty result or unreadable JSON ends
                        // in the catch with donneeVideo left null.
                        donneeVideo = JsonUtility.FromJson<DonneeVideo>(lectureDonneeVideo.recupTableauJson()[0]);
                        if (donneeVideo != null) {
                            // Records read from the database are added to the preload list, so the
                            // next lookup of the same id skips the read.
                            DonneeVideo.listPreCharge.Add(donneeVideo);
                        }

                        FonctionDebug.Log("Chargement video ok : " + donneeVideo.legende);
                    } catch(Exception e) {
                        donneeVideo = null;
                    }
                }
            }

            if (donneeVideo != null) {
                // An empty extract list or a null first extract leaves extraitVideo null, so the
                // block's own image is loaded below.
                if (donneeVideo.listExtrait.Count > 0) {
                    if (donneeVideo.listExtrait[0] != null) {
                        extraitVideo = donneeVideo.listExtrait[0];
                    }
                }
            }
        }

        //Chargement de l'image
        if (extraitVideo != null) {
            // A library image id takes priority over the preview link; neither video path stores
            // the result in the cache, since false is passed.
            if (extraitVideo.idBibliImage != -1) {
                yield return StartCoroutine(chargementImage(extraitVideo.idBibliImage, "", "upload/Image/Question/",inAfficheurImage, false));
            } else {
                yield return StartCoroutine(chargementImage(-1, extraitVideo.lienServeurApercu, "upload/Video/ImagePreview/", inAfficheurImage, false));
            }
        } else {
            yield return StartCoroutine(chargementImage(inDataBlock.idDonneeImage, inDataBlock.cheminImage, "upload/Image/Question/", inAfficheurImage, inMemoDansCache));
        }
        chargementTermine = true;
    }

    /// <summary>
    /// A library id other than -1 wins; otherwise a non-empty name is loaded from the directory.
    /// With -1 and "" nothing is loaded and chargementTermine is not touched here.
    /// </summary>
    public IEnumerator chargementImage(int inIdDonneeImage, string inNomImage, string inRepertoireImage, Image inAfficheurImage, bool inMemoDansCache = false) {
        if (inIdDonneeImage != -1) {
            yield return StartCoroutine(chargementImageBiblio(inIdDonneeImage, inAfficheurImage, inMemoDansCache));
        } else if (inNomImage != "") {
            yield return StartCoroutine(chargementImageDansRepertoire(inNomImage, inRepertoireImage, inAfficheurImage, inMemoDansCache));
        }
    }

    /// <summary>
    /// Resolves the library record in the same order as video records (preloaded, disk, database),
    /// then loads the image it names.
    /// </summary>
    public IEnumerator chargementImageBiblio(int inId, Image inAfficheurImage = null, bool inMemoDansCache = false) {

        //Recuperation donnee image sur le disque en prio
        DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(inId);
        if (donneeImage == null ) {
            if (!PlateformeUtilise.isWebGL() && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.nomDossierAnimationEnCours != "") {
                string cheminDossierAnimation = saveOnDisk.recupCheminDoubleSlash(AnimationAutomate.nomDossierAnimationEnCours);
                string cheminFichierDonneeImage = cheminDossierAnimation + "/DonneeImage" + inId.ToString();
                if (File.Exists(cheminFichierDonneeImage)) {
                    donneeImage = FonctionGeneral.lireObjetFichierTexte<DonneeImage>(cheminFichierDonneeImage);
                }
            }

            if (donneeImage == null) {
                LectureListBDD lectureDonneeImage = gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureDonneeImage.lancerLecture("bibliotheque_image", inId.ToString()));
                try {
                    donneeImage = JsonUtility.FromJson<DonneeImage>(lectureDonneeImage.recupTableauJson()[0]);
                    FonctionDebug.Log("Recup donnee image ok : " + donneeImage.legende);
                } catch (Exception e) {
                    donneeImage = null;
                }
            }
            // Runs whether the record came from disk or the database, and also when both failed
            // and donneeImage is null.
            DonneeImage.ajoutDonneeImageAListePrecharge(donneeImage);
        }


        // With no record found nothing is loaded and chargementTermine keeps its previous value.
        if (donneeImage != null) {
            yield return StartCoroutine(chargementImageQuestion(donneeImage, inAfficheurImage, inMemoDansCache));
        }
    }

    /// <summary>
    /// Library images are fetched by the record's server-side name from the library image
    /// directory.
    /// </summary>
    public IEnumerator chargementImageQuestion(DonneeImage inDonnee, Image inAfficheurImage = null, bool inMemoDansCache = false) {
        yield return StartCoroutine(
        chargementImageDansRepertoire(inDonnee.nomServeur, "upload/Image/BibliothequeImage/", inAfficheurImage, inMemoDansCache));
    }

    /// <summary>
    /// Loads a named image: cache first, then the animation folder, then the server, and decodes
    /// the bytes into spriteRecuperee. An empty name skips all of this and only marks the load
    /// done.
    /// </summary>
    public IEnumerator chargementImageDansRepertoire(string inNomImage, string inRepertoireImage, Image inAfficheurImage = null, bool inMemoriseImageCache = false) {
        if(inNomImage != "") {
            // Cleared so bytes left from an earlier load are not decoded as this image.
            bytes = null;
            //Chargement de l'image dans le cache si existante
            Sprite spriteDansCache = PieceJointeLocal.recupImageAvecNom(inNomImage);
            spriteRecuperee = spriteDansCache;
            // A cached sprite is shown at once when there is a target Image; without one the
            // device file is still read, and the cached sprite is kept when there is none.
            if (spriteDansCache != null && inAfficheurImage) {
                inAfficheurImage.sprite = spriteDansCache;
                Debug.Log("Chargement de l'image dans le cache : " + inNomImage);
                yield break;
            } else {
                // An empty animation folder name skips the disk step entirely.
                if (AnimationAutomate.nomDossierAnimationEnCours != "") {
                    //Chargement de l'image sur le device sinon
                    string nomImageAvecExtensionPetite = inNomImage;
                    // A name that already holds the small extension is kept; any other name is
                    // rebuilt with it.
                    if (!nomImageAvecExtensionPetite.Contains(OptimisationImage.extensionImagePetite)) {
                        nomImageAvecExtensionPetite = OptimisationImage.recupNomImageAvecExtension(inNomImage, OptimisationImage.extensionImagePetite);
                    }

                    // The small variant is read first; the full-size file is read only when the
                    // small one is missing.
                    if (File.Exists(AnimationAutomate.nomDossierAnimationEnCours + "/" + nomImageAvecExtensionPetite)) {
                        bytes = File.ReadAllBytes(AnimationAutomate.nomDossierAnimationEnCours + "/" + nomImageAvecExtensionPetite);
                    } else if (File.Exists(AnimationAutomate.nomDossierAnimationEnCours + "/" + inNomImage)) {
                        bytes = File.ReadAllBytes(AnimationAutomate.nomDossierAnimationEnCours + "/" + inNomImage);
                    }
                    Debug.Log("Chargement de l'image sur le device : " + inNomImage);
                }

                // The server is contacted only when neither cache nor device gave anything and the
                // session is online. A cached sprite with no target Image keeps bytes null, so
                // spriteRecuperee stays the cached sprite.
                if (spriteDansCache == null && bytes == null && !InfoMC.sessionHorsLigne) {
                    Debug.Log("Chargement de l'image sur le serveur : " + inNomImage);

                    // URL is the server base address followed by directory and name; every
                    // directory passed in this class ends with "/".
                    yield return StartCoroutine(chargementTableauByteEnLigne(InfoGeneral.adresseServer + inRepertoireImage + inNomImage));
                }
                if (bytes != null) {
                    try {
                        // A decoding error is logged and leaves spriteRecuperee null without
                        // changing the target Image.
                        creationSpriteAvecBytes(bytes);

                        if(inAfficheurImage != null) {
                            inAfficheurImage.sprite = spriteRecuperee;
                        }

                        // Only freshly decoded sprites are cached; with the flag false the next
                        // call for this name reads the disk or server again.
                        if (inMemoriseImageCache) {
                            PieceJointeLocal.ajouterPieceJointe(inNomImage, spriteRecuperee, false);
                        }

                    } catch (Exception e) {
                        FonctionDebug.Log(e.ToString());
                        spriteRecuperee = null;
                    }
                }
            }
        }
        // Reached on every path except a cache hit with a target Image, which leaves through yield
        // break above.
        chargementTermine = true;
    }

    /// <summary>
    /// Builds spriteRecuperee from encoded image bytes; null input gives a null sprite.
    /// </summary>
    private void creationSpriteAvecBytes(byte[] inBytes) {
        if (inBytes != null) {

            TextureFormat typeFormat;
            if (PlateformeUtilise.isWebGL()) {
                typeFormat = TextureFormat.ASTC_RGB_12x12;
            } else {
                typeFormat = TextureFormat.RGBAFloat;
            }

            tailleTelecharge = bytes.Length;
            // LoadImage resizes the texture to the decoded image, so the 256 by 256 start size
            // does not limit the result.
            Texture2D texture = new Texture2D(256, 256, typeFormat, false);
            texture.filterMode = FilterMode.Trilinear;
            texture.LoadImage(inBytes);

            // The rect covers the whole texture, with its pivot at the bottom-left corner; a 640
            // by 480 image gives a 640 by 480 rect.
            Rect rect = new Rect(0, 0, 1, 1);
            rect.width = texture.width;
            rect.height = texture.height;

            spriteRecuperee = Sprite.Create(texture, rect, new Vector2(0, 0));
        } else {
            spriteRecuperee = null;
        }
    }

    /// <summary>
    /// Builds the URL from server address, directory and name, then runs the URL overload.
    /// </summary>
    public IEnumerator chargementImageEnLigne(string inRepertoireImage, string inNomImage,
        Image inAfficheurImage = null,Text inAfficheurTailleImage = null ) {
        yield return StartCoroutine(chargementImageEnLigne(InfoGeneral.adresseServer + inRepertoireImage + inNomImage,
             inAfficheurImage,inAfficheurTailleImage));
    }

    /// <summary>
    /// Downloads, decodes and shows the image, then marks done; when the download fails, bytes stay
    /// null, spriteRecuperee becomes null and a given target Image receives null.
    /// </summary>
    public IEnumerator chargementImageEnLigne(string inUrlImage,
        Image inAfficheurImage = null, Text inAfficheurTailleImage = null) {
        yield return StartCoroutine(chargementTableauByteEnLigne(inUrlImage));
        creationSpriteAvecBytes(bytes);
        affichageImageEtTailleImage(inAfficheurImage, inAfficheurTailleImage);
        chargementTermine = true;
    }

    /// <summary>
    /// Kilobytes use integer division: 15360 bytes shows "15 ko", anything under 1000 bytes "0 ko".
    /// </summary>
    private void affichageImageEtTailleImage(Image inAfficheurImage = null, Text inAfficheurTailleImage = null) {
        if (inAfficheurImage != null) {
            inAfficheurImage.sprite = spriteRecuperee;
        }
        if (inAfficheurTailleImage != null) {
            inAfficheurTailleImage.text = (tailleTelecharge / 1000).ToString() + " ko";
        }
    }

    /// <summary>
    /// Tries device folder plus name, then the name as a path, then the server when online. Offline
    /// with no file leaves spriteRecuperee null and chargementTermine unchanged.
    /// </summary>
    public IEnumerator chargementImageFlexible(string inRepertoireImageDevice, string inRepertoireImageEnLigne, string inNomImage,
        Image inAfficheurImage = null, Text inAfficheurTailleImage = null) {
        spriteRecuperee = null;

        // With an empty device folder the bare name is not tested here; it is tested as a path in
        // the next branch.
        if (inRepertoireImageDevice != "" && File.Exists(inRepertoireImageDevice + inNomImage)) {
            chargementImageSurDevice(inRepertoireImageDevice, inNomImage,
                inAfficheurImage, inAfficheurTailleImage);
        } else if (File.Exists(inNomImage)) {
            chargementImageSurDevice(inNomImage,
                inAfficheurImage, inAfficheurTailleImage);
        } else {
            if (!InfoMC.sessionHorsLigne) {
                yield return StartCoroutine(chargementImageEnLigne(inRepertoireImageEnLigne, inNomImage, inAfficheurImage, inAfficheurTailleImage));
            }
        }
    }

    /// <summary>
    /// Single path or URL: an existing local file is read, otherwise it is downloaded when the
    /// session is online.
    /// </summary>
    public IEnumerator chargementImageFlexibleUrl(string inUrlImage, Image inAfficheurImage = null, Text inAfficheurTailleImage = null) {
        spriteRecuperee = null;
        FonctionDebug.Log("Chargement image : " + inUrlImage);
        if (File.Exists(inUrlImage)) {
            chargementImageSurDevice(inUrlImage,
                inAfficheurImage, inAfficheurTailleImage);
        } else {
            if (!InfoMC.sessionHorsLigne) {
                yield return StartCoroutine(chargementImageEnLigne(inUrlImage, inAfficheurImage, inAfficheurTailleImage));
            }
        }
    }
    /// <summary>
    /// When the URL lacks the small extension, that variant is requested first and the plain URL
    /// only if it failed.
    /// </summary>
    private IEnumerator chargementTableauByteEnLigne(string inUrl) {
        spriteRecuperee = null;
        bytes = null;

        www = null;

        string cheminImageServeur = inUrl;

        string cheminImageServeurAvecExtensionPetite = cheminImageServeur;

        if (!cheminImageServeurAvecExtensionPetite.Contains(OptimisationImage.extensionImagePetite)) {
            cheminImageServeurAvecExtensionPetite = OptimisationImage.recupNomImageAvecExtension(
            cheminImageServeur, OptimisationImage.extensionImagePetite);
            //Chargement de l'image avec extension petite
            yield return StartCoroutine(chargementTableauByteAvecCheminServeur(cheminImageServeurAvecExtensionPetite));
            if (bytes == null) {
                FonctionDebug.Log("Chargement image avec extension fail : " + cheminImageServeurAvecExtensionPetite +
            "\nChargement image sans extension : " + cheminImageServeur);
            }
        }

        // Also the only request for URLs that already contain the small extension.
        if (bytes == null) {
            //Chargement de l'image sans extension sinon
            yield return StartCoroutine(chargementTableauByteAvecCheminServeur(cheminImageServeur));
        }

    }

    /// <summary>
    /// Sends a GET for the path and buffers the whole body; a network or HTTP error leaves bytes
    /// null.
    /// </summary>
    private IEnumerator chargementTableauByteAvecCheminServeur(string inCheminServeur) {
        // The previous request is released when a new one replaces it, the last one at destroy.
        www?.Dispose();
        www = new UnityWebRequest(inCheminServeur);
        DownloadHandlerBuffer downloadHandler = new DownloadHandlerBuffer();
        www.downloadHandler = downloadHandler;

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError) {
            FonctionDebug.Log(www.error);
            bytes = null;
        } else {
            bytes = www.downloadHandler.data;
        }
    }

    /// <summary>
    /// Progress of the current request from 0 to 100, so 0.42 gives 42; returns 0 before any
    /// request.
    /// </summary>
    public float recupProgressChargement() {
        if (www != null) {
            return www.downloadProgress * 100;
        }
        return 0;
    }

    /// <summary>
    /// A cached sprite for the name is shown and returned at once; otherwise folder/name is read,
    /// and a decoded sprite is cached under the bare name, so later calls with that name hit the
    /// cache whatever the folder.
    /// </summary>
    public void chargementImageSurDevice(string inRepertoireSurDevice, string inNomImage,
        Image inAfficheurImage = null, Text inAfficheurTailleImage = null) {

        spriteRecuperee = null;

        spriteRecuperee = PieceJointeLocal.recupImageAvecNom(inNomImage);
        if (spriteRecuperee != null) {
            FonctionDebug.Log("Chargement de l'image dans le cache : " + inNomImage);
            if (inAfficheurImage != null) {
                inAfficheurImage.sprite = spriteRecuperee;
            }
            chargementTermine = true;
            return;
        }

        chargementImageSurDevice(inRepertoireSurDevice + "/" + inNomImage,
        inAfficheurImage, inAfficheurTailleImage);

        if (spriteRecuperee != null) {
            PieceJointeLocal.ajouterPieceJointe(inNomImage, spriteRecuperee,false);
        }
    }

    /// <summary>
    /// A missing path is retried as its small-extension variant; chargementTermine is set even when
    /// neither file exists.
    /// </summary>
    public void chargementImageSurDevice(string inCheminImage,
         Image inAfficheurImage = null, Text inAfficheurTailleImage = null) {

        FonctionDebug.Log("Chargement de l'image sur le device : " + inCheminImage);

        if (!File.Exists(inCheminImage)) {
            inCheminImage = OptimisationImage.recupNomImageAvecExtension(inCheminImage, OptimisationImage.extensionImagePetite);
        }


        if (File.Exists(inCheminImage)) {
            bytes = File.ReadAllBytes(inCheminImage);
            if (bytes != null) {
                creationSpriteAvecBytes(bytes);
                affichageImageEtTailleImage(inAfficheurImage, inAfficheurTailleImage);
            }
        }
        chargementTermine = true;
    }

}
