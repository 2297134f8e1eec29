using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The server stand-in in-process on a free loopback port over a temporary data folder; the settings point at it.</summary>
public sealed class Serveur
{
    public static readonly string Donnees = Path.Combine(Path.GetTempPath(), "tests-serveur-" + Guid.NewGuid().ToString("N"));
    public static readonly string Adresse;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Demarrer() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Serveur).TypeHandle);

    static Serveur()
    {
        Directory.CreateDirectory(Donnees);
        Adresse = Hote.Demarrer(Donnees);
    }

    /// <summary>A test's own table rows, stored as the server stand-in keeps them.</summary>
    public static void Table(string nom, params object[] objets)
    {
        var lignes = new JArray();
        int id = 1;
        foreach (object o in objets)
        {
            JObject objet = JObject.Parse(JsonUtility.ToJson(o));
            objet["ID"] = id;
            lignes.Add(new JObject { ["ID"] = id++, ["version"] = 0, ["actif"] = true, ["public"] = true, ["niveauUtilisateur"] = -1, ["niveauExperience"] = -1, ["OBJET_UNITY"] = objet });
        }
        File.WriteAllText(Path.Combine(Donnees, nom + ".json"), lignes.ToString());
    }

    /// <summary>Rows under the IDs that their objects carry, for the code that looks a row up by a fixed ID (a module, a usage type).</summary>
    public static void TableAvecId(string nom, params object[] objets)
    {
        Table(nom, objets);
        JArray lignes = Lire(nom);
        for (int i = 0; i < objets.Length; i++) lignes[i]["ID"] = lignes[i]["OBJET_UNITY"]["ID"] = JObject.Parse(JsonUtility.ToJson(objets[i]))["ID"];
        File.WriteAllText(Path.Combine(Donnees, nom + ".json"), lignes.ToString());
    }

    public static JArray Lire(string nom)
    {
        string chemin = Path.Combine(Donnees, nom + ".json");
        return File.Exists(chemin) ? JArray.Parse(File.ReadAllText(chemin)) : new JArray();
    }

    /// <summary>Runs an action while the server can't be reached (a connection refused), then points back at the stand-in.</summary>
    public static void Injoignable(Action action)
    {
        string adresse = InfoGeneral.adresseServer;
        InfoGeneral.adresseServer = "http://127.0.0.1:1/";
        try { action(); }
        finally { InfoGeneral.adresseServer = adresse; }
    }

    static readonly HttpClient client = new HttpClient();

    /// <summary>A JSON post to the server stand-in (its OpenAI, Pinecone and own paths); the reply text.</summary>
    public static string Poster(string chemin, string corps) =>
        client.PostAsync(Adresse + chemin, new StringContent(corps, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;

    /// <summary>The reply the stand-in's assistant gives to its next run.</summary>
    public static void Repondre(string assistant, string reponse) => Poster("standin/assistant/" + assistant + "/reponse", reponse);

    /// <summary>A new Pinecone index holding these texts' embeddings, with their usage type; the upsert's reply.</summary>
    public static string Indexer(params (string id, int typeUsage, string texte)[] questions)
    {
        File.Delete(Path.Combine(Directory.CreateDirectory(Path.Combine(Donnees, "standin")).FullName, "pinecone.json"));
        var embeddings = JObject.Parse(Poster("v1/embeddings", new JObject { ["input"] = new JArray(questions.Select(q => q.texte)) }.ToString()))["data"];
        return Poster("vectors/upsert", new JObject { ["vectors"] = new JArray(questions.Select((q, i) =>
            new JObject { ["id"] = q.id, ["values"] = embeddings[i]["embedding"], ["metadata"] = new JObject { ["typeUsage"] = q.typeUsage } })) }.ToString());
    }
}
