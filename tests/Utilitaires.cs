/*
 * Runs server and file helpers the way the game runs them, either a component's coroutine through
 * Lancer or a static call, against the local server at Serveur.Adresse and a local FTP server,
 * then checks returned values and stored rows or files. Settings changed for a test, such as host
 * redirections, proxy fields, environment variables and the crypto key, are put back in finally
 * blocks because they are static or process-wide.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Pdf.IO;
using UnityEngine;
using Xunit;

/// <summary>The server and file utilities, called as their callers call them, on the server and FTP stand-ins.</summary>
public class Utilitaires
{
    static readonly string adresse = Serveur.Adresse;

    // A helper component added at run time, its coroutine run until nothing is pending.
    static T Lancer<T>(Func<T, IEnumerator> travail) where T : MonoBehaviour
    {
        Moteur.Reinitialiser();
        T composant = new GameObject(typeof(T).Name).AddComponent<T>();
        composant.StartCoroutine(travail(composant));
        Moteur.TournerJusquauRepos();
        // No logged error is allowed even when the call fails, so a failing call in these tests
        // must not log one.
        Assert.Empty(Moteur.Erreurs);
        return composant;
    }

    [Fact]
    public void RenommeUneLigneEtRefuseUnIdAbsent()
    {
        Serveur.Table("outils", new OutilPelradex { nom = "Quiz" });
        // An existing ID gives the PHP answer modifie and the new name in the row.
        Assert.Equal("modifie", Lancer<ModifierNomElementBDD>(m => m.modifierDansBDD("outils", 1, "Quiz musical")).recupRetourPhp());
        Assert.Equal("Quiz musical", (string)Serveur.Lire("outils")[0]["OBJET_UNITY"]["nom"]);

        // An absent ID gives no answer and leaves the one row untouched.
        Assert.Null(Lancer<ModifierNomElementBDD>(m => m.modifierDansBDD("outils", 9, "Autre")).recupRetourPhp());
        Assert.Equal("Quiz musical", (string)Serveur.Lire("outils").Single()["OBJET_UNITY"]["nom"]);
    }

    [Fact]
    public void LeServeurFaitLePdfDeLaGazette()
    {
        string etablissement = JsonUtility.ToJson(new Etablissement { ID = 4, raisonSocial = "Les Tilleuls" });
        string gazette = "{\"ID\":3,\"titre\":\"Fête de printemps\",\"articles\":[{\"texte\":\"" + string.Join(" ", Enumerable.Repeat("Chorale du mardi.", 300)) + "\"}]}";
        var pdf = Lancer<CreationPDFGazetteBDD>(c => c.envoyerCreationGazette(gazette, etablissement, "{\"edito\":\"Bonjour à tous\"}", "gazette_etablissement"));
        // The file name joins the type argument and the gazette's ID 3.
        Assert.Equal("upload/Gazette/gazette_etablissement_3.pdf", pdf.retourServeur);
        using (var document = PdfReader.Open(Path.Combine(Serveur.Donnees, pdf.retourServeur), PdfDocumentOpenMode.Import))
            Assert.Equal("Gazette Les Tilleuls", document.Info.Title);

        pdf = Lancer<CreationPDFGazetteBDD>(c => c.envoyerCreationGazette("pas du json", etablissement, "{}", "gazette_etablissement"));
        // Unparsable gazette JSON comes back as the server's message, not as a path.
        Assert.Equal("OBJET_GAZETTE_ETABLISSEMENT n'est pas un objet JSON", pdf.retourServeur);
    }

    [Fact]
    public void CreeUneSalleDeVisio()
    {
        Serveur.Table("google_meet_spaces");
        Lancer<OperationGoogleMeetAPI>(o => o.creationSalleVisio());
        var salle = Serveur.Lire("google_meet_spaces").Single()["OBJET_UNITY"];
        Assert.Equal(("OPEN", "ALL"), ((string)salle["config"]["accessType"], (string)salle["config"]["entryPointAccess"]));

        Moteur.RedirectionHotes["meet.googleapis.com"] = "http://127.0.0.1:1"; // nothing listens there
        try { Lancer<OperationGoogleMeetAPI>(o => o.creationSalleVisio()); }
        finally { Moteur.RedirectionHotes["meet.googleapis.com"] = adresse; }
        // The failed call adds no row and logs no error, as Lancer asserts.
        Assert.Single(Serveur.Lire("google_meet_spaces"));
    }

    [Fact]
    public void FichiersDuServeurTailleEtProxy()
    {
        Directory.CreateDirectory(Path.Combine(Serveur.Donnees, "upload/PJ"));
        File.WriteAllBytes(Path.Combine(Serveur.Donnees, "upload/PJ/son.mp3"), new byte[1234]);
        string present = adresse + "upload/PJ/son.mp3", absent = adresse + "upload/PJ/absent.mp3";
        Assert.True(Lancer<FonctionServeur>(f => f.testerSiFichierExist(present)).testFichierExist);
        Assert.False(Lancer<FonctionServeur>(f => f.testerSiFichierExist(absent)).testFichierExist);
        Assert.Equal((true, false), (FonctionServeur.fichierExist(present), FonctionServeur.fichierExist(absent)));
        // getNbByteURL gives the 1234 bytes written, and 0 for an absent file.
        Assert.Equal((1234L, 0L), (FonctionServeur.getNbByteURL(present), FonctionServeur.getNbByteURL(absent)));

        // through a proxy: the server stand-in answers the absolute URL's path itself
        FonctionServeur.proxyChoisi = "127.0.0.1";
        try
        {
            FonctionServeur.portChoisi = new Uri(adresse).Port.ToString();
            Assert.True(FonctionServeur.fichierExist("http://fichiers.example/upload/PJ/son.mp3"));
            FonctionServeur.portChoisi = "1";
            // A proxy port where nothing answers makes even a present file count as absent.
            Assert.False(FonctionServeur.fichierExist(present));
        }
        finally { FonctionServeur.proxyChoisi = FonctionServeur.portChoisi = ""; }

        // An image name gets a .jpeg extension after PJ_, the day as ddMMyyyy and five digits; a
        // video name gets 13 digits and no extension.
        Assert.Matches("^PJ_" + DateTime.Now.ToString("ddMMyyyy") + "[0-9]{5}\\.jpeg$", FonctionServeur.GenererNomDePieceJointe("http://a.example/photo.jpg"));
        Assert.Matches("^PJ_[0-9]{13}$", FonctionServeur.GenererNomDePieceJointe("http://a.example/video.ogv"));
    }

    [Fact]
    public void LitUnFichierParFtp()
    {
        string dossier = Path.Combine(Serveur.Donnees, "ftp");
        Directory.CreateDirectory(Path.Combine(dossier, "www/launcher/maj"));
        File.WriteAllText(Path.Combine(dossier, "www/launcher/maj/version.txt"), "4.2.1");
        // The FTP helper reads its host from HOTE_FTP, here the local server started on the
        // folder.
        Environment.SetEnvironmentVariable("HOTE_FTP", FtpStandIn.Demarrer(dossier));
        try
        {
            // Paths are relative to www/launcher: maj/version.txt reads the file written above.
            Assert.Equal("4.2.1", Encoding.UTF8.GetString(FonctionServeur.readFileFtp("maj/version.txt")));
            Assert.Null(FonctionServeur.readFileFtp("maj/absent.txt"));
        }
        finally { Environment.SetEnvironmentVariable("HOTE_FTP", null); }
    }

    [Fact]
    public void ChiffreEtRelitUneSauvegardeLocaleHachageEtAdresse()
    {
        string fichier = Path.Combine(Serveur.Donnees, "outilHorsLigne.txt");
        try
        {
            // The key is set before the derivation and again in finally, so the key of this test
            // does not reach later ones.
            Cryptage.Key = new byte[32];
            Cryptage.defineComputerCryptoKey("/home/ehpad/Pelradex");
            // The object is written as JSON, encrypted with the derived key and IV, and read back
            // through lireObjetFichierTexte.
            File.WriteAllBytes(fichier, Cryptage.EncryptStringToBytes(JsonUtility.ToJson(new OutilPelradex { nom = "Loto" }), Cryptage.Key, Cryptage.IV));
            Assert.Equal("Loto", FonctionGeneral.lireObjetFichierTexte<OutilPelradex>(fichier).nom);
            // Read as Latin-1 text, the file does not show the name in plain.
            Assert.DoesNotContain("Loto", File.ReadAllText(fichier, Encoding.Latin1));

            Cryptage.defineComputerCryptoKey("/opt/autre/poste");
            // A key derived from another path gives null rather than an exception.
            Assert.Null(FonctionGeneral.lireObjetFichierTexte<OutilPelradex>(fichier));
        }
        finally { Cryptage.Key = new byte[32]; }

        // An empty password hashes to an empty string, while a non-empty one gives the fixed
        // Base64 digest asserted next.
        Assert.Equal("", Cryptage.hashMDP(""));
        Assert.Equal("EF+ayAGwuaPf6vFzmp0K+IF+sdww3CxMs+8V7JU7iKV5EEB5NA14uX0pGlM8a7ZR8pq0Wcp1f8FKr8QfN7rAEQ==", Cryptage.hashMDP("mot de passe é"));
    }
}
