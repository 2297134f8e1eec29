using System.IO;
using UnityEngine;

/// <summary>
/// Enregistrements sur le disque de l'appareil.
/// </summary>
public class saveOnDisk : MonoBehaviour
{
    public static void creerDossierSiExistePas(string inChemin)
    {
        if (!Directory.Exists(inChemin))
        {
            Directory.CreateDirectory(inChemin);
        }
    }

    /// <summary>
    /// Le chemin avec des "/" a la place des "\".
    /// </summary>
    public static string recupCheminDoubleSlash(string inChemin)
    {
        return inChemin.Replace("\\", "/");
    }
}
