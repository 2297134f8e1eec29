/*
 * Lets a moderator turn family access on or off for the establishment in
 * InfoOM.etablissementEnModeration and set its latitude and longitude. init takes the dialog and
 * loading popup from the calling moderation script and fills the panel. Saving checks both
 * coordinates, then posts the establishment as JSON to a separate family database script, and
 * treats any reply other than exactly "OK" as a failure. On success, the calling script's toggle
 * is set to match and that script's own save is called, so both records agree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class OM_ModificationPelradexFamilleEtablissement : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject ensembleVisible;
    public Text nomEtablissementAffiche;
    public Toggle choixActivationAccesFamille;
    public InputField choixLatitude, choixLongitude;
    public InputField urlModeFamilleEtablissement;

    private OM_ModerationEtablissment scriptModerationEtablissment;
    private DialogueModaleLauncher dialog;
    private PopupChargement popupChargement;

    Etablissement etablissementEnModeration;

    void Awake()
    {
        ensembleVisible.SetActive(false);
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(OM_ModerationEtablissment inScriptModerationEtablissment)
    {
        scriptModerationEtablissment = inScriptModerationEtablissment;
        dialog = inScriptModerationEtablissment.dialog;
        popupChargement = inScriptModerationEtablissment.popupChargement;
        ensembleVisible.SetActive(true);

        // This works on the same object as InfoOM, so the changes below also reach the moderation
        // scene that holds it.
        etablissementEnModeration = InfoOM.etablissementEnModeration;

        ensembleVisible.SetActive(true);
        nomEtablissementAffiche.text = etablissementEnModeration.raisonSocial;
        choixActivationAccesFamille.isOn = etablissementEnModeration.facturation.accesPelradexFamille;
        choixLatitude.text = etablissementEnModeration.latitude;
        choixLongitude.text = etablissementEnModeration.longitude;
        // The family link shown is a fixed base address with the establishment ID appended as a
        // query value.
        urlModeFamilleEtablissement.text = "https://portal.example/?e="+ etablissementEnModeration.ID;
    }

    public void clicModifier()
    {
        StartCoroutine(enregistrerModificationModeFamille());
    }

    bool erreurEnregistrement;
    IEnumerator enregistrerModificationModeFamille()
    {
        popupChargement.Open();
        // Waits one frame after opening the loading popup before checking the fields.
        yield return null;
        // An empty latitude or longitude stops the save before anything changes, and the popup is
        // closed.
        if(choixLatitude.text == "" || choixLongitude.text == "")
        {
            dialog.Open("Vous devez choisir la latitude et la longitude de l'établissement.", () => { }, "OK");
            popupChargement.ClosePanel();
            yield break;
        }

        etablissementEnModeration.facturation.accesPelradexFamille = choixActivationAccesFamille.isOn;
        // A decimal comma is changed to a dot, so "45,76" is stored as "45.76".
        etablissementEnModeration.latitude = choixLatitude.text.Replace(",", ".");
        etablissementEnModeration.longitude = choixLongitude.text.Replace(",", ".");

        yield return StartCoroutine(ajoutModifObjetJSONwivyFamille(JsonUtility.ToJson(etablissementEnModeration), "etablissement"));
        if (erreurEnregistrement)
        {
            // "Réessayer" runs this whole coroutine again, so the fields are checked again and the
            // same values are sent again.
            dialog.Open("Erreur dans l'enregistrement de l'etablissement dans la BDD Famille.", () => { StartCoroutine(enregistrerModificationModeFamille()); },"Réessayer",
                                                                                                         () => { }, "Annuler");
            popupChargement.ClosePanel();
            yield break;
        }

        ensembleVisible.SetActive(false);
        popupChargement.ClosePanel();

        // The caller's toggle is updated before its save is called, so that save uses the new
        // family-access value.
        scriptModerationEtablissment.clientPelradexFamille.isOn = etablissementEnModeration.facturation.accesPelradexFamille;
        scriptModerationEtablissment.clicEnregistrer();
    }

    public void clicAnnuler()
    {
        ensembleVisible.SetActive(false);
    }

    #region FONCTION DE MODIFEICATION DE LA BDD PELRADEX FAMILLE
    IEnumerator ajoutModifObjetJSONwivyFamille(string inObjetJSON, string inNomTable)
    {
        // The shared error flag is cleared on each attempt, so a failure from an earlier attempt
        // cannot block a later success.
        erreurEnregistrement = false;
        WWWForm form = new WWWForm();

        // The form carries the object's JSON, the fields naming the target database, and the table
        // name.
        form.AddField("OBJET_UNITY", inObjetJSON);
        form.AddField("nomServeur", "db-host.example");
        form.AddField("nomUtilisateur", "db_account_placeholder");
        form.AddField("motDePasse", "DB_PASSWORD_PLACEHOLDER");
        form.AddField("nomBdd", "db_account_placeholder");
        form.AddField("nomTable", inNomTable);

        FonctionDebug.Log("Utilisation de https://portal.example/" + InfoPelradexFamille.scriptEnregistrementObjetUnityBDD + " sur db-host.example");
        using (UnityWebRequest www = UnityWebRequest.Post("https://portal.example/" + InfoPelradexFamille.scriptEnregistrementObjetUnityBDD, form))
        {
            // The request is fully sent and its reply received before the reply is checked.
            yield return www.SendWebRequest();

            yield return StartCoroutine(envoiDemandeTransfertFichier(www));
        }
    }
    IEnumerator envoiDemandeTransfertFichier(UnityWebRequest w)
    {
        yield return w;

        // Three cases set the error flag: a request that did not succeed, a null reply text, and
        // any reply other than exactly "OK", which is also logged.
        if (w.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("ERREUR PHP: " + w.error);
            erreurEnregistrement = true;
        }
        else
        {
            if (w.downloadHandler.text == null)
            {
                Debug.Log("ERREUR PHP: pas de retour");
                erreurEnregistrement = true;
            }

            else
            {
                if (w.downloadHandler.text != "OK")
                {
                    erreurEnregistrement = true;
                    Debug.Log(w.downloadHandler.text);
                }
            }
        }
    }
    #endregion
}
