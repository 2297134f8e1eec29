using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       Mc_ModifierUtilisateurBDD
*   Enregistre les modifications d'un utilisateur existant
*/

public class Mc_ModifierUtilisateurBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour : "modification réussie"
    public IEnumerator envoyerModifUtilisateurBDD(Utilisateur inUtilisateur, string inNomTable)
    {
        retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inUtilisateur));
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/modifierUtilisateurBDD.php", monFormulaire))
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
