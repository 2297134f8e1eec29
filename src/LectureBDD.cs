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
        yield return StartCoroutine(posterFormulaireBDD("scriptCommun/lectureBDD.php", monFormulaire, r => retourPhp = r));
    }

    /**
    *       posterFormulaireBDD(string, WWWForm, Action<string>)
    *   poste le formulaire, avec les champs de la bdd, a un script du serveur; inRetour recoit le
    *   texte repondu (il n'est pas appele si l'envoi echoue ou si rien n'est repondu)
    */
    public static IEnumerator posterFormulaireBDD(string inScript, WWWForm inFormulaire, Action<string> inRetour)
    {
        return posterFormulaireAdresseBDD(InfoGeneral.adresseServer + inScript, inFormulaire, inRetour);
    }

    /**
    *       posterFormulaireAdresseBDD(string, WWWForm, Action<string>)
    *   comme posterFormulaireBDD, a l'adresse complete d'un script
    */
    public static IEnumerator posterFormulaireAdresseBDD(string inAdresseScript, WWWForm inFormulaire, Action<string> inRetour)
    {
        inFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        inFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        inFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        inFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(inAdresseScript, inFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else if (www.downloadHandler.text == null)
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }
            else
            {
                inRetour(www.downloadHandler.text);
            }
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
