using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The server stand-in in-process on a free loopback port over a temporary data folder; the settings point at it.</summary>
public sealed class Serveur
{
    public static readonly string Donnees = Path.Combine(Path.GetTempPath(), "tests-serveur-" + Guid.NewGuid().ToString("N"));
    public static readonly string Adresse;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Demarrer() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Serveur).TypeHandle);

    static Serveur()
    {
        Directory.CreateDirectory(Donnees);
        Adresse = Hote.Demarrer(Donnees);
    }

    /// <summary>A test's own table rows, stored as the server stand-in keeps them.</summary>
    public static void Table(string nom, params object[] objets)
    {
        var lignes = new JArray();
        int id = 1;
        foreach (object o in objets)
        {
            JObject objet = JObject.Parse(JsonUtility.ToJson(o));
            objet["ID"] = id;
            lignes.Add(new JObject { ["ID"] = id++, ["version"] = 0, ["actif"] = true, ["public"] = true, ["niveauUtilisateur"] = -1, ["niveauExperience"] = -1, ["OBJET_UNITY"] = objet });
        }
        File.WriteAllText(Path.Combine(Donnees, nom + ".json"), lignes.ToString());
    }

    public static JArray Lire(string nom)
    {
        string chemin = Path.Combine(Donnees, nom + ".json");
        return File.Exists(chemin) ? JArray.Parse(File.ReadAllText(chemin)) : new JArray();
    }
}
