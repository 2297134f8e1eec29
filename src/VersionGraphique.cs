using System;
using System.Collections.Generic;

/// <summary>
/// Une version graphique (table nouvelle_version_graphique).
/// </summary>
[Serializable]
public class VersionGraphique
{
    public int ID = -1;
    public string nom = "";
    /// <summary>
    /// Nom du paquet graphique sur le serveur (assetBundle3/), sans le suffixe de plateforme.
    /// </summary>
    public string nomAssetBundleAcharge = "";

    public static List<VersionGraphique> listPreCharge = new List<VersionGraphique>();
}
