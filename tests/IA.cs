using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Area 6, the AI plumbing: assistant runs, embeddings and Pinecone, on the server stand-in's OpenAI and Pinecone paths.</summary>
public class IA
{
    // As its callers do: a component, the prompt, the assistant id; the reply is left in outMessageReponse.
    static AssistantApiOpenAI Demander(string prompt, string idAssistant)
    {
        Moteur.Reinitialiser();
        AssistantApiOpenAI.saturationTPM = false;
        AssistantApiOpenAI.timeToWaitBeforeRestart = 0;
        var assistant = new GameObject("assistant").AddComponent<AssistantApiOpenAI>();
        assistant.StartCoroutine(assistant.lancerRequeteAssistant(prompt, idAssistant, false));
        Moteur.TournerJusquauRepos();
        return assistant;
    }

    [Fact]
    public void LAssistantRepondAvecLaReponseDuThread()
    {
        Serveur.Repondre("asst_sous_themes", "{\"listeSujets\":[\"Les fleurs\",\"Les arbres\"]}");
        var assistant = Demander(JsonUtility.ToJson(new RequeteAssistantRechercheSousThematique("Nature", 2)), "asst_sous_themes");
        Assert.Equal(new[] { "Les fleurs", "Les arbres" }, JsonUtility.FromJson<ReponseAssistantRechercheSousThematique>(assistant.outMessageReponse).listeSujets);
        Assert.Equal("completed", assistant.status_run_actuel);
        Assert.Empty(Moteur.Erreurs);
    }

    [Fact]
    public void UneLimiteDeDebitFaitAttendrePuisRelancer()
    {
        Serveur.Repondre("asst_correcteur", "{\"texteCorrige\":\"Bonjour\"}");
        Serveur.Poster("standin/assistant/asst_correcteur/saturation", "2.5");
        var assistant = Demander("Bonjourr", "asst_correcteur");
        Assert.Equal("{\"texteCorrige\":\"Bonjour\"}", assistant.outMessageReponse);
        Assert.True(AssistantApiOpenAI.saturationTPM);
        Assert.Equal(2.5f, AssistantApiOpenAI.timeToWaitBeforeRestart);
        Assert.True(Time.time >= 3.5f); // two polls of 0.5 s and the 2.5 s wait
    }

    [Fact]
    public void UnRunEchoueLaisseLaReponseVideSansRelance()
    {
        var assistant = Demander("Une question ?", "asst_sans_reponse_preparee");
        Assert.Equal("", assistant.outMessageReponse);
        Assert.Equal("failed", assistant.status_run_actuel);
        Assert.False(AssistantApiOpenAI.saturationTPM);
        Assert.True(Time.time < 2);
        Assert.Empty(Moteur.Erreurs);
    }

    [Fact]
    public void ClasseLesIdParSimilariteDecroissante()
    {
        var embeddings = new List<EmbeddingAvecId>
        {
            new EmbeddingAvecId(1, new List<float> { 0, 1 }), new EmbeddingAvecId(2, new List<float> { 1, 0.2f }),
            new EmbeddingAvecId(3, new List<float> { -1, 0 }), new EmbeddingAvecId(4, new List<float> { 1, 1 }),
        };
        var requete = new List<float> { 1, 0 };
        Assert.Equal(new[] { 2 }, EmbeddingAvecId.recupListIdCorrespondanceDecroissante(requete, embeddings, 1));
        Assert.Equal(new[] { 2, 4 }, EmbeddingAvecId.recupListIdCorrespondanceDecroissante(requete, embeddings, 10)); // 1 scores 0 and 3 below it: left out
        Assert.Empty(EmbeddingAvecId.recupListIdCorrespondanceDecroissante(null, embeddings, 10));
    }

    [Fact]
    public void LaRechercheParLeSensRendLesQuestionsIndexeesDuTypeDUsage()
    {
        Serveur.Indexer(("11", 1, "Quelle est la capitale de la France ?"), ("12", 1, "Quel fleuve traverse Paris ?"),
            ("13", 2, "Quelle est la capitale de la France en 1900 ?"), ("14", 1, "Combien de pattes a une araignée ?"));

        Moteur.Reinitialiser();
        var pinecone = new GameObject("recherche").AddComponent<PineconeOperations>();
        pinecone.StartCoroutine(pinecone.QuerySimilarVectorsWithTexte("la capitale de la France", 2, "https://question-index.example", new List<int> { 1 }));
        Moteur.TournerJusquauRepos();
        Assert.Equal(new[] { 11, 14 }, pinecone.listIDrecupere); // 13 is as near but of another usage type; 14 shares "de"
    }
}
