using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chargement des scenes par leur nom, avec l'historique des scenes quittees pour revenir en
/// arriere.
/// </summary>
public class SceneControllerLauncher : MonoBehaviour
{
    private static List<string> historiqueScenes = new List<string>();

    public static void loadByName(string inNomScene)
    {
        string sceneActuelle = SceneManager.GetActiveScene().name;
        if (sceneActuelle != "")
        {
            historiqueScenes.Add(sceneActuelle);
        }
        FonctionDebug.Log("Chargement scene : " + inNomScene);
        SceneManager.LoadScene(inNomScene);
    }

    /// <summary>
    /// Recharge la derniere scene quittee; sans historique, rien ne se passe.
    /// </summary>
    public static void loadPrevScene()
    {
        if (historiqueScenes.Count == 0)
        {
            FonctionDebug.Log("Pas de scene precedente");
            return;
        }
        string scenePrecedente = historiqueScenes[historiqueScenes.Count - 1];
        historiqueScenes.RemoveAt(historiqueScenes.Count - 1);
        FonctionDebug.Log("Retour scene : " + scenePrecedente);
        SceneManager.LoadScene(scenePrecedente);
    }

    public static bool isSceneOpen(string inNomScene)
    {
        return SceneManager.GetActiveScene().name == inNomScene;
    }

    /// <summary>
    /// Ferme la scene jouee par-dessus la precedente (jeu d'une seule question) : retour a la
    /// precedente.
    /// </summary>
    public static void fermerDeuxiemeScene()
    {
        loadPrevScene();
    }
}
