/*
 * Sends a ticket as JSON, with its ID and the sender's level, to the script whose path
 * InfoOM.scriptAjoutModifTicket holds. The reply stays in retourPhp for the caller to read once
 * the coroutine ends.
 */
using System.Collections;
using UnityEngine;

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
        // Emptied first, so an earlier reply is not read as this one's.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inTicket.ID.ToString());
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inTicket));
        monFormulaire.AddField("niveauUtilisateur", inNiveauUtilisateur.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD(InfoOM.scriptAjoutModifTicket, monFormulaire, r => retourPhp = r));
    }
}
