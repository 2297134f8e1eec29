/*
 * Edits the tool held in InfoOM.outilEnEdition, which the list scene sets to either a clicked tool
 * or a new one. Start copies the tool's fields into the inputs. On save, the three numeric inputs
 * are checked first, then the form values are written back into the same static object. A
 * coroutine then uploads the image, stores the returned server file name, writes the tool as JSON
 * to the "outils" table and returns to the list. Because the tool is changed in place, its new
 * values stay in InfoOM even if the write fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GO_EditOutil : MonoBehaviour
{
    public InputField saisiNom;
    public InputField saisiNomPremiereScene;
    public InputField saisiDescription;
    public RechercherImagePC rechercheImage;
    public Toggle saisiPublic;
    public Toggle saisiActif;
    public InputField saisiVersion;
    public InputField saisiNiveauUtilisateur;
    public InputField saisiNiveauExperience;

    public DialogueModaleLauncher dialog;

    AjouterCaseBDD ajouterOutilBDD;
    UploadImageToServer uploadImageToServer;



    void Awake()
    {
        ajouterOutilBDD = gameObject.AddComponent<AjouterCaseBDD>();
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
    }
    void Start()
    {
        saisiNom.text = InfoOM.outilEnEdition.nom;
        saisiNomPremiereScene.text = InfoOM.outilEnEdition.nomPremiereSceneOutil;
        saisiDescription.text = InfoOM.outilEnEdition.description;
        // The image picker is only set up when the tool already has an image link, so a new tool
        // starts with an empty picker.
        if(InfoOM.outilEnEdition.lienImage != "")
        {
            rechercheImage.initialisation("upload/Image/Formulaire/", InfoOM.outilEnEdition.lienImage);
        }
        
        saisiPublic.isOn = InfoOM.outilEnEdition.outilPublic;
        saisiActif.isOn = InfoOM.outilEnEdition.actif;
        saisiVersion.text = InfoOM.outilEnEdition.version.ToString();
        saisiNiveauUtilisateur.text = InfoOM.outilEnEdition.niveauUtilisateur.ToString();
        saisiNiveauExperience.text = InfoOM.outilEnEdition.niveauExperience.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("GO_ChoixOutil");
    }
    public void clicEnregistrer()
    {
        // The checks stop at the first failure. For example, a version of "1.2" or "" fails
        // int.TryParse, so only the message appears and the tool is left unchanged.
        if (!int.TryParse(saisiVersion.text, out int version) || !int.TryParse(saisiNiveauUtilisateur.text, out int niveauUtilisateur) || !int.TryParse(saisiNiveauExperience.text, out int niveauExperience))
        {
            dialog.Open("Veuillez entrer des nombres pour la version et les niveaux", () => { return; });
            return;
        }
        // This message opens without a callback and is not closed here; the scene change at the
        // end of the save coroutine ends it.
        dialog.Open("Enregistrement de l'outil en cours");

        // The inputs are copied into the shared object only after all three numbers have parsed,
        // so a rejected save changes nothing.
        InfoOM.outilEnEdition.nom = saisiNom.text;
        InfoOM.outilEnEdition.nomPremiereSceneOutil = saisiNomPremiereScene.text;
        InfoOM.outilEnEdition.description = saisiDescription.text;
        InfoOM.outilEnEdition.outilPublic = saisiPublic.isOn;
        InfoOM.outilEnEdition.actif = saisiActif.isOn;
        InfoOM.outilEnEdition.version = version;
        InfoOM.outilEnEdition.niveauUtilisateur = niveauUtilisateur;
        InfoOM.outilEnEdition.niveauExperience = niveauExperience;

        StartCoroutine(envoyerNouveauOutil());
    }

    IEnumerator envoyerNouveauOutil()
    {
        // The current server image name, the local path from the picker, the target folder and a
        // size value are passed, and the upload is awaited before anything else runs.
        yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal(InfoOM.outilEnEdition.lienImage, rechercheImage.obtenirUrlImage(), "upload/Image/Formulaire/", true, 200000d));
        // The image name must be stored before ToJson below, so the saved JSON points to the
        // uploaded file.
        InfoOM.outilEnEdition.lienImage = uploadImageToServer.obtenirNomImageServeur();
        // The whole tool goes in as JSON under its ID. Version, active and public flags and the
        // two levels are also passed as separate arguments.
        yield return StartCoroutine(ajouterOutilBDD.ecrireDansBDD("outils", InfoOM.outilEnEdition.ID, JsonUtility.ToJson(InfoOM.outilEnEdition),
														        InfoOM.outilEnEdition.version, InfoOM.outilEnEdition.actif,  InfoOM.outilEnEdition.outilPublic, 
														        InfoOM.outilEnEdition.niveauUtilisateur,InfoOM.outilEnEdition.niveauExperience));
        // Returning to the list scene makes it read the table again, so the list shows what was
        // just written.
        SceneControllerLauncher.loadByName("GO_ChoixOutil");
    }
}
