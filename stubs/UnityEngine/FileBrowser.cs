// Stand-in for the SimpleFileBrowser kit's FileBrowser: no dialog; it answers as the user's choice would.
using System;
using System.IO;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        /// <summary>Calls onDone(false, path) with the path from FILEBROWSER_CHEMIN when set, else the suggested name
        /// (with the first extension) in the suggested folder, or in the current directory when that folder does not exist.</summary>
        public static void SaveFilePanel(string title, string message, string startingDirectory, string defaultName,
            string[] extensionArray, string buttonName, Action<bool, string> onDone)
        {
            string chemin = Environment.GetEnvironmentVariable("FILEBROWSER_CHEMIN");
            if (string.IsNullOrEmpty(chemin))
            {
                string dossier = !string.IsNullOrEmpty(startingDirectory) && Directory.Exists(startingDirectory) ? startingDirectory : Directory.GetCurrentDirectory();
                string nom = defaultName;
                if (extensionArray != null && extensionArray.Length > 0 && !nom.EndsWith("." + extensionArray[0])) nom += "." + extensionArray[0];
                chemin = Path.Combine(dossier, nom);
            }
            onDone(false, chemin);
        }
    }
}
