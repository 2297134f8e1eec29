using UnityEngine;

/// <summary>
/// Catalogue des animations en ligne.
/// </summary>
public class Ca_CatalogueEnLigne : MonoBehaviour
{
    /// <summary>
    /// Faux tant que le catalogue affiche ses animations.
    /// </summary>
    public bool affichageTermine = true;
}
