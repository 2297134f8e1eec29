using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       Mc_CreerNouvelUtilisateurBDD
*   Cree le compte d'un nouvel utilisateur
*/

public class Mc_CreerNouvelUtilisateurBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour (aussi dans InfoMC.retourServer) : le nouvel utilisateur en json {"ID":..., avec son mot de passe provisoire}, ou "mail existe"
    public IEnumerator envoyerUtilisateurBDD(Utilisateur inUtilisateur, string inNomTable)
    {
        retourServer = "";
        InfoMC.retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inUtilisateur));
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/creerNouvelUtilisateurBDD.php", monFormulaire))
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
