using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       LectureListVsIdEtablissementBDD
*   Lit les lignes d'une table dont l'objet a cet idEtablissement
*/

public class LectureListVsIdEtablissementBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator lancerLecture(string inNomTable, int inIdEtablissement)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("idEtablissement", inIdEtablissement.ToString());
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/lectureListVsIdEtablissementBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(lectureObjetBDD(www));
        }
    }

    IEnumerator lectureObjetBDD(UnityWebRequest w)
    {
        yield return w;
        if (w.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else
        {
            if (w.downloadHandler.text == null)
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }
            else
            {
                retourPhp = w.downloadHandler.text;
            }
        }
    }

    public string[] recupTableauJson()
    {
        return LectureBDD.decouperTableauJson(retourPhp);
    }
}
