/*
 * Posts a comment read for a comma-separated list of user IDs to the script named by
 * InfoOM.scriptLireCommentaireVsListIdUser. It keeps the raw reply in retourPhp for
 * recupTableauJson to split into one JSON text per row.
 */
using System.Collections;
using UnityEngine;

/**
*       LectureListCommentaireVsListIdUserBDD
*   Lit les commentaires (et notes) ecrits par une liste d'utilisateurs ("3" ou "3,5,9")
*/

public class LectureListCommentaireVsListIdUserBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator lancerLecture(string inNomTable, string inListIdUser)
    {
        // Reset so that a failed post leaves an empty reply.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("listIdUser", inListIdUser);
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD(InfoOM.scriptLireCommentaireVsListIdUser, monFormulaire, r => retourPhp = r));
    }

    public string[] recupTableauJson()
    {
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
