using System;
using System.Collections.Generic;

/// <summary>
/// Une sequence de formulaire : ses types d'usage (ID).
/// </summary>
[Serializable]
public class Sequence
{
    public int ID = -1;
    public List<int> typesUsages = new List<int>();
}
