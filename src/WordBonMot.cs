using System;

/// <summary>
/// Un mot du dictionnaire avec sa definition.
/// </summary>
[Serializable]
public class WordBonMot
{
    public string word = "";
    public string def = "";
}
