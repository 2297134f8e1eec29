using System;

/// <summary>
/// Reponse de l'assistant correcteur : le texte corrige ("" quand il n'a rien rendu).
/// </summary>
[Serializable]
public class TexteSansFauteOrthographe
{
    public string texteCorrige = "";
}
