using System.Collections;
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
    private string repertoireServeur = "";

    void Awake()
    {
        saisiCheminImage.onValueChanged.AddListener(choixImage);
    }

    public void initialisation(int inIdDonneeImage, string inLienImage, string inRepertoireServeur)
    {
        idDonneeImage = inIdDonneeImage;
        repertoireServeur = inRepertoireServeur;
        saisiCheminImage.text = "";
        afficheurNomImage.text = inLienImage;
    }

    /// <summary>
    /// L'appelant envoie lui-meme l'image choisie (obtenirUrlImage) : elle ne devient pas une image de la bibliotheque.
    /// </summary>
    public void initialisation(string inRepertoireServeur, string inLienImage)
    {
        initialisation(-1, inLienImage, "");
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

    void choixImage(string inChemin)
    {
        if (repertoireServeur != "")
        {
            StartCoroutine(envoyerImageBibliotheque(inChemin.Trim()));
        }
    }

    /// <summary>
    /// L'image choisie est envoyee dans le dossier du serveur donne, puis devient une image de la
    /// bibliotheque (son nomServeur est son chemin depuis upload/Image/BibliothequeImage/) dont l'ID
    /// est garde; une image introuvable ou un envoi rate laisse l'image d'avant.
    /// </summary>
    IEnumerator envoyerImageBibliotheque(string inChemin)
    {
        UploadImageToServer envoiImage = gameObject.AddComponent<UploadImageToServer>();
        yield return StartCoroutine(envoiImage.UploadImageToServerFromLocal("", inChemin, repertoireServeur, true, 200000d));
        string nomImage = envoiImage.obtenirNomImageServeur();
        Destroy(envoiImage);
        if (nomImage == "")
        {
            yield break;
        }
        DonneeImage donneeImage = new DonneeImage { nomServeur = "../../../" + repertoireServeur + nomImage, legende = Path.GetFileNameWithoutExtension(inChemin) };
        AjouterCaseBDDretourObjet ajoutImage = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        yield return StartCoroutine(ajoutImage.ecrireDansBDD("bibliotheque_image", -1, JsonUtility.ToJson(donneeImage), 0, true, true, 0, 0));
        donneeImage = ajoutImage.recupObjet<DonneeImage>();
        Destroy(ajoutImage);
        if (donneeImage != null && donneeImage.ID != -1)
        {
            idDonneeImage = donneeImage.ID;
            afficheurNomImage.text = nomImage;
        }
    }
}
