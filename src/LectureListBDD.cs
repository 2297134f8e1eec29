/*
 * Posts a read by ID list through LectureBDD.posterFormulaireBDD and keeps the raw reply in
 * retourPhp. Callers yield on one of the two lancerLecture overloads, then split the reply with
 * recupTableauJson.
 */
using System.Collections;
using UnityEngine;

/**
*       LectureListBDD
*   Lit les lignes d'une table dont l'ID est dans une liste ("3" ou "3,5,9")
*/

public class LectureListBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Unlike LectureBDD.lancerLecture, lectureComplete defaults to false here; the flag is sent as
    /// "1" or "0".
    /// </summary>
    public IEnumerator lancerLecture(string inNomTable, string inListId, bool inLectureComplete = false, string inCondition = "")
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("listId", inListId);
        monFormulaire.AddField("lectureComplete", inLectureComplete ? "1" : "0");
        monFormulaire.AddField("condition", inCondition);
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommun/lectureListBDD.php", monFormulaire, r => retourPhp = r));
    }

    /// <summary>
    /// Lit les lignes dont l'ID est dans la liste.
    /// </summary>
    public IEnumerator lancerLecture(string inNomTable, System.Collections.Generic.List<string> inListId, bool inLectureComplete = false, string inCondition = "")
    {
        // Joins the IDs with commas, so a list of "3", "5" and "9" is sent as "3,5,9"; an empty
        // list sends an empty string.
        yield return StartCoroutine(lancerLecture(inNomTable, string.Join(",", inListId), inLectureComplete, inCondition));
    }

    public string[] recupTableauJson()
    {
        // Gives an empty array when the post failed, since retourPhp then stays "".
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
