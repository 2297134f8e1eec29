using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;

/**
*       LectureBDD
*   Lit toutes les lignes d'une table de la bdd
*/

public class LectureBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       lancerLecture(string, bool, string)
    *   lit la table; la reponse est un tableau json des objets de la table
    */
    public IEnumerator lancerLecture(string inNomTable, bool inLectureComplete = true, string inCondition = "")
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("lectureComplete", inLectureComplete ? "1" : "0");
        monFormulaire.AddField("condition", inCondition);
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/lectureBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(lectureObjetBDD(www));
        }
    }

    /**
    *       lancerLecture(string)
    *   lit toute la table, sans condition
    */
    public IEnumerator lancerLecture(string inNomTable)
    {
        yield return StartCoroutine(lancerLecture(inNomTable, true, ""));
    }

    /**
    *       lectureToutesQuestionsBDDpourModeration(DialogueModaleLauncher)
    *   lit toutes les questions de la bdd dans QuestionEnLigne.listToutesLesQuestionsBDD
    */
    public IEnumerator lectureToutesQuestionsBDDpourModeration(DialogueModaleLauncher inDialog = null)
    {
        yield return StartCoroutine(lancerLecture("questions", true, ""));
        QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions", recupTableauJson(), QuestionEnLigne.listToutesLesQuestionsBDD, inDialog, null))
        {
            QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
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

    /// <summary>
    /// Un texte json par objet du tableau recu (vide si la lecture a echoue).
    /// </summary>
    public string[] recupTableauJson()
    {
        return decouperTableauJson(retourPhp);
    }

    /// <summary>
    /// Decoupe un tableau json en un texte json par element; un retour qui n'est pas un tableau
    /// donne un tableau vide.
    /// </summary>
    public static string[] decouperTableauJson(string inRetourPhp)
    {
        if (string.IsNullOrEmpty(inRetourPhp))
        {
            return new string[0];
        }
        try
        {
            JArray tableau = JArray.Parse(inRetourPhp);
            string[] tableauJson = new string[tableau.Count];
            for (int i = 0; i < tableau.Count; i++)
            {
                tableauJson[i] = tableau[i].ToString(Newtonsoft.Json.Formatting.None);
            }
            return tableauJson;
        }
        catch (Exception e)
        {
            FonctionDebug.Log("ERREUR PHP: retour incoherent: " + inRetourPhp + " (" + e.Message + ")");
            return new string[0];
        }
    }
}
