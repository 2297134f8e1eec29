using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       Mc_RecupUtilisateurVsEmail
*   Lit l'utilisateur qui a cet email
*/

public class Mc_RecupUtilisateurVsEmail : MonoBehaviour
{
    public string retourServer = "";

    // retour : l'utilisateur en json, ou "email inconnu"
    public IEnumerator envoyerEmailUtilisateur(string inEmail, string inNomTable)
    {
        retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("email", inEmail);
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/recupUtilisateurVsEmailBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourServer = www.downloadHandler.text;
            }
        }
    }
}
