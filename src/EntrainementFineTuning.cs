/*
 * Builds a fine-tuning file of clue examples from the questions stored in the database. At start,
 * it loads every question into the shared static list QuestionEnLigne.listToutesLesQuestionsBDD
 * and keeps only the questions that pass every filter. Each kept question becomes a system, user
 * and assistant message triple. The triples are appended to a JSONL file, one JSON object per
 * line. Dialogs report the number of questions loaded, an empty result, or a failed write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Fonction qui permet, dans le début de l'entrainement du ChatGPT en fonction des données de la BD, de générer un doc formatté pour le "fine tunning" de ChatGPT 
/// </summary>
public class EntrainementFineTuning : MonoBehaviour
{
    public DialogueModaleLauncher dialog;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(init());
    }

    void Update()
    {

    }

    IEnumerator init()
    {
        // The read component is added and one frame passes before its coroutine runs; that
        // coroutine fills the static list read below.
        LectureBDD lectureToutesLesQuestions = gameObject.AddComponent<LectureBDD>();
        yield return null;
        yield return StartCoroutine(lectureToutesLesQuestions.lectureToutesQuestionsBDDpourModeration(null));

        // An empty list is treated as a failed load.
        if (QuestionEnLigne.listToutesLesQuestionsBDD.Count != 0)
        {
            dialog.Open("Chargement " + QuestionEnLigne.listToutesLesQuestionsBDD.Count.ToString() + " questions !", delegate { ;}, "OK");

            string texteAenregistrer = "";
            FonctionDebug.Log("Recuperation " + QuestionEnLigne.listToutesLesQuestionsBDD.Count.ToString() + " questions ok");
            yield return null;

            for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
            {
                // A question qualifies only if it is non-null, publicly moderated, has 1 as its
                // first usage type, has a text clue, and has exactly four answers that are all
                // pure text; the listTypeUsage[0] check needs at least one entry.
                if (
                    QuestionEnLigne.listToutesLesQuestionsBDD[i] != null &&
                    QuestionEnLigne.listToutesLesQuestionsBDD[i].estModererPublic() &&
                    QuestionEnLigne.listToutesLesQuestionsBDD[i].listTypeUsage[0] == 1 && 
                    QuestionEnLigne.listToutesLesQuestionsBDD[i].contientUnIndiceTexte() &&
                    QuestionEnLigne.listToutesLesQuestionsBDD[i].reponses.Count == 4 && 
                    QuestionEnLigne.listToutesLesQuestionsBDD[i].reponsesSontPurementTexte()
                    )
                {
                    // The user message carries the options and the correct answer, and the
                    // assistant message carries the first clue with its newlines removed, so each
                    // example stays on one JSONL line.
                    DonneeTrainingChatGPT exempleEntrainement = new DonneeTrainingChatGPT(
                        "Donne un indice pour aider à trouver la bonne réponse parmi les options données.",
                        " -Options : "+ QuestionEnLigne.listToutesLesQuestionsBDD[i].recupPossibiliteReponse() +" -Bonne réponse : "+ QuestionEnLigne.listToutesLesQuestionsBDD[i].retourneBonneReponseTexte(),
                        "Indice: " + QuestionEnLigne.listToutesLesQuestionsBDD[i].indices[0].texte.Replace("\n", ""));
                        // Each object is followed by "\n", so three qualifying questions give
                        // three lines.
                        texteAenregistrer = texteAenregistrer + JsonUtility.ToJson(exempleEntrainement) + "\n";
                }
            }

            FonctionDebug.Log("Recuperation donnees training ok");
            yield return null;
            // An empty string means that no question passed the filter.
            if (texteAenregistrer != "")
            {
                // The file is opened in append mode, so running the scene twice adds the same
                // examples twice.
                if (WriteTextToJsonlFile("C:\\Pelradex\\Test\\finetuning\\indiceQCM.jsonl", texteAenregistrer))
                {
                    FonctionDebug.Log("Enregistrement donnees dans fichier ok");
                }
                else
                {
                    dialog.Open("Erreur enregistrement des données...", delegate { ;});
                }
                yield return null;
            }
            else
            {
                dialog.Open("Erreur génération des données...", delegate { ;});
            }


        }
        else
        {
            dialog.Open("Erreur chargement question...", delegate { ; }, "OK");
        }

    }

    static bool WriteTextToJsonlFile(string filePath, string text)
    {
        try
        {
            // Utilise using pour garantir que le fichier est fermé après l'écriture
            using (StreamWriter writer = new StreamWriter(filePath, true)) // Append à true pour ajouter à la fin du fichier
            {
                // WriteLine adds a newline after the one that already ends text, so each batch is
                // followed by a blank line.
                writer.WriteLine(text);
            }
            return true;
        }
        catch (Exception e)
        {
            // The caller shows the failure.
            Console.WriteLine("Erreur lors de l'enregistrement du texte : " + e.Message);
            // Any exception, such as a missing folder or denied access, is turned into false.
            return false;
        }
    }

}
