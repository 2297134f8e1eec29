/*
 * Sends a gazette-to-PDF request to a server-side PHP script, run as a coroutine. The three JSON
 * strings and a table name are posted together with the database connection fields from
 * InfoGeneral. The reply body is stored in retourServeur, which the caller reads once the
 * coroutine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;

public class CreationPDFGazetteBDD : MonoBehaviour
{

    public IEnumerator envoyerCreationGazette(String inObjetJsonGazette, String inObjetEtablissement, String inObjetGazettePelradex,string inNomDelaTable)
    {
        // Reset first so a caller never reads the reply left over from an earlier request.
        retourServeur = "";
        yield return null;
        WWWForm creationGazette = new WWWForm();
        creationGazette.AddField("OBJET_GAZETTE_ETABLISSEMENT", inObjetJsonGazette);
        creationGazette.AddField("OBJET_ETABLISSEMENT", inObjetEtablissement);
        creationGazette.AddField("OBJET_GAZETTE_PELRADEX", inObjetGazettePelradex);
        creationGazette.AddField("nomTable", inNomDelaTable);

        creationGazette.AddField("nomServeur", InfoGeneral.nomServerDb);
        creationGazette.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        creationGazette.AddField("motDePasse", InfoGeneral.mdpBdd);
        creationGazette.AddField("nomBdd", InfoGeneral.nomBdd);

        // The script path is appended to InfoGeneral.adresseServer, so that address must end with
        // a separator.
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + scriptCreationGazettePDF, creationGazette))
        {
            yield return www.SendWebRequest();

            // On failure the body is still copied into retourServeur, so its content alone does
            // not show whether the request succeeded; the error is only logged.
            if (www.result != UnityWebRequest.Result.Success)
            {
                retourServeur = www.downloadHandler.text;
                FonctionDebug.Log(www.error);
            }
            else
            {
                FonctionDebug.Log("Creation PDF : " + www.downloadHandler.text);
                retourServeur = www.downloadHandler.text;
            }
        }
    }
    public const string localisationScriptCreationPDF = "scriptCreationPDF/";
    public const string scriptCreationGazettePDF = "scriptCreationPDF/creationGazettePdfBDD7.php";
    public string retourServeur = "";
}
