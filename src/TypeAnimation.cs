using System;

/// <summary>
/// Un type d'animation.
/// </summary>
[Serializable]
public class TypeAnimation
{
}
