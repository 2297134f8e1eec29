using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       LectureListCommentaireVsListIdUserBDD
*   Lit les commentaires (et notes) ecrits par une liste d'utilisateurs ("3" ou "3,5,9")
*/

public class LectureListCommentaireVsListIdUserBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator lancerLecture(string inNomTable, string inListIdUser)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("listIdUser", inListIdUser);
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + InfoOM.scriptLireCommentaireVsListIdUser, monFormulaire))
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
