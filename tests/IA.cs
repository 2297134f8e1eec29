using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The AI plumbing: an assistant run's rate-limit and failure branches, and the ranking by embeddings.</summary>
public class IA
{
    // As its callers do: a component, the prompt, the assistant id; the reply is left in outMessageReponse.
    static AssistantApiOpenAI Demander(string prompt, string idAssistant)
    {
        // The rate-limit flag and wait time are static, so they are cleared before each run;
        // otherwise one run's values would carry into the next.
        Moteur.Reinitialiser();
        AssistantApiOpenAI.saturationTPM = false;
        AssistantApiOpenAI.timeToWaitBeforeRestart = 0;
        var assistant = new GameObject("assistant").AddComponent<AssistantApiOpenAI>();
        assistant.StartCoroutine(assistant.lancerRequeteAssistant(prompt, idAssistant, false));
        // Without running to idle, the coroutine would only have started and the run would not
        // have finished.
        Moteur.TournerJusquauRepos();
        return assistant;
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
        Serveur.Poster("standin/assistant/asst_correcteur/saturation", "0.5"); // "Please try again in 500ms."
        Assert.Equal("{\"texteCorrige\":\"Bonjour\"}", Demander("Bonjourr", "asst_correcteur").outMessageReponse);
        Assert.Equal(0.5f, AssistantApiOpenAI.timeToWaitBeforeRestart);
    }

    [Fact]
    public void UnRunEchoueLaisseLaReponseVideSansRelance()
    {
        var assistant = Demander("Une question ?", "asst_sans_reponse_preparee");
        Assert.Equal("", assistant.outMessageReponse);
        Assert.Equal("failed", assistant.status_run_actuel);
        Assert.False(AssistantApiOpenAI.saturationTPM);
        // Under 2 s of game time means there was no rate-limit wait and no retry.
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
        // (1, 0.2) points almost the same way as the query (1, 0) and ranks ahead of (1, 1), so a
        // limit of 1 keeps id 2 alone.
        Assert.Equal(new[] { 2 }, EmbeddingAvecId.recupListIdCorrespondanceDecroissante(requete, embeddings, 1));
        Assert.Equal(new[] { 2, 4 }, EmbeddingAvecId.recupListIdCorrespondanceDecroissante(requete, embeddings, 10)); // 1 scores 0 and 3 below it: left out
        // A null query yields an empty list rather than an exception.
        Assert.Empty(EmbeddingAvecId.recupListIdCorrespondanceDecroissante(null, embeddings, 10));
    }
}
