using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cache en memoire des images deja chargees, par nom de fichier.
/// </summary>
public static class PieceJointeLocal
{
    static Dictionary<string, Sprite> listImage = new Dictionary<string, Sprite>();

    /// <summary>
    /// Le sprite garde sous ce nom, null s'il n'y en a pas.
    /// </summary>
    public static Sprite recupImageAvecNom(string inNom)
    {
        Sprite localSprite;
        listImage.TryGetValue(inNom, out localSprite);
        return localSprite;
    }

    /// <summary>
    /// Garde le sprite sous ce nom; un nom deja present n'est remplace que si inRemplacer.
    /// </summary>
    public static void ajouterPieceJointe(string inNom, Sprite inSprite, bool inRemplacer)
    {
        if (inSprite != null && (inRemplacer || !listImage.ContainsKey(inNom)))
        {
            listImage[inNom] = inSprite;
        }
    }
}
