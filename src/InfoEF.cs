using UnityEngine;

/// <summary>
/// Etat de l'editeur de formulaires de jeu : le formulaire en cours d'edition et son etat de
/// depart.
/// </summary>
public class InfoEF : MonoBehaviour
{
    public static FormulaireJeu formulaireEnEdition = new FormulaireJeu();
    public static FormulaireJeu formulaireBase = new FormulaireJeu();
}
