using System;

/// <summary>
/// Un type d'usage des questions.
/// </summary>
[Serializable]
public class TypeUsage
{
}
