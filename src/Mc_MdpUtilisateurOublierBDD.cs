using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       Mc_MdpUtilisateurOublierBDD
*   Demande au serveur d'envoyer un nouveau mot de passe par email (script donne par l'appelant)
*/

public class Mc_MdpUtilisateurOublierBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour : "mail envoye", ou "email inconnu"
    public IEnumerator envoyerEmailUtilisateur(Mc_ObjetLogin inLogin, string inAdresseScript)
    {
        retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inLogin));
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(inAdresseScript, monFormulaire))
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
