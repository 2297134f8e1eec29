using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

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
        monFormulaire.AddField("version", inVersion);
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/lectureListVsVersionBDD.php", monFormulaire))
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
