/*
 * Serializable data shapes for chat-model work. DonneeTrainingChatGPT always holds three messages
 * in the order system, user, assistant, which is the layout JsonUtility writes for each line of a
 * chat fine-tuning file. The babbage variant holds a prompt and completion pair instead. The data
 * sits in public fields, which JsonUtility serializes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimationSimplifiee
{
    public List<QuestionSimplifiePourChatGPT> listeQuestions = new List<QuestionSimplifiePourChatGPT>();
}

public class PromptPourChatGPT
{
    public const string texteToutEstOK = "Tout est OK";
}

[Serializable]
public class DonneeTrainingChatGPT
{
    public List<MessageTrainingChatGPT> messages = new List<MessageTrainingChatGPT>();

    /// <summary>
    /// The order is fixed: the instruction comes first, the user input second, and the expected
    /// answer last.
    /// </summary>
    public DonneeTrainingChatGPT(string inSystem, string inUser, string inAssistant)
    {
        MessageTrainingChatGPT temp1 = new MessageTrainingChatGPT();
        temp1.role = "system";
        temp1.content = inSystem;
        messages.Add(temp1);

        MessageTrainingChatGPT temp2 = new MessageTrainingChatGPT();
        temp2.role = "user";
        temp2.content = inUser;
        messages.Add(temp2);

        MessageTrainingChatGPT temp3 = new MessageTrainingChatGPT();
        temp3.role = "assistant";
        temp3.content = inAssistant;
        messages.Add(temp3);
    }
}

[Serializable]
public class MessageTrainingChatGPT
{
    public string role = "";
    public string content = "";
}

/// <summary>
/// La donnée à fournir à chatGPTpour le training avec la version Babbage
/// </summary>
[Serializable]
public class DonneeTrainingChatGPTbabbage
{
    public string prompt = "";
    public string completion = "";

    /// <summary>
    /// The user text becomes the prompt and the expected answer becomes the completion, with no
    /// role tags.
    /// </summary>
    public DonneeTrainingChatGPTbabbage(string inUser, string inAssistant)
    {
        prompt = inUser;
        completion = inAssistant;
    }
}
