using System;
using System.Collections.Generic;

/// <summary>
/// Une image de la bibliotheque (table bibliotheque_image); le fichier est
/// upload/Image/BibliothequeImage/ + nomServeur.
/// </summary>
[Serializable]
public class DonneeImage
{
    public int ID = -1;
    public string nomServeur = "";
    public string legende = "";

    public static List<DonneeImage> listPreCharge = new List<DonneeImage>();

    public static DonneeImage recupDonneeImagePrecharge(int inIdDonneeImage)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i] != null && listPreCharge[i].ID == inIdDonneeImage)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Une donnee nulle ou deja presente n'est pas ajoutee.
    /// </summary>
    public static void ajoutDonneeImageAListePrecharge(DonneeImage inDonneeImage)
    {
        if (inDonneeImage != null && recupDonneeImagePrecharge(inDonneeImage.ID) == null)
        {
            listPreCharge.Add(inDonneeImage);
        }
    }
}
