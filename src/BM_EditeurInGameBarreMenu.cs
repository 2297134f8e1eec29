using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Barre de menu de l'edition en jeu d'une question.
/// </summary>
public class BM_EditeurInGameBarreMenu : MonoBehaviour
{
    /// <summary>
    /// Les editeurs des blocs affiches, dans l'ordre des blocs.
    /// </summary>
    public static List<EG_EditBlocImageSon> listEditBlocImageSon = new List<EG_EditBlocImageSon>();
}
