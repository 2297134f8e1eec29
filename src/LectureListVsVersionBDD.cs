/*
 * Posts a read of the rows of one table that match a version string, and keeps the raw reply in
 * retourPhp for recupTableauJson to split.
 */
using System.Collections;
using UnityEngine;

/**
*       LectureListVsVersionBDD
*   Lit les lignes d'une table dont la colonne version vaut la valeur demandee
*/

public class LectureListVsVersionBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    public IEnumerator lancerLecture(string inNomTable, string inVersion)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        // Sent exactly as given, without trimming or checking, so the caller decides its exact
        // text.
        monFormulaire.AddField("version", inVersion);
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommun/lectureListVsVersionBDD.php", monFormulaire, r => retourPhp = r));
    }

    public string[] recupTableauJson()
    {
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
