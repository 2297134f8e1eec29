// Stand-in for the Unity engine's Application: paths, version, reachability, and the Quit and OpenURL requests recorded for the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dossierPersistant;
        /// <summary>UNITY_PERSISTENT_DATA_PATH, else a temporary folder made once.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dossierPersistant == null)
                {
                    string chemin = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    dossierPersistant = string.IsNullOrEmpty(chemin) ? Directory.CreateTempSubdirectory("unity-").FullName : Directory.CreateDirectory(chemin).FullName;
                }
                return dossierPersistant;
            }
        }
        /// <summary>The data files shipped with the scripts (StreamingAssets/ beside the program).</summary>
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>The build's version (its player settings); settable by the host.</summary>
        public static string version = "100";
        /// <summary>Settable by the host; reachable by default.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Set by Quit(): the host ends the run.</summary>
        public static bool QuitDemande;
        /// <summary>The last URL given to OpenURL (no browser here).</summary>
        public static string DerniereUrlOuverte;

        public static void Quit() => QuitDemande = true;
        public static void OpenURL(string url) => DerniereUrlOuverte = url;
    }
}
