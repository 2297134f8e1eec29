using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       AjoutModifierTicketBDD
*   Ajoute un ticket (ID -1) ou enregistre ses modifications
*/

public class AjoutModifierTicketBDD : MonoBehaviour
{
    public string retourPhp = "";

    // retour : l'ID du ticket enregistre
    public IEnumerator ecrireDansBDD(string inNomTable, Ticket inTicket, int inNiveauUtilisateur)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inTicket.ID.ToString());
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inTicket));
        monFormulaire.AddField("niveauUtilisateur", inNiveauUtilisateur.ToString());
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + InfoOM.scriptAjoutModifTicket, monFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourPhp = www.downloadHandler.text;
            }
        }
    }
}
