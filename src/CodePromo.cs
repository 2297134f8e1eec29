using System;

/// <summary>
/// Un code promotionnel.
/// </summary>
[Serializable]
public class CodePromo
{
}
