using System;

/// <summary>
/// Un groupement d'etablissements (table groupement).
/// </summary>
[Serializable]
public class Groupement
{
}
