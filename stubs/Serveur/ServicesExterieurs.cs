// Stands in, on their own paths, for OpenAI (assistant threads, runs, run status, messages; embeddings) and Pinecone (upsert, query).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

public static partial class ServeurStandIn
{
    // A model can't be rebuilt: a run answers with the reply set beforehand for its assistant through
    // POST /standin/assistant/{id}/reponse (body: the reply), else it fails; POST /standin/assistant/{id}/saturation
    // (body: seconds, default 1) queues one rate-limit failure (a wait under a second is stated in ms, as OpenAI does).
    // Both are kept in <dossier>/standin/assistants.json, the upserted vectors in <dossier>/standin/pinecone.json; threads and runs live in memory.
    const int DIMENSION_EMBEDDING = 256;
    static readonly Dictionary<string, JsonObject> runs = new Dictionary<string, JsonObject>();
    static readonly Dictionary<string, JsonArray> threads = new Dictionary<string, JsonArray>();

    static async Task ServicesExterieurs(HttpContext contexte, Func<Task> suivant, string dossier)
    {
        string[] p = contexte.Request.Path.Value.Trim('/').Split('/');
        bool post = HttpMethods.IsPost(contexte.Request.Method);
        Func<string, JsonNode> route = (post, p) switch
        {
            (true, ["v1", "threads", "runs"]) => corps => CreerRun(corps, dossier),
            (false, ["v1", "threads", var t, "runs", var r]) => _ => runs.TryGetValue(r, out JsonObject run) && (string)run["thread_id"] == t ? run.DeepClone() : null,
            (false, ["v1", "threads", var t, "messages"]) => _ => threads.TryGetValue(t, out JsonArray m) ? new JsonObject { ["object"] = "list", ["data"] = m.DeepClone() } : null,
            (true, ["v1", "embeddings"]) => Embeddings,
            (true, ["vectors", "upsert"]) => corps => Upsert(corps, dossier),
            (true, ["query"]) => corps => Query(corps, dossier),
            (true, ["standin", "assistant", var id, var quoi]) when quoi == "reponse" || quoi == "saturation" => corps => PreparerAssistant(dossier, id, quoi, corps),
            _ => null,
        };
        if (route == null) { await suivant(); return; }
        string texte = await new StreamReader(contexte.Request.Body).ReadToEndAsync();
        JsonNode reponse;
        try { lock (verrou) reponse = route(texte); }
        catch (Exception e) when (e is RequeteInvalide || e is System.Text.Json.JsonException || e is InvalidOperationException || e is FormatException)
        {
            contexte.Response.StatusCode = 400;
            await contexte.Response.WriteAsync(new JsonObject { ["error"] = new JsonObject { ["message"] = e.Message } }.ToJsonString());
            return;
        }
        contexte.Response.StatusCode = reponse == null ? 404 : 200;
        contexte.Response.ContentType = "application/json";
        await contexte.Response.WriteAsync((reponse ?? new JsonObject { ["error"] = new JsonObject { ["message"] = "introuvable" } }).ToJsonString(optionsJson));
    }

    static JsonNode PreparerAssistant(string dossier, string id, string quoi, string corps)
    {
        JsonObject assistants = LireFichier(dossier, "assistants"), assistant = assistants[id] as JsonObject ?? new JsonObject { ["saturations"] = new JsonArray() };
        assistants[id] = assistant;
        if (quoi == "reponse") assistant["reponse"] = corps;
        else assistant["saturations"].AsArray().Add(corps.Trim() == "" ? 1 : double.Parse(corps, CultureInfo.InvariantCulture));
        EcrireFichier(dossier, "assistants", assistants);
        return new JsonObject();
    }

    // POST /v1/threads/runs {assistant_id, thread:{messages}}: a new thread with the messages, and its run, already ended.
    static JsonNode CreerRun(string corps, string dossier)
    {
        JsonNode requete = JsonNode.Parse(corps);
        string assistantId = (string)requete["assistant_id"] ?? throw new RequeteInvalide("assistant_id manquant");
        string threadId = "thread_" + Guid.NewGuid().ToString("N"), runId = "run_" + Guid.NewGuid().ToString("N");
        JsonArray messages = new JsonArray();
        foreach (JsonNode m in requete["thread"]?["messages"]?.AsArray() ?? new JsonArray()) messages.Insert(0, Message((string)m["role"], (string)m["content"]));
        JsonObject run = new JsonObject { ["id"] = runId, ["object"] = "thread.run", ["thread_id"] = threadId, ["assistant_id"] = assistantId, ["status"] = "failed" };
        JsonObject assistants = LireFichier(dossier, "assistants");
        JsonObject assistant = assistants[assistantId] as JsonObject;
        if (assistant?["saturations"] is JsonArray saturations && saturations.Count > 0)
        {
            double attente = (double)saturations[0];
            saturations.RemoveAt(0);
            EcrireFichier(dossier, "assistants", assistants);
            run["last_error"] = new JsonObject { ["code"] = "rate_limit_exceeded", ["message"] = "Rate limit reached for gpt-4o on tokens per min (TPM): Limit 30000, Used 30000, Requested 900. Please try again in "
                + (attente < 1 ? (attente * 1000).ToString(CultureInfo.InvariantCulture) + "ms" : attente.ToString(CultureInfo.InvariantCulture) + "s") + ". Visit https://platform.openai.com/account/rate-limits to learn more." };
        }
        else if (assistant?["reponse"] != null)
        {
            messages.Insert(0, Message("assistant", (string)assistant["reponse"]));
            run["status"] = "completed";
        }
        else run["last_error"] = new JsonObject { ["code"] = "server_error", ["message"] = "Aucune reponse preparee pour l'assistant " + assistantId + " (POST /standin/assistant/" + assistantId + "/reponse)." };
        threads[threadId] = messages;
        runs[runId] = run;
        JsonNode reponse = run.DeepClone();
        reponse["status"] = "queued";
        reponse.AsObject().Remove("last_error");
        return reponse;
    }

