using System;

/// <summary>
/// Un theme de questions (table themes).
/// </summary>
[Serializable]
public class ThemeEnLigne
{
}
