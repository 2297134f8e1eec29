/*
 * Sends a prompt to an OpenAI assistant and waits for its written answer, using Unity coroutines
 * and web requests. lancerRequeteAssistant posts one user message that creates a thread and a run
 * together and keeps the returned ids in fields. It then polls recupStatusRunThread every half
 * second and, once the run reports completed, calls recupMessageFromThread, which stores the reply
 * text in outMessageReponse. The ids, status and reply are instance fields shared by these
 * coroutines, while a rate-limit failure sets two static fields that let the launch wait and start
 * over. The serializable classes mirror the JSON bodies that are exchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using UnityEngine.UIElements;

/// <summary>
/// Reads the reply to the run creation: id is the run and thread_id the thread that holds it, and
/// both are needed to poll the run.
/// </summary>
[System.Serializable]
public class ReponseRunThread
{
    public string id = "";
	public string thread_id = "";
}

/// <summary>
/// Shape of one thread message: a list of content parts, each holding its text under text.value.
/// </summary>
[System.Serializable]
public class DataReponseThread
{
	public System.Collections.Generic.List<ContentDataReponseThread> content = new List<ContentDataReponseThread>();
}

[System.Serializable]
public class ContentDataReponseThread
{
	public TextContentDataReponseThread text = new TextContentDataReponseThread();
}

[System.Serializable]
public class TextContentDataReponseThread
{
	public string value = "";
}

/// <summary>
/// State of a polled run. status is compared with the completed and failed constants of
/// AssistantApiOpenAI, and last_error describes a failure.
/// </summary>
[System.Serializable]
public class RunThread
{
	public LastError last_error;
	public string status = "";
}

/// <summary>
/// Error part of a run. code is matched against CODE_SATURATION_TPM to detect a rate limit, and
/// message carries the wait time that ExtractWaitTime parses.
/// </summary>
[System.Serializable]
public class LastError
{
	public const string CODE_SATURATION_TPM = "rate_limit_exceeded";
	public string code = "";
	public string message = "";
}


/// <summary>
/// Body of the create-thread-and-run request: the assistant to run, and the thread whose messages
/// list receives the prompt.
/// </summary>
[System.Serializable]
public class ThreadAssistant
{
    public string assistant_id = "";
    public RequeteAssistant thread = new RequeteAssistant();
}

/// <summary>
/// Request and reply classes for the individual assistants. As serializable classes, their public
/// field names are the keys JsonUtility reads and writes, so renaming a field changes the expected
/// JSON.
/// </summary>
[System.Serializable]
public class ReponseAssistantIndice
{
    public string indice = "";
}

[System.Serializable]
public class ReponseAssistantAnecdote
{
    public string anecdote = "";
}

[System.Serializable]
public class ReponseAssistantRechercheThematique
{
    public List<string> listThematiques = new System.Collections.Generic.List<string>();
}

[System.Serializable]
public class ReponseAssistantMauvaiseReponse
{
    public System.Collections.Generic.List<string> mauvaisesReponses = new List<string>();
}

[System.Serializable]
public class ReponseAssistantLesIndices
{
    public System.Collections.Generic.List<string> indices = new List<string>();
}

[System.Serializable]
public class RequeteAssistantFactCheckingQuestion
{
    public string question = "";
    public string bonneReponse = "";
    public string thematique = "";

    public RequeteAssistantFactCheckingQuestion(QuestionSimplifiePourChatGPT inQuestionSimplifie, string inThematique)
    {
        question = inQuestionSimplifie.question;
        bonneReponse = inQuestionSimplifie.bonneReponse;
        thematique = inThematique;
    }
}

[System.Serializable]
public class RequeteAssistantRechercheThematique
{
    public string question = "";
    public string bonneReponse = "";
    public System.Collections.Generic.List<string> thematiquesPossibles = new List<string>();

    public RequeteAssistantRechercheThematique(QuestionSimplifiePourChatGPT inQuestionSimplifie, List<string> inThematiques)
    {
        question = inQuestionSimplifie.question;
        bonneReponse = inQuestionSimplifie.bonneReponse;
        thematiquesPossibles = FonctionGeneral.copieList(inThematiques);
    }
}

[System.Serializable]
public class ReponseAssistantFactCheckingQuestion
{
    /// <summary>
    /// True only when both the question and the answer are exactly equal to the original, case
    /// included. For example, an answer returned as "paris" for "Paris" gives false.
    /// </summary>
    public bool estVrai(QuestionSimplifiePourChatGPT inQuestionOrigine)
    {
        if(question == inQuestionOrigine.question && bonneReponse == inQuestionOrigine.bonneReponse)
        {
            return true;
        }
        return false;
    }
    public string question = "";
    public string bonneReponse = "";
    public string url = "";
}

[System.Serializable]
public class RequeteAssistantChercheurNouvellesQuestions
{
	public int nbQuestions;
    public string thematiquePrincipale = "";
    public string thematiqueSecondaire = "";

	public RequeteAssistantChercheurNouvellesQuestions(string inThematiquePrincipale, string inThematiqueSecondaire, int inNombreQuestionsAgenerer)
    {
        thematiquePrincipale = inThematiquePrincipale;
        thematiqueSecondaire = inThematiqueSecondaire;
        nbQuestions = inNombreQuestionsAgenerer;
    }
}

[System.Serializable]
public class RequeteAssistantChercheurNouvellesQuestionsWimap
{
	public int nbQuestions;
    public string thematiquePrincipale = "";
    public string thematiqueSecondaire = "";
	public System.Collections.Generic.List<string> listReponsePossible = new List<string>();

	public RequeteAssistantChercheurNouvellesQuestionsWimap(string inThematiquePrincipale, string inThematiqueSecondaire, int inNombreQuestionsAgenerer, List<string> inListReponsePossible)
    {
        thematiquePrincipale = inThematiquePrincipale;
        thematiqueSecondaire = inThematiqueSecondaire;
        nbQuestions = inNombreQuestionsAgenerer;
        listReponsePossible = FonctionGeneral.copieList(inListReponsePossible);
    }
}

[System.Serializable]
public class RequeteAssistantChercheurNouvellesQuestionsIndice
{
	public int nbQuestions;
    public string thematiquePrincipale = "";
    public string thematiqueSecondaire = "";
    public List<string> listQuestionPossible = new List<string>();

	public RequeteAssistantChercheurNouvellesQuestionsIndice(string inThematiquePrincipale, string inThematiqueSecondaire, int inNombreQuestionsAgenerer, List<string> inListQuestionsPossibles)
    {
        thematiquePrincipale = inThematiquePrincipale;
        thematiqueSecondaire = inThematiqueSecondaire;
        nbQuestions = inNombreQuestionsAgenerer;
        listQuestionPossible = FonctionGeneral.copieList(inListQuestionsPossibles);
    }
}

[System.Serializable]
public class ReponseAssistantChercheurNouvellesQuestions
{
    public List<QuestionSimplifiePourChatGPT> listeQuestions = new List< QuestionSimplifiePourChatGPT >();
}

[System.Serializable]
public class RequeteAssistantFactCheckingTexte
{
    public string texte = "";

    public RequeteAssistantFactCheckingTexte(string intexte)
    {
        texte = intexte;
    }   
}

[System.Serializable]
public class ReponseAssistantFactCheckingTexte
{
    public string texte = "";
    public string url = "";
}

[System.Serializable]
public class RequeteAssistantRechercheSousThematique
{
    public string thematique = "";
    /// <summary>
    /// The default of 30 is replaced by the argument whenever this constructor builds the object.
    /// </summary>
    public int nbSujets = 30;

    public RequeteAssistantRechercheSousThematique(string inthematique, int inNbSujet)
    {
        thematique = inthematique;
        nbSujets = inNbSujet;
    }
}

[System.Serializable]
public class ReponseAssistantRechercheSousThematique
{
    public List<string> listeSujets = new System.Collections.Generic.List<string>();
}

public class AssistantApiOpenAI : MonoBehaviour
{
    /// <summary>
    /// Run status values returned by the API. The polling loop fetches messages on completed and
    /// stops on failed.
    /// </summary>
    const string STATUS_TERMINE = "completed";
	const string STATUS_FAILED = "failed";

    /// <summary>
    /// These are static, so a rate-limit state seen by one instance is visible to all.
    /// recupStatusRunThread sets them only when a run reports a last_error, so otherwise the
    /// earlier values stay. lancerRequeteAssistant reads them after a failed run.
    /// </summary>
    public static bool saturationTPM = false;
    public static float timeToWaitBeforeRestart = 0.0f;

	/// <summary>
	/// Upper bound in seconds, measured with Time.time, on how long a run is polled before the
	/// launch gives up with an empty reply.
	/// </summary>
	const float MAX_TEMPS_REPONSE = 60f;
    /// <summary>
    /// Assistant ids passed as inAssitantID to lancerRequeteAssistant; each one names the assistant
    /// the run uses.
    /// </summary>
    public const string ID_ASSISTANT_CORRECTEUR_ORTHOGRAPHIQUE = "asst_YOUR_CORRECTEUR_ORTHOGRAPHIQUE_ID";

    public const string ID_ASSISTANT_REDACTION_INDICE_QCM = "asst_YOUR_REDACTION_INDICE_QCM_ID";
    public const string ID_ASSISTANT_REDACTION_INDICE_AVANT_APRES = "asst_YOUR_REDACTION_INDICE_AVANT_APRES_ID";
    public const string ID_ASSISTANT_REDACTION_INDICE_OUVERTE = "asst_YOUR_REDACTION_INDICE_OUVERTE_ID";
    public const string ID_ASSISTANT_REDACTION_LES_INDICES = "asst_YOUR_REDACTION_LES_INDICES_ID";
    public const string ID_ASSISTANT_REDACTION_ANECDOTE_INFORMATIVE = "asst_YOUR_REDACTION_ANECDOTE_INFORMATIVE_ID";
    public const string ID_ASSISTANT_REDACTION_ANECDOTE_ORIGINALE = "asst_YOUR_REDACTION_ANECDOTE_ORIGINALE_ID";
    public const string ID_ASSISTANT_REDACTION_ANECDOTE_HORS_SUJET = "asst_YOUR_REDACTION_ANECDOTE_HORS_SUJET_ID";
    public const string ID_ASSISTANT_REDACTION_MAUVAISE_REPONSE = "asst_YOUR_REDACTION_MAUVAISE_REPONSE_ID";
    public const string ID_ASSISTANT_REDACTION_MAUVAISE_REPONSE_INTRUS = "asst_YOUR_REDACTION_MAUVAISE_REPONSE_INTRUS_ID";

    public const string ID_ASSISTANT_FACT_CHECKEUR_QUESTION = "asst_YOUR_FACT_CHECKEUR_QUESTION_ID";
    public const string ID_ASSISTANT_FACT_CHECKEUR_TEXTE = "asst_YOUR_FACT_CHECKEUR_TEXTE_ID";
    public const string ID_ASSISTANT_RECHERCHE_THEMATIQUE_QUESTION = "asst_YOUR_RECHERCHE_THEMATIQUE_QUESTION_ID";
	public const string ID_ASSISTANT_RECHERCHE_SOUS_THEMATIQUE_QUESTION = "asst_YOUR_RECHERCHE_SOUS_THEMATIQUE_QUESTION_ID";
	public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_QUIZ = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_QUIZ_ID";
	public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_AVANT_APRES = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_AVANT_APRES_ID";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_MOTS_CROISES = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_MOTS_CROISES_ID";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_WIMAP = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_WIMAP_ID";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_INDICE = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_INDICE_ID";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_ROULETTRE = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_ROULETTRE_ID";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_MELOMOTS = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_MELOMOTS_ID";
	public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_ELIMINER_INTRUS = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_ELIMINER_INTRUS_ID";
	public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_BOITE_A_MUSIQUE = "asst_YOUR_CHERCHEUR_NOUVELLES_QUESTIONS_BOITE_A_MUSIQUE_ID";



	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Ids of the current thread and run, filled from the creation reply and cleared at each
    /// launch.
    /// </summary>
    public string run_id = "";
    public string thread_id = "";

    /// <summary>
    /// recupStatusRunThread writes status_run_actuel and recupMessageFromThread writes
    /// outMessageReponse, and the launch loop reads both. Because of this handoff, one instance
    /// should drive one request at a time. An empty outMessageReponse after the launch ends means
    /// no reply was obtained.
    /// </summary>
    public string status_run_actuel = "";
    public string outMessageReponse = "";

    /// <summary>
    /// Ends when a reply is stored, the run failed, or the time limit passed; the result is left in
    /// outMessageReponse. inResetThread is only passed on to a restart.
    /// </summary>
    public IEnumerator lancerRequeteAssistant(string inPrompt, string inAssitantID, bool inResetThread = false)
    {
        // Clearing first makes an empty value mean that this launch got nothing, rather than a
        // leftover from the previous one.
        run_id = "";
        thread_id = "";
        outMessageReponse = "";

        // creation requete
        if (inPrompt != "")
        {
            ThreadAssistant reqData = new ThreadAssistant();
            reqData.assistant_id = inAssitantID;
            // The new thread starts with a single user message holding the prompt.
            reqData.thread.messages.Add(new MessageOpenAI(inPrompt));
            string jsonData = JsonUtility.ToJson(reqData);

            UnityEngine.Debug.Log("Sending JSON: " + jsonData);

            // threads/runs creates the thread and starts the run in one call, so its reply carries
            // both ids.
            UnityWebRequest www = new UnityWebRequest("https://api.openai.com/v1/threads/runs", "POST");
            try
            {
                byte[] bodyRaw = new UTF8Encoding().GetBytes(jsonData);
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("Content-Type", "application/json");
                www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
                www.SetRequestHeader("OpenAI-Organization", "org-YOUR_ORGANIZATION_ID");
                // The Assistants endpoints require this beta header.
                www.SetRequestHeader("OpenAI-Beta", "assistants=v2");


                // envoi requete et attente réponse
                yield return www.SendWebRequest();

                // traitement de la reponse
                if (www.isNetworkError || www.isHttpError)
                {
                    UnityEngine.Debug.Log("Error: " + www.error);
                    UnityEngine.Debug.Log("Response: " + www.downloadHandler.text);
                }
                else
                {
                    UnityEngine.Debug.Log("requete ok !");
                    UnityEngine.Debug.Log("ReponseRunThread: " + www.downloadHandler.text);

                    try
                    {
                        // A parse failure clears both ids, which skips the polling below.
                        ReponseRunThread reponseData = JsonUtility.FromJson<ReponseRunThread>(www.downloadHandler.text);
                        run_id = reponseData.id;
                        thread_id = reponseData.thread_id;
                    }
                    catch (System.Exception exception)
                    {
                        run_id = "";
                        thread_id = "";
                    }
                }
            }
            finally
			{
				// The finally block disposes the request on every path after it is created,
				// including errors.
				if (www != null)
				{
					www.Dispose();
				}
			}
		}
        else
        {
            // With an empty prompt no request is sent and the ids stay empty, so the coroutine
            // logs again below and ends with an empty reply.
            FonctionDebug.Log("Erreur pas de texte");
        }

        // si réponse : on recupere bien run_id et thread_id
        if (run_id != "" && thread_id != "")
        {
            // For example, a run that completes after about 3 s is checked roughly six times. Its
            // message is then fetched, and the loop stops because outMessageReponse is no longer
            // empty. If that fetch fails, the status stays completed and the next pass fetches
            // again.
            float time_start = Time.time;
            status_run_actuel = "";
            while (outMessageReponse == "" && status_run_actuel != STATUS_FAILED && Time.time < time_start + MAX_TEMPS_REPONSE)
            {
                yield return new WaitForSeconds(0.5f);

                // Waiting on the nested coroutine makes status_run_actuel current before it is
                // tested.
                yield return StartCoroutine(recupStatusRunThread(thread_id, run_id));

                if (status_run_actuel == STATUS_TERMINE)
                {
                    // recuperation message reponse
                    yield return StartCoroutine(recupMessageFromThread(thread_id));
                }
                else
                {
                    FonctionDebug.Log("Run thread pas terminé !");
                }
            }
            // dans le cas d'un echec on regarde si c'est du a la saturation TPM
            if(status_run_actuel == STATUS_FAILED)
            {
                // A retry happens only when a poll recorded a rate limit with a positive wait. The
                // restart runs this whole coroutine again, which clears the ids and reply and
                // creates a new thread. A timeout without a failed status is not retried.
                if (saturationTPM && timeToWaitBeforeRestart > 0.0f)
                {
					FonctionDebug.Log("Saturation TPM");
                    yield return new WaitForSeconds(timeToWaitBeforeRestart);
                    yield return StartCoroutine(lancerRequeteAssistant(inPrompt, inAssitantID, inResetThread));
				}
                else
                {
					FonctionDebug.Log("Thread FAILED");
				}
            }
        }
        else
        {
            FonctionDebug.Log("Impossible de recuperer run_id et thread_id...");
        }
    }

    public IEnumerator recupStatusRunThread(string inIdThread, string inIdRun)
    {
        // A single GET on the run; its only effects are on status_run_actuel and the two static
        // rate-limit fields.
        UnityWebRequest www = new UnityWebRequest("https://api.openai.com/v1/threads/" + inIdThread + "/runs/" + inIdRun, "GET");
        try
		{
			www.downloadHandler = new DownloadHandlerBuffer();
			www.SetRequestHeader("Content-Type", "application/json");
			www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
            www.SetRequestHeader("OpenAI-Organization", "org-YOUR_ORGANIZATION_ID");
            www.SetRequestHeader("OpenAI-Beta", "assistants=v2");


			// envoi requete et attente réponse
			yield return www.SendWebRequest();

			// traitement de la reponse
			if (www.isNetworkError || www.isHttpError)
			{
				// On a network or HTTP error, status_run_actuel keeps its previous value, so the
				// loop simply polls again.
				UnityEngine.Debug.Log("Error: " + www.error);
				UnityEngine.Debug.Log("Response: " + www.downloadHandler.text);
			}
			else
			{
                UnityEngine.Debug.Log("requete ok !");
				UnityEngine.Debug.Log("RunThread: " + www.downloadHandler.text);

				try
				{
                    RunThread reponseData = JsonUtility.FromJson<RunThread>(www.downloadHandler.text);
					status_run_actuel = reponseData.status;

                    // detection erreur sur depassement TPM
                    if(reponseData.last_error != null)
                    {
						if (reponseData.last_error.code == LastError.CODE_SATURATION_TPM)
						{
							saturationTPM = true;
							// The wait comes from the error message: for example, "Please try
							// again in 1.5s." gives 1.5 seconds.
							timeToWaitBeforeRestart = ExtractWaitTime(reponseData.last_error.message);
							print("Temps attente avec reprise thread : " + timeToWaitBeforeRestart.ToString());
						}
						else
						{
							saturationTPM = false;
						}
					}
				}
				catch (System.Exception exception)
				{
					// A parse failure empties the status, so the launch loop neither fetches nor
					// stops and keeps polling until the time limit.
					status_run_actuel = "";
					FonctionDebug.Log("Erreur recup status run thread");
				}
			}
		}
        finally
		{
			if (www != null)
			{
				www.Dispose();
			}
		}
	}

    // Extrait la durée d'attente proposées par GPT
    float ExtractWaitTime(string errorMessage)
    {
        // Takes the text between the marker and the next "s.". For example, "Please try again in
        // 20ms." gives "20m", a unit of 1000 and a number of 20, so the result is 0.02 seconds.
        // Without the marker, or without an "s." after it, the result is 0.
        string startMarker = "Please try again in ";
        string endMarker = "s.";

        int startIndex = errorMessage.IndexOf(startMarker);
        // Takes the first "s." after the start marker.
        int endIndex = startIndex != -1 ? errorMessage.IndexOf(endMarker, startIndex + startMarker.Length) : -1;

        if (startIndex != -1 && endIndex != -1)
        {
            int extractStartIndex = startIndex + startMarker.Length;

            string waitTimeStr = errorMessage.Substring(extractStartIndex, endIndex - extractStartIndex);
            // A wait under a second is stated in milliseconds ("20ms.").
            float unite = waitTimeStr.EndsWith("m") ? 1000f : 1f;
            // Invariant culture keeps "." as the decimal separator on devices with a comma locale.
            // A wait that does not parse gives 0: no retry, and the failed status stays.
            float waitTime;
            float.TryParse(waitTimeStr.TrimEnd('m'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out waitTime);

            // Dividing by the unit turns milliseconds into seconds; plain seconds are divided by
            // 1.
            return waitTime / unite;
        }
        return 0f;
    }

	public IEnumerator recupMessageFromThread(string inIdThread)
	{
        // Lists the thread's messages and uses the text of the first content part of the first
        // listed message as the reply.
        UnityWebRequest www = new UnityWebRequest("https://api.openai.com/v1/threads/"+ inIdThread+"/messages", "GET");
        try
		{
			www.downloadHandler = new DownloadHandlerBuffer();
			www.SetRequestHeader("Content-Type", "application/json");
			www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
			www.SetRequestHeader("OpenAI-Organization", "org-YOUR_ORGANIZATION_ID");
			www.SetRequestHeader("OpenAI-Beta", "assistants=v2");

			// envoi requete et attente réponse
			yield return www.SendWebRequest();

			// traitement de la reponse
			if (www.isNetworkError || www.isHttpError)
			{
				UnityEngine.Debug.Log("Error: " + www.error);
				UnityEngine.Debug.Log("Response: " + www.downloadHandler.text);
			}
			else
			{
				UnityEngine.Debug.Log("requete ok !");
				UnityEngine.Debug.Log("Response: " + www.downloadHandler.text);

                try
                {
                    ReponseCompleteThread reponseData = JsonUtility.FromJson<ReponseCompleteThread>(www.downloadHandler.text);
                    // An empty list or a message without content throws here. The catch leaves
                    // outMessageReponse empty, so the launch loop fetches again on its next pass.
                    outMessageReponse = reponseData.data[0].content[0].text.value;
                    FonctionDebug.Log("outMessageReponse = " + reponseData.data[0].content[0].text.value);
                }
				catch (System.Exception exception)
				{
					FonctionDebug.Log("Erreur recuperation reponse thread "+ inIdThread);
				}
			}
		}
        finally
		{
			if (www != null)
			{
				www.Dispose();
			}
		}
	}
}
