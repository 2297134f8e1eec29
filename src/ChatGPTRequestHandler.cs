/*
 * Serializable classes that mirror OpenAI request and reply JSON: a chat message with a role and
 * content, a chat request with a model and sampling settings, and the choices list of a chat
 * reply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UIElements;

[System.Serializable]
public class MessageOpenAI
{
	public const string ROLE_FACT_CHECKEUR = "Vérificateur de faits avec sources";
	public const string ROLE_REDACTEUR_QUIZZ = "Tu es un expert en création de quiz ludiques destinés à des personnes âgées en maison de retraite. Tout ce que tu dis doit être vrai et vérifiable. ";
    public const string ROLE_CORRECTEUR_ORTHOGRAPHIQUE = "Correcteur/Relecteur";
    /// <summary>
    /// The role stays "user" unless it is changed afterwards, because the constructor sets only
    /// content.
    /// </summary>
    public string role = "user";
    public string content = "";

    public MessageOpenAI(string inPrompt)
    {
        content = inPrompt;
    }
}

[System.Serializable]
public class RequeteChatGPT
{
    public const string MODEL_GPT4_TURBO = "gpt-4-turbo";
    public const string MODEL_GPT4o = "gpt-4o"; 
    public string model = MODEL_GPT4o;
    public List<MessageOpenAI> messages = new List<MessageOpenAI>();
    /// <summary>
    /// When they are not set, temperature and top_p keep the double default of 0.
    /// </summary>
    public double temperature;
    public double top_p;
}

[System.Serializable]
public class RequeteFineTuneModel
{
    public string model = "";
    public string prompt = "";
}

[System.Serializable]
public class ReponseOpenAI
{
    public List<ReponseChoiceOpenAI> choices;
}

[System.Serializable]
public class ReponseChoiceOpenAI
{
    public ReponseMessageOpenAI message;
}

[System.Serializable]
public class ReponseMessageOpenAI
{
    public string role = "";
    public string content = "";
}
