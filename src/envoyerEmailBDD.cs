/*
 * Sends emails by posting form fields to server-side scripts and records whether the request went
 * through. Each coroutine builds a WWWForm, posts it to the server address followed by one script
 * path, logs the response text, sets envoiOK from the request error and disposes the request. A
 * caller yields the coroutine to completion and then reads envoiOK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gere l'envoi à Pelradex du code parrain quand le filleul a fini le défi
/// </summary>
public class envoyerEmailBDD : MonoBehaviour {
    public static string emailClient = "";
    // False when the last send failed (network or server error).
    public bool envoiOK;

    /// <summary>
    /// Script paths relative to InfoGeneral.adresseServer; each method below posts to exactly one
    /// of them.
    /// </summary>
    const string scriptEnvoyerEmailDemandeDocument = "ModuleDeConnexion/scriptPhp/nouveauDemandeDocumentParMailBDD.php";
    const string scriptEnvoyerEmailReponseCommentairePelradex = "ModuleDeConnexion/scriptPhp/reponsePelradexCommentaireParMailBDD.php";
    const string scriptEnvoyerEmailParrainagePelradex = "scriptEnvoiMail/EnvoiDemandeParrainageParMailBDD.php";
    const string scriptEnvoyerEmailParrainageDefiPelradex = "scriptEnvoiMail/EnvoiDemandeParrainageDefiParMailBDD.php";
    const string scriptEnvoyerEmailStandard = "scriptEnvoiMail/EnvoiEmailStandardBDD.php";


    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Posts a document request; only the subject is passed through
    /// FonctionGeneral.majusculeSansAccents, the other fields go as given.
    /// </summary>
    public IEnumerator envoyerEmailDemandeDocument(string inEmailClient, string inEmailPelradex,
        string inSujet, string inMessage) {

        WWWForm lForm = new WWWForm();

        lForm.AddField("EMAIL_CLIENT", inEmailClient);
        lForm.AddField("EMAIL_PELRADEX", inEmailPelradex);
        lForm.AddField("SUJET", FonctionGeneral.majusculeSansAccents(inSujet));
        lForm.AddField("MESSAGE", inMessage);

        FonctionDebug.Log("envoi email sur " + inEmailClient);

        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailDemandeDocument, lForm);

        // Resumes once the request has finished, whether it succeeded or failed.
        yield return w;

        FonctionDebug.Log(w.text);
        // Success depends only on the request error, not on what the response text says.
        envoiOK = w.error == null;
        // Disposed only after text and error have been read from it.
        w.Dispose();
    }

    /// <summary>
    /// Posts a reply to a client's comment; date and note are sent as the strings passed in, with
    /// no formatting.
    /// </summary>
    public IEnumerator envoyerEmailReponseCommentairePelradex(string inNomAnimation, string inDateCommentaire
        , string inEmailClient, string inNoteClient, string inCommentaireClient
        , string inEmailPelradex, string inReponsePelradex) {
        WWWForm lForm = new WWWForm();

        lForm.AddField("NOM_ANIMATION", inNomAnimation);
        lForm.AddField("DATE_COMMENTAIRE", inDateCommentaire);
        lForm.AddField("EMAIL_CLIENT", inEmailClient);
        lForm.AddField("NOTE_CLIENT", inNoteClient);
        lForm.AddField("COMMENTAIRE_CLIENT", inCommentaireClient);
        lForm.AddField("EMAIL_PELRADEX", inEmailPelradex);
        lForm.AddField("REPONSE_PELRADEX", inReponsePelradex);

        FonctionDebug.Log("envoi email sur " + inEmailClient);

        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailReponseCommentairePelradex, lForm);
        yield return w;

        FonctionDebug.Log(w.text);
        envoiOK = w.error == null;
        w.Dispose();
    }

    /// <summary>
    /// Sends the eight sponsorship values under their form keys; the order of AddField calls
    /// differs from the parameter order, which does not matter since fields are matched by key.
    /// </summary>
    public IEnumerator envoyerEmailParrainageClassique(string inNomPrenomFilleul, string inEmailFilleul, string inEmailParrain,
        string inCodeParrainage, string inNomParrain, string inEtablissementFilleul ,string inVilleEtablissementFilleul, string inEtablissementParrain) {
        WWWForm lForm = new WWWForm();

        lForm.AddField("NOM_PRENOM_FILLEUL", inNomPrenomFilleul);
        lForm.AddField("EMAIL_FILLEUL", inEmailFilleul);
        lForm.AddField("EMAIL_PARRAIN", inEmailParrain);
        lForm.AddField("CODE_PARRAINAGE", inCodeParrainage);
        lForm.AddField("NOM_PARRAIN", inNomParrain);
        lForm.AddField("ETABLISSEMENT_PARRAIN", inEtablissementParrain);
        lForm.AddField("ETABLISSEMENT_FILLEUL", inEtablissementFilleul);
        lForm.AddField("VILLE_ETABLISSEMENT_FILLEUL", inVilleEtablissementFilleul);

        FonctionDebug.Log("envoi email sur " + inEmailFilleul);

        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailParrainagePelradex, lForm);
        yield return w;

        FonctionDebug.Log(w.text);
        envoiOK = w.error == null;
        w.Dispose();
    }

    /// <summary>
    /// Same fields and keys as envoyerEmailParrainageClassique, posted to the challenge sponsorship
    /// script instead.
    /// </summary>
    public IEnumerator envoyerEmailParrainageDefi(string inNomPrenomFilleul, string inEmailFilleul, string inEmailParrain,
        string inCodeParrainage, string inNomParrain, string inEtablissementFilleul, string inVilleEtablissementFilleul, string inEtablissementParrain) {
        WWWForm lForm = new WWWForm();

        lForm.AddField("NOM_PRENOM_FILLEUL", inNomPrenomFilleul);
        lForm.AddField("EMAIL_FILLEUL", inEmailFilleul);
        lForm.AddField("EMAIL_PARRAIN", inEmailParrain);
        lForm.AddField("CODE_PARRAINAGE", inCodeParrainage);
        lForm.AddField("NOM_PARRAIN", inNomParrain);
        lForm.AddField("ETABLISSEMENT_PARRAIN", inEtablissementParrain);
        lForm.AddField("ETABLISSEMENT_FILLEUL", inEtablissementFilleul);
        lForm.AddField("VILLE_ETABLISSEMENT_FILLEUL", inVilleEtablissementFilleul);

        FonctionDebug.Log("envoi email sur " + inEmailFilleul);

        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailParrainageDefiPelradex, lForm);
        yield return w;

        FonctionDebug.Log(w.text);
        envoiOK = w.error == null;
        w.Dispose();
    }

    /// <summary>
    /// inListeEmailCopie is a single string sent unchanged in one field; any splitting into
    /// addresses happens outside this method.
    /// </summary>
    public IEnumerator envoyerEmailStandard(string inEmailDestinataire, string inListeEmailCopie, string inEmailPelradex,
        string inSujetEmail, string inCorpEmail) {
        WWWForm lForm = new WWWForm();

        lForm.AddField("EMAIL_DESTINATAIRE", inEmailDestinataire);
        lForm.AddField("LISTE_EMAIL_COPIE", inListeEmailCopie);
        lForm.AddField("EMAIL_PELRADEX", inEmailPelradex);
        lForm.AddField("SUJET_EMAIL", inSujetEmail);
        lForm.AddField("CORP_EMAIL", inCorpEmail);

        FonctionDebug.Log("envoi email sur " + inEmailDestinataire);

        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailStandard, lForm);
        yield return w;

        FonctionDebug.Log(w.text);
        envoiOK = w.error == null;
        w.Dispose();
    }
}
