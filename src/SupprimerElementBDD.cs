using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       SupprimerElementBDD
*   Supprime une ligne d'une table de la bdd
*/

public class SupprimerElementBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       supprimerDansBDD(string, int)
    *   retour du serveur "suppression reussie"
    */
    public IEnumerator supprimerDansBDD(string inNomTable, int inId)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inId.ToString());
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/supprimerElementBDD.php", monFormulaire))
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
        return retourPhp == "suppression reussie";
    }
}
