using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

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
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("identifiant", inIdentifiant ? "1" : "0");
        monFormulaire.AddField("utiliserLike", inUtiliserLike ? "1" : "0");
        monFormulaire.AddField("limiterAcces", inLimiterAcces ? "1" : "0");
        monFormulaire.AddField("niveauUtilisateur", InfoEU.espaceUtilisateur.niveauUtilisateur.ToString());
        monFormulaire.AddField("idSession", inIdSession.ToString());
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCatalogue/lectureAnimationCatalogueBDD.php", monFormulaire))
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

    public string[] recupTableauJson()
    {
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
