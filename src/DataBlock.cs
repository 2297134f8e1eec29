using System;

/// <summary>
/// Un bloc d'une question : un texte avec, au choix, une image (fichier ou image de la
/// bibliotheque), un son et une video; -1 pour une donnee absente.
/// </summary>
[Serializable]
public class DataBlock
{
    public string texte = "";
    /// <summary>
    /// Nom du fichier image dans upload/Image/Question/.
    /// </summary>
    public string cheminImage = "";
    public int idDonneeImage = -1;
    public int idDonneeSon = -1;
    public int idDonneeVideo = -1;
    /// <summary>
    /// Extrait joue de la video (index dans DonneeVideo.listExtrait).
    /// </summary>
    public int pointeurExtraitVideo = 0;

    public bool imageDispo()
    {
        return cheminImage != "" || idDonneeImage != -1;
    }

    public bool sonDispo()
    {
        return idDonneeSon != -1;
    }
}