    static JsonObject Message(string role, string texte) => new JsonObject
    {
        ["id"] = "msg_" + Guid.NewGuid().ToString("N"), ["object"] = "thread.message", ["role"] = role,
        ["content"] = new JsonArray(new JsonObject { ["type"] = "text", ["text"] = new JsonObject { ["value"] = texte, ["annotations"] = new JsonArray() } }),
    };

    // POST /v1/embeddings {input: text or texts}: a deterministic hashed bag of words, of unit length.
    static JsonNode Embeddings(string corps)
    {
        JsonNode requete = JsonNode.Parse(corps), entree = requete["input"] ?? throw new RequeteInvalide("input manquant");
        IEnumerable<string> textes = entree is JsonArray liste ? liste.Select(t => (string)t) : new[] { (string)entree };
        JsonArray data = new JsonArray(textes.Select((texte, i) => (JsonNode)new JsonObject
        {
            ["object"] = "embedding", ["index"] = i, ["embedding"] = new JsonArray(Embedding(texte).Select(v => (JsonNode)v).ToArray()),
        }).ToArray());
        return new JsonObject { ["object"] = "list", ["data"] = data, ["model"] = (string)requete["model"] };
    }

    static float[] Embedding(string texte)
    {
        float[] v = new float[DIMENSION_EMBEDDING];
        foreach (Match mot in Regex.Matches(texte.ToLowerInvariant(), @"\w+"))
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(mot.Value)) h = (h ^ b) * 16777619;
            v[h % DIMENSION_EMBEDDING] += 1;
        }
        float norme = (float)Math.Sqrt(v.Sum(x => x * x));
        return norme == 0 ? v : v.Select(x => x / norme).ToArray();
    }

    // POST /vectors/upsert {vectors:[{id, values, metadata}]}.
    static JsonNode Upsert(string corps, string dossier)
    {
        JsonObject index = LireFichier(dossier, "pinecone");
        JsonArray vecteurs = JsonNode.Parse(corps)["vectors"]?.AsArray() ?? throw new RequeteInvalide("vectors manquant");
        foreach (JsonNode v in vecteurs) index[(string)v["id"]] = new JsonObject { ["values"] = v["values"].DeepClone(), ["metadata"] = v["metadata"]?.DeepClone() };
        EcrireFichier(dossier, "pinecone", index);
        return new JsonObject { ["upsertedCount"] = vecteurs.Count };
    }

    // POST /query {vector, topK, filter}: cosine similarity over the vectors upserted before that pass the filter.
    static JsonNode Query(string corps, string dossier)
    {
        JsonNode requete = JsonNode.Parse(corps);
        float[] vecteur = requete["vector"].AsArray().Select(x => (float)x).ToArray();
        JsonObject filtre = requete["filter"] as JsonObject;
        var scores = new List<(string id, float score)>();
        foreach (var (id, v) in LireFichier(dossier, "pinecone"))
        {
            float[] valeurs = v["values"].AsArray().Select(x => (float)x).ToArray();
            if (valeurs.Length != vecteur.Length) throw new RequeteInvalide("Vector dimension " + vecteur.Length + " does not match the dimension of the index " + valeurs.Length);
            if (filtre != null && !filtre.All(c => Passe(v["metadata"]?[c.Key], c.Value))) continue;
            float produit = 0, n1 = 0, n2 = 0;
            for (int i = 0; i < vecteur.Length; i++) { produit += vecteur[i] * valeurs[i]; n1 += vecteur[i] * vecteur[i]; n2 += valeurs[i] * valeurs[i]; }
            scores.Add((id, n1 == 0 || n2 == 0 ? 0 : produit / (float)Math.Sqrt(n1 * n2)));
        }
        return new JsonObject { ["matches"] = new JsonArray(scores.OrderByDescending(s => s.score).Take((int?)requete["topK"] ?? 10)
            .Select(s => (JsonNode)new JsonObject { ["id"] = s.id, ["score"] = s.score }).ToArray()) };
    }

    // Pinecone's metadata filter for one field, as the client sends it: {"$in": [values]}; a list in the metadata matches on any element.
    static bool Passe(JsonNode valeur, JsonNode condition)
    {
        if (!(condition is JsonObject op && op.Count == 1 && op["$in"] is JsonArray voulues)) throw new RequeteInvalide("filtre non gere: " + condition?.ToJsonString());
        return valeur != null && (valeur is JsonArray l ? l : new JsonArray(valeur.DeepClone())).Any(x => voulues.Any(y => JsonNode.DeepEquals(x, y)));
    }

    static JsonObject LireFichier(string dossier, string nom)
    {
        string chemin = Path.Combine(dossier, "standin", nom + ".json");
        return File.Exists(chemin) ? JsonNode.Parse(File.ReadAllText(chemin)).AsObject() : new JsonObject();
    }

    static void EcrireFichier(string dossier, string nom, JsonObject contenu)
    {
        Directory.CreateDirectory(Path.Combine(dossier, "standin"));
        File.WriteAllText(Path.Combine(dossier, "standin", nom + ".json"), contenu.ToJsonString(optionsJson));
    }
}
