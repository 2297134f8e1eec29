/*
 * Runs a search by meaning with two chained POST requests. The text is first turned into a vector
 * through the OpenAI embeddings endpoint. That vector is then sent to the index's query endpoint,
 * with an optional filter on usage types. Results go into listIDrecupere, which is reset at the
 * start of each search, so callers should read it only after the coroutine ends. A network or
 * parsing failure is only logged and can leave the list empty or partly filled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Recherche par le sens dans un index Pinecone : le texte est converti en embedding par OpenAI,
/// puis l'index renvoie les ID des questions les plus proches, limitées aux types d'usage donnés.
/// </summary>
public class PineconeOperations : MonoBehaviour
{
    const string MODELE_EMBEDDING = "text-embedding-3-small";

    // ID des questions trouvées par la dernière recherche, de la plus proche à la moins proche.
    public List<int> listIDrecupere = new List<int>();

    /// <summary>
    /// These classes declare only the JSON fields that are read from the two answers; JsonUtility
    /// leaves other fields unread.
    /// </summary>
    [System.Serializable]
    public class ReponseEmbedding
    {
        public List<DonneeEmbedding> data = new List<DonneeEmbedding>();
    }

    [System.Serializable]
    public class DonneeEmbedding
    {
        public List<float> embedding = new List<float>();
    }

    [System.Serializable]
    public class ReponseQuery
    {
        public List<CorrespondanceQuery> matches = new List<CorrespondanceQuery>();
    }

    [System.Serializable]
    public class CorrespondanceQuery
    {
        public string id = "";
        public float score;
    }

    public IEnumerator QuerySimilarVectorsWithTexte(string inTexte, int inTopK, string inHostIndex, List<int> inTypesUsages)
    {
        listIDrecupere = new List<int>();

        // embedding du texte
        List<float> embedding = null;
        // The callback only runs on a successful request; if the request or the parsing fails (an
        // empty data list throws on data[0]), embedding stays null and the search stops before
        // querying.
        yield return StartCoroutine(envoyerRequeteJson("https://api.openai.com/v1/embeddings", JsonConvert.SerializeObject(new { model = MODELE_EMBEDDING, input = inTexte }), true,
            reponse => embedding = JsonUtility.FromJson<ReponseEmbedding>(reponse).data[0].embedding));
        if (embedding == null)
        {
            FonctionDebug.Log("Erreur embedding du texte");
            yield break;
        }

        // recherche des vecteurs les plus proches, filtrés sur les types d'usage
        Dictionary<string, object> requete = new Dictionary<string, object> { ["vector"] = embedding, ["topK"] = inTopK };
        // With IDs [2, 5] the body gets {"filter":{"typeUsage":{"$in":[2,5]}}}, so only vectors
        // whose typeUsage metadata is 2 or 5 can match; a null or empty list sends no filter.
        if (inTypesUsages != null && inTypesUsages.Count > 0)
        {
            requete["filter"] = new Dictionary<string, object> { ["typeUsage"] = new Dictionary<string, object> { ["$in"] = inTypesUsages } };
        }
        yield return StartCoroutine(envoyerRequeteJson(inHostIndex + "/query", JsonConvert.SerializeObject(requete), false, reponse =>
        {
            foreach (CorrespondanceQuery correspondance in JsonUtility.FromJson<ReponseQuery>(reponse).matches)
            {
                // Match IDs come back as strings; a non-numeric one is dropped, and the order of
                // the remaining matches is kept.
                if (int.TryParse(correspondance.id, out int id))
                {
                    listIDrecupere.Add(id);
                }
            }
        }));
        FonctionDebug.Log("Pinecone : " + listIDrecupere.Count + " questions trouvées");
    }

    /// <summary>
    /// Shared POST helper: it sends the JSON as raw UTF-8, picks the auth header for the service,
    /// and calls inTraitementReponse only when the request succeeds.
    /// </summary>
    IEnumerator envoyerRequeteJson(string inUrl, string inJson, bool inOpenAI, System.Action<string> inTraitementReponse)
    {
        UnityWebRequest www = new UnityWebRequest(inUrl, "POST");
        www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(inJson));
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        if (inOpenAI)
        {
            www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
        }
        else
        {
            www.SetRequestHeader("Api-Key", "YOUR_PINECONE_API_KEY");
        }

        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("Erreur " + inUrl + " : " + www.error + " " + www.downloadHandler.text);
            yield break;
        }
        // An exception thrown by the callback is caught and logged, so the calling coroutine still
        // goes on.
        try
        {
            inTraitementReponse(www.downloadHandler.text);
        }
        catch (System.Exception exception)
        {
            FonctionDebug.Log("Erreur lecture reponse " + inUrl + " : " + exception.Message);
        }
    }
}
