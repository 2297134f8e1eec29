using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       AjouterObjetJsonBDD
*   Envoie un objet json a un script de la bdd qui l'ajoute dans une table
*/

public class AjouterObjetJsonBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       ecrireDansBDD(string, string, string)
    *   poste nomTable et OBJET_UNITY au script; retour du serveur "ajout reussi"
    */
    public IEnumerator ecrireDansBDD(string inScriptPhp, string inNomTable, string inObjetJson)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", inObjetJson);
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + inScriptPhp, monFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourPhp = www.downloadHandler.text ?? "";
            }
        }
    }

    public bool enregistrementOK()
    {
        return retourPhp == "ajout reussi";
    }
}
