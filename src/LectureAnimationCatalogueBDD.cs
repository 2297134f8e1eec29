/*
 * Posts the catalogue read request through LectureBDD.posterFormulaireBDD and keeps the raw reply
 * in retourPhp. A caller yields on lancerLecture, then calls recupTableauJson to get one JSON text
 * per row.
 */
using System.Collections;
using UnityEngine;

/**
*       LectureAnimationCatalogueBDD
*   Lit les animations du catalogue (publiques); avec inLimiterAcces, seulement celles du niveau
*   de l'utilisateur
*/

public class LectureAnimationCatalogueBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator lancerLecture(string inNomTable, bool inIdentifiant, bool inUtiliserLike, bool inLimiterAcces, int inIdSession)
    {
        // Cleared first, so a failed post leaves "" and recupTableauJson returns an empty array
        // instead of an earlier reply.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("identifiant", inIdentifiant ? "1" : "0");
        monFormulaire.AddField("utiliserLike", inUtiliserLike ? "1" : "0");
        monFormulaire.AddField("limiterAcces", inLimiterAcces ? "1" : "0");
        // Read from the shared InfoEU session state when the call is made, so the user's level
        // must be set before the read starts.
        monFormulaire.AddField("niveauUtilisateur", InfoEU.espaceUtilisateur.niveauUtilisateur.ToString());
        monFormulaire.AddField("idSession", inIdSession.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCatalogue/lectureAnimationCatalogueBDD.php", monFormulaire, r => retourPhp = r));
    }

    public string[] recupTableauJson()
    {
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
