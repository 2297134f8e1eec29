/// <summary>
/// Une question réduite à son texte et sa bonne réponse, telle qu'échangée avec les assistants.
/// </summary>
[System.Serializable]
public class QuestionSimplifiePourChatGPT
{
    public string question = "";
    public string bonneReponse = "";
}
