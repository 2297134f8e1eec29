using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Choix d'une image sur l'ordinateur : l'utilisateur saisit le chemin local du fichier. Affiche
/// le nom de l'image deja sur le serveur et garde l'ID de sa donnee image.
/// </summary>
public class RechercherImagePC : MonoBehaviour
{
    public InputField saisiCheminImage;
    public Text afficheurNomImage;

    public int idDonneeImage = -1;

    public void initialisation(int inIdDonneeImage, string inLienImage, string inRepertoireServeur)
    {
        idDonneeImage = inIdDonneeImage;
        saisiCheminImage.text = "";
        afficheurNomImage.text = inLienImage;
    }

    public void initialisation(string inRepertoireServeur, string inLienImage)
    {
        initialisation(-1, inLienImage, inRepertoireServeur);
    }

    /// <summary>
    /// Chemin local de l'image choisie, "" si aucune image n'a ete choisie.
    /// </summary>
    public string obtenirUrlImage()
    {
        string chemin = saisiCheminImage.text.Trim();
        if (chemin != "" && !File.Exists(chemin))
        {
            FonctionDebug.Log("Image introuvable : " + chemin);
        }
        return chemin;
    }
}
