using System.Collections.Generic;

/// <summary>
/// Le thread envoyé avec la création du run : les messages, dans l'ordre.
/// </summary>
[System.Serializable]
public class RequeteAssistant
{
    public List<MessageOpenAI> messages = new List<MessageOpenAI>();
}
