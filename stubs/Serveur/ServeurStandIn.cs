// Stands in for the application's server PHP scripts over its database: tables are JSON files in a data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

public static partial class ServeurStandIn
{
    // A script gets the posted fields and the data folder and returns its reply text; it throws RequeteInvalide for a 400.
    public delegate string Script(IFormCollection champs, string dossier);

    // Script path (relative to the server's address) -> script. Any other POST is a 404.
    public static readonly Dictionary<string, Script> Scripts = new Dictionary<string, Script>
    {
        ["scriptCommun/lectureBDD.php"] = LectureBDD,
        ["scriptCommun/lectureListBDD.php"] = LectureListBDD,
        ["scriptCommun/lectureListVsVersionBDD.php"] = LectureListVsVersionBDD,
        ["scriptCommun/lectureListVsIdEtablissementBDD.php"] = LectureListVsIdEtablissementBDD,
        ["scriptCommun/ajouterCaseBDD.php"] = AjouterCaseBDD,
        ["scriptCommun/scriptModifierNomElementBDD.php"] = ModifierNomElementBDD,
        ["scriptCommun/uploadImage.php"] = UploadImage,
        ["scriptCreationPDF/creationGazettePdfBDD7.php"] = CreationGazettePdf,
        ["scriptCommun/lectureGrosseTableBDD.php"] = LectureGrosseTableBDD,
        ["scriptCommun/supprimerElementBDD.php"] = SupprimerElementBDD,
        ["scriptUtilisationAnimation/AjoutModifListAnciennesUtilisations.php"] = AjoutModifListAnciennesUtilisations,
        ["scriptUtilisationAnimation/archivageUtilisationBDD.php"] = ArchivageUtilisationBDD,
        ["ModuleDeConnexion/scriptPhp/recupUtilisateurVsEmailBDD.php"] = RecupUtilisateurVsEmail,
        ["ModuleDeConnexion/scriptPhp/modifierUtilisateurBDD.php"] = ModifierUtilisateur,
        ["ModuleDeConnexion/scriptPhp/creerNouvelUtilisateurBDD.php"] = CreerNouvelUtilisateur,
        ["ModuleDeConnexion/scriptPhp/ajoutModifEtablissementBDD.php"] = AjoutModifEtablissement,
        ["ModuleDeConnexion/scriptPhp/premierMdpBienvenueBDD.php"] = PremierMdpBienvenue,
        ["scriptOutilModeration/ajoutModifTicketBDD.php"] = AjoutModifTicket,
        ["ModuleDeConnexion/scriptPhp/nouveauDemandeDocumentParMailBDD.php"] = (c, d) => EnvoyerMail(c, d, "demande document", "EMAIL_CLIENT"),
        ["ModuleDeConnexion/scriptPhp/reponsePelradexCommentaireParMailBDD.php"] = (c, d) => EnvoyerMail(c, d, "reponse commentaire", "EMAIL_CLIENT"),
        ["scriptEnvoiMail/EnvoiDemandeParrainageParMailBDD.php"] = (c, d) => EnvoyerMail(c, d, "parrainage", "EMAIL_FILLEUL"),
        ["scriptEnvoiMail/EnvoiDemandeParrainageDefiParMailBDD.php"] = (c, d) => EnvoyerMail(c, d, "parrainage defi", "EMAIL_FILLEUL"),
        ["scriptEnvoiMail/EnvoiEmailStandardBDD.php"] = (c, d) => EnvoyerMail(c, d, "standard", "EMAIL_DESTINATAIRE"),
        ["scriptFamille/ajoutModifObjetUnityBDD.php"] = AjoutModifObjetFamille,
        ["scriptOutilModeration/lireCommentaireVsListIdUserBDD.php"] = LireCommentaireVsListIdUser,
        ["scriptCommentaire/ajoutModifierCommentaireNoteBDD.php"] = AjoutModifierCommentaireNote,
        ["scriptCommentaire/modifierNoteAnimationBDD.php"] = ModifierNoteAnimation,
        ["scriptCatalogue/lectureAnimationCatalogueBDD.php"] = LectureAnimationCatalogue,
        ["scriptCommun/ajouterCaseBDDretourObjet.php"] = AjouterCaseBDDretourObjet,
    };

    public class RequeteInvalide : Exception
    {
        public RequeteInvalide(string message) : base(message) { }
    }

