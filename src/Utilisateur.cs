using System;

/// <summary>
/// Un compte utilisateur (table utilisateur).
/// </summary>
[Serializable]
public class Utilisateur
{
}
