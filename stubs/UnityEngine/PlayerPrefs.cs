// Stand-in for the Unity engine's PlayerPrefs: a JSON file in Application.persistentDataPath, kept in memory.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JObject valeurs;
        static string Fichier => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static JObject Valeurs => valeurs ??= File.Exists(Fichier) ? JObject.Parse(File.ReadAllText(Fichier)) : new JObject();

        static void Mettre(string cle, JToken v) { Valeurs[cle] = v; Save(); }
        static T Lire<T>(string cle, T defaut) => Valeurs.TryGetValue(cle, out JToken v) ? v.ToObject<T>() : defaut;

        public static void SetString(string key, string value) => Mettre(key, value);
        public static void SetInt(string key, int value) => Mettre(key, value);
        public static void SetFloat(string key, float value) => Mettre(key, value);
        public static string GetString(string key, string defaultValue = "") => Lire(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Lire(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Lire(key, defaultValue);
        public static bool HasKey(string key) => Valeurs.ContainsKey(key);
        public static void DeleteKey(string key) { Valeurs.Remove(key); Save(); }
        public static void Save() => File.WriteAllText(Fichier, Valeurs.ToString());
    }
}
