using UnityEngine;

/// <summary>
/// Ecran de creation / edition d'une question (scene PCA_CreationQuestion).
/// </summary>
public class PCA_CreationQuestion : MonoBehaviour
{
    // type d'usage choisi dans l'ecran (-1 : aucun)
    public static int localTypeUsageSelectionne = -1;
}
