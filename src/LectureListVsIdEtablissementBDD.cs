/*
 * Posts a read of one table filtered by establishment ID and keeps the raw reply in retourPhp.
 * Callers yield on lancerLecture, then call recupTableauJson.
 */
using System.Collections;
using UnityEngine;

/**
*       LectureListVsIdEtablissementBDD
*   Lit les lignes d'une table dont l'objet a cet idEtablissement
*/

public class LectureListVsIdEtablissementBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator lancerLecture(string inNomTable, int inIdEtablissement)
    {
        // Reset first: if the post fails, retourPhp stays "" and recupTableauJson returns an empty
        // array instead of an earlier reply.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("idEtablissement", inIdEtablissement.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommun/lectureListVsIdEtablissementBDD.php", monFormulaire, r => retourPhp = r));
    }

    public string[] recupTableauJson()
    {
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
