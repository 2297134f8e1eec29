using UnityEngine;

/// <summary>
/// Scene du jeu en cours, "" hors jeu.
/// </summary>
public class SceneController : MonoBehaviour
{
    public static string actualSceneName = "";
}
