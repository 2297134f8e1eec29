using UnityEngine;

/// <summary>
/// Dialogue avec l'API OpenAI (déclaré par GPT_EditionQuestionSimplifie, aucun membre appelé).
/// </summary>
public class OperationApiOpenAI : MonoBehaviour
{
}