    static readonly object verrou = new object();
    static readonly JsonSerializerOptions optionsJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static WebApplication Demarrer(string dossierDonnees, string url)
    {
        string dossier = Path.GetFullPath(dossierDonnees);
        Directory.CreateDirectory(dossier);
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        WebApplication app = builder.Build();
        // The outside services' own paths (ServicesExterieurs.cs).
        app.Use((contexte, suivant) => ServicesExterieurs(contexte, suivant, dossier));
        // GET and HEAD: any file under the data folder (upload/..., assetBundle3/...), 404 if absent.
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(dossier),
            ServeUnknownFileTypes = true,
            DefaultContentType = "application/octet-stream",
        });
        app.Map("/v2/spaces", meet => meet.Run(contexte => CreationSalleMeet(contexte, dossier)));
        // POST: the script named by the path; anything else left (an unknown script, an absent file) is a 404.
        app.Run(async contexte =>
        {
            string chemin = contexte.Request.Path.Value.TrimStart('/');
            if (!HttpMethods.IsPost(contexte.Request.Method) || !Scripts.TryGetValue(chemin, out Script script))
            {
                contexte.Response.StatusCode = 404;
                return;
            }
            string reponse;
            try
            {
                IFormCollection champs = contexte.Request.HasFormContentType ? await contexte.Request.ReadFormAsync() : FormCollection.Empty;
                reponse = script(champs, dossier);
            }
            catch (Exception e) when (e is RequeteInvalide || e is InvalidDataException || e is IOException) // also a malformed form
            {
                contexte.Response.StatusCode = 400;
                reponse = e.Message;
            }
            contexte.Response.ContentType = "text/plain; charset=utf-8";
            await contexte.Response.WriteAsync(reponse);
        });
        app.StartAsync().Wait();
        return app;
    }

    // "http://127.0.0.1:PORT/" where the started server listens (learns the port when the url asked for port 0).
    public static string Adresse(WebApplication app)
    {
        string adresse = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return "http://127.0.0.1:" + new Uri(adresse).Port + "/";
    }

    // ---- the generic scripts ----

    static string LectureBDD(IFormCollection champs, string dossier)
    {
        if (Champ(champs, "condition", "") != "") throw new RequeteInvalide("condition non geree: " + champs["condition"]);
        return Lire(champs, dossier, ligne => true);
    }

    static string LectureListBDD(IFormCollection champs, string dossier)
    {
        if (Champ(champs, "condition", "") != "") throw new RequeteInvalide("condition non geree: " + champs["condition"]);
        HashSet<int> ids = Entiers(champs, "listId").ToHashSet();
        return Lire(champs, dossier, ligne => ids.Contains((int)ligne["ID"]));
    }

    static string LectureListVsVersionBDD(IFormCollection champs, string dossier)
    {
        int version = Entier(Champ(champs, "version"), "version");
        return Lire(champs, dossier, ligne => (int)ligne["version"] == version);
    }

    static string LectureListVsIdEtablissementBDD(IFormCollection champs, string dossier)
    {
        string idEtablissement = Champ(champs, "idEtablissement");
        return Lire(champs, dossier, ligne => ligne["OBJET_UNITY"]["idEtablissement"]?.ToString() == idEtablissement);
    }

    static string AjouterCaseBDD(IFormCollection champs, string dossier)
    {
        int id = Entier(Champ(champs, "ID"), "ID");
        JsonObject objet = ObjetJson(champs);
        JsonObject ligne = new JsonObject
        {
            ["ID"] = id,
            ["version"] = Entier(Champ(champs, "version"), "version"),
            ["actif"] = Booleen(champs, "actif"),
            ["public"] = Booleen(champs, "public"),
            ["niveauUtilisateur"] = Entier(Champ(champs, "niveauUtilisateur"), "niveauUtilisateur"),
            ["niveauExperience"] = Entier(Champ(champs, "niveauExperience"), "niveauExperience"),
            ["OBJET_UNITY"] = objet,
        };
        lock (verrou)
        {
            List<JsonObject> lignes = LireTable(dossier, champs);
            int index = id > 0 ? lignes.FindIndex(l => (int)l["ID"] == id) : -1;
            if (index >= 0)
            {
                objet["ID"] = id;
                lignes[index] = ligne;
                EcrireTable(dossier, champs, lignes);
                return "MAJ reussi!";
            }
            id = NouvelId(lignes);
            ligne["ID"] = id;
            objet["ID"] = id;
            lignes.Add(ligne);
            EcrireTable(dossier, champs, lignes);
            return "Ajout reussi";
        }
    }

    static string ModifierNomElementBDD(IFormCollection champs, string dossier)
    {
        int id = Entier(Champ(champs, "IDaModifier"), "IDaModifier");
        string nouveauNom = Champ(champs, "NouveauNom");
        lock (verrou)
        {
            List<JsonObject> lignes = LireTable(dossier, champs);
            LigneVsId(lignes, id)["OBJET_UNITY"]["nom"] = nouveauNom;
            EcrireTable(dossier, champs, lignes);
            return "modifie";
        }
    }

    static string UploadImage(IFormCollection champs, string dossier)
    {
        string nomFichier = Champ(champs, "nomFichier");
        IFormFile fichier = champs.Files["fichier"];
        if (fichier == null) throw new RequeteInvalide("fichier manquant");
        string chemin = CheminSous(dossier, Champ(champs, "dossier") + nomFichier);
        Directory.CreateDirectory(Path.GetDirectoryName(chemin));
        lock (verrou)
        {
            using (FileStream flux = File.Create(chemin)) fichier.CopyTo(flux);
        }
        return nomFichier;
    }

    // ---- tables: <dossier>/<nomTable>.json, a JSON array of rows {ID, version, actif, public, niveauUtilisateur, niveauExperience, OBJET_UNITY} ----

    // The OBJET_UNITY of the table's rows that pass the filter, in ID order, each with "ID" set to its row's ID.
    static string Lire(IFormCollection champs, string dossier, Func<JsonObject, bool> filtre)
    {
        JsonArray objets = new JsonArray();
        lock (verrou)
        {
            foreach (JsonObject ligne in LireTable(dossier, champs).Where(filtre).OrderBy(l => (int)l["ID"])) objets.Add(ObjetAvecId(ligne));
        }
        return objets.ToJsonString(optionsJson);
    }

    static List<JsonObject> LireTable(string dossier, IFormCollection champs) => LireTable(CheminTable(dossier, champs));

    static List<JsonObject> LireTable(string chemin)
    {
        if (!File.Exists(chemin)) return new List<JsonObject>();
        return JsonNode.Parse(File.ReadAllText(chemin)).AsArray().Select(l => l.DeepClone().AsObject()).ToList();
    }

    static void EcrireTable(string dossier, IFormCollection champs, List<JsonObject> lignes) => EcrireTable(CheminTable(dossier, champs), lignes);

    static void EcrireTable(string chemin, List<JsonObject> lignes)
    {
        lignes.Sort((a, b) => ((int)a["ID"]).CompareTo((int)b["ID"]));
        File.WriteAllText(chemin, JsonSerializer.Serialize(lignes, new JsonSerializerOptions(optionsJson) { WriteIndented = true }));
    }

    static string CheminTable(string dossier, IFormCollection champs)
    {
        string nomTable = Champ(champs, "nomTable");
        if (!Regex.IsMatch(nomTable, "^[A-Za-z0-9_-]+$")) throw new RequeteInvalide("nomTable invalide: " + nomTable);
        return Path.Combine(dossier, nomTable + ".json");
    }

    // The ID a new row takes: one above the table's highest, 1 in an empty table.
    static int NouvelId(List<JsonObject> lignes) => lignes.Count == 0 ? 1 : lignes.Max(l => (int)l["ID"]) + 1;

    // A new row: version 0, active; public with levels -1 (the account and mail scripts' rows), or private with levels 0 (the others').
    static JsonObject NouvelleLigne(int id, bool publique) => new JsonObject
    {
        ["ID"] = id, ["version"] = 0, ["actif"] = true, ["public"] = publique, ["niveauUtilisateur"] = publique ? -1 : 0, ["niveauExperience"] = publique ? -1 : 0,
    };

    static JsonObject LigneVsId(List<JsonObject> lignes, int id) => lignes.FirstOrDefault(l => (int)l["ID"] == id) ?? throw new RequeteInvalide("element absent: " + id);

    // ---- fields ----

    static string Champ(IFormCollection champs, string nom, string parDefaut = null)
    {
        if (champs.TryGetValue(nom, out var valeur)) return valeur.ToString();
        if (parDefaut != null) return parDefaut;
        throw new RequeteInvalide("champ manquant: " + nom);
    }

    static int Entier(string texte, string nom)
    {
        if (int.TryParse(texte.Trim(), out int valeur)) return valeur;
        throw new RequeteInvalide(nom + " n'est pas un entier: " + texte);
    }

    static bool Booleen(IFormCollection champs, string nom)
    {
        string texte = Champ(champs, nom).Trim().ToLowerInvariant();
        if (texte == "1" || texte == "true") return true;
        if (texte == "0" || texte == "false") return false;
        throw new RequeteInvalide(nom + " n'est pas un booleen: " + texte);
    }

    // A list of integers, "3" or "3,5".
    static IEnumerable<int> Entiers(IFormCollection champs, string nom) =>
        Champ(champs, nom).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(texte => Entier(texte, nom));

    static JsonObject ObjetJson(IFormCollection champs, string nom = "OBJET_UNITY")
    {
        try { if (JsonNode.Parse(Champ(champs, nom)) is JsonObject objet) return objet; }
        catch (JsonException) { }
        throw new RequeteInvalide(nom + " n'est pas un objet JSON");
    }

    // A path under the data folder, refused if it would leave it.
    static string CheminSous(string dossier, string relatif)
    {
        string chemin = Path.GetFullPath(Path.Combine(dossier, relatif));
        if (!chemin.StartsWith(dossier + Path.DirectorySeparatorChar)) throw new RequeteInvalide("chemin invalide: " + relatif);
        return chemin;
    }
}
