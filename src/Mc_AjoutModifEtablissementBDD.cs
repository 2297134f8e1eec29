using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       Mc_AjoutModifEtablissementBDD
*   Ajoute un etablissement (ID -1) ou enregistre ses modifications
*/

public class Mc_AjoutModifEtablissementBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour (aussi dans InfoMC.retourServer) : "modifie"
    public IEnumerator envoyerAjoutModifEtablissementBDD(Etablissement inEtablissement, string inNomTable)
    {
        retourServer = "";
        InfoMC.retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inEtablissement));
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/ajoutModifEtablissementBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourServer = www.downloadHandler.text;
                InfoMC.retourServer = retourServer;
            }
        }
    }
}
