using System;
using System.Collections.Generic;

/// <summary>
/// Regles d'une liste de blocs (question, reponses, indices ou astuce) pour un type d'usage.
/// </summary>
[Serializable]
public class BlocUsage
{
    /// <summary>
    /// Nom du champ montre a l'editeur (ex. "Question", "Réponses").
    /// </summary>
    public string nomChamp = "";
    /// <summary>
    /// Vrai quand le texte est impose (choisi dans listTextImpose), donc pas corrige.
    /// </summary>
    public bool textImpose = false;
    public List<string> listTextImpose = new List<string>();
    public bool videoPossible = false;
}
