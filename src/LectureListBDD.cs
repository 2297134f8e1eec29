using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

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

    public IEnumerator lancerLecture(string inNomTable, string inListId, bool inLectureComplete = false, string inCondition = "")
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("listId", inListId);
        monFormulaire.AddField("lectureComplete", inLectureComplete ? "1" : "0");
        monFormulaire.AddField("condition", inCondition);
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/lectureListBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(lectureObjetBDD(www));
        }
    }

    /// <summary>
    /// Lit les lignes dont l'ID est dans la liste.
    /// </summary>
    public IEnumerator lancerLecture(string inNomTable, System.Collections.Generic.List<string> inListId, bool inLectureComplete = false, string inCondition = "")
    {
        yield return StartCoroutine(lancerLecture(inNomTable, string.Join(",", inListId), inLectureComplete, inCondition));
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
