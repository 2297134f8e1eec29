using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editeur de defi.
/// </summary>
public class DW_EditionDefi : MonoBehaviour
{
    /// <summary>
    /// Vrai tant qu'un defi est en cours d'edition (le choix des etablissements y revient).
    /// </summary>
    public static bool enCoursDeditionDeDefi = false;
    /// <summary>
    /// Etablissements choisis ailleurs, a ajouter aux participants du defi edite.
    /// </summary>
    public static List<int> listEtablissementAajouter = new List<int>();
}
