using UnityEngine;

/// <summary>
/// Un probleme signale dans la liste des problemes; garde celui en edition pendant qu'on va voir
/// son utilisateur, sa question ou son animation.
/// </summary>
public class OM_AfficheurProblemeHorsLigne : MonoBehaviour
{
    public static SignalerProblemeEnJeu problemeEnEdition = null;
}
