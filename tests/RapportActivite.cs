/*
 * Writes a fixed set of establishments, usages, archives, notes and creations to the server
 * tables, opens the activity report as the moderator through Rapport, and checks what the report
 * shows, sorts, filters, exports as CSV and prints as PDF, each figure traced from Donnees. Other
 * tests call the note averages, module lookups, table reader and usage archive directly on
 * hand-built lists. Static state is shared by every test in the class: Donnees empties the preload
 * lists before writing, and Dispose, run by xUnit after each test, resets the moderation flag, the
 * current establishment and the user space.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The activity report over establishments and usages of our own, and the usage archive.</summary>
public class RapportActivite : IDisposable
{
    /// <summary>
    /// Short builders keep the usage table readable; Usage defaults to user 7 and an empty
    /// animation name, which the culture G row overrides with user -4.
    /// </summary>
    static DateFiltre Date(int j, int m, int a) => new DateFiltre { jour = j, mois = m, annee = a };
    static HeureFiltre Heure(int h, int m) => new HeureFiltre { heure = h, minute = m };
    static UtilisationAnimation Usage(int idEtab, int idAnim, DateFiltre date, HeureFiltre debut, HeureFiltre fin, int idUtilisateur = 7, string nom = "") =>
        new UtilisationAnimation { idEtablissement = idEtab, idAnimation = idAnim, idUtilisateur = idUtilisateur, nomAnimation = nom, dateAnimation = date, heureDebutAnimation = debut, heureFinAnimation = fin };
    /// <summary>
    /// Every establishment gets the same street, postal code 59000 and billing with level 1000 and
    /// animation access; the CSV row checked later shows these fields upper-cased, the street
    /// without its comma.
    /// </summary>
    static Etablissement Etab(int id, string nom, string secteur, string ville, int type = 0, params int[] utilisateurs) =>
        new Etablissement { ID = id, raisonSocial = nom, secteur = secteur, ville = ville, typeEtablissement = type, listIdUtilisateur = utilisateurs.ToList(), adresse = "1, rue Haute", codePostal = 59000,
            facturation = new FacturationEtablissement { nouveauNiveauUtilisateur = 1000, accesAnimation = true } };

    /// <summary>Our data (figures checked by hand in the tests): 1/1/2025-31/3/2025, four client establishments: Tilleuls (Nord) 170 min
    /// (120 on a Saturday), Le Parc (Sud) 4 + 60 + 25 (culture G, Saturday) + 30 (archived, Saturday) = 119 min, Les Oliviers (Sud) nothing
    /// in the period (3 min in December 2024), a head office; Marie, the moderator, of the Pelradex team.</summary>
    static void Donnees()
    {
        // Of the first four, only Les Tilleuls lists a user: 100, the editor of Quiz des fleurs
        // and of one question, which gives it one creation of each.
        var etablissements = new[] { Etab(1, "Les Tilleuls", "Nord", "Lille", 0, 100), Etab(2, "Le Parc", "Sud", "Nice", 1), Etab(3, "Les Oliviers", "Sud", "Marseille"),
            Etab(4, "Siège", "SIEGE", "Paris"), Etab(5, "Equipe Pelradex", "", "Paris", 0, 1) };
        etablissements[0].idGroupementJuridique = 1;
        etablissements[4].facturation.nouveauNiveauUtilisateur = 10001;
        Serveur.Table("etablissement", etablissements);
        Serveur.Table("utilisateur", new Utilisateur { idEtablissement = 5, contact = new ContactUtilisateur { prenom = "Marie", email = "marie@pelradex.example" } });
        Serveur.Table("groupement", new Groupement { nom = "Soleil à Paris", listIdEtablissement = { 1 } });
        // Static lists survive from test to test in the same process, so each cached list is
        // emptied or replaced here before the tables are written.
        Mc_GenererRapportDactivite.listObjetAreset.Clear();
        NoteCommentaire.listPreCharge.Clear(); FiltrerTheme.ListToutThemeBDD.Clear(); LectureToutesUtilisations.listAnimationCultureG.Clear();
        RemueMeninge.listPreCharge.Clear(); Ticket.listPreCharge.Clear(); ModuleJeu.listPreCharge.Clear(); FormulaireJeu.listPreCharge.Clear();
        AnimationAutomate.listPreCharge.Clear(); Groupement.listPreCharge = new(); Etablissement.listPreCharge = new(); Utilisateur.listPreCharge = new();
        // Module 16 holds form 1, the form of every animation written below, which is why the
        // report lists their usages under Quiz.
        Serveur.Table("module_jeu", new ModuleJeu { ID = 16, nom = "Quiz", listFormulaire = new List<int> { 1 } });
        Serveur.Table("formulaire_jeu", new FormulaireJeu { nomModule = "Quiz" });
        // Quiz des fleurs was created in the period by user 100, so it counts for Les Tilleuls;
        // Quiz catalogue, created in June 2024, carries theme 1, the single Nature row of the
        // theme table.
        Serveur.Table("anim_automate", new AnimationAutomate { nom = "Quiz des fleurs", idFormulaire = 1, idEditeur = 100, dateCreation = Date(10, 1, 2025) },
            new AnimationAutomate { nom = "Quiz catalogue", idFormulaire = 1, etatModeration = 10, listThemes = new List<int> { 1 }, dateCreation = Date(1, 6, 2024) });
        Serveur.Table("anim_culture_generale", new AnimationAutomate { nom = "Quiz du jour", idFormulaire = 1, etatModeration = 12 });
        Serveur.Table("themes", new ThemeEnLigne { nom = "Nature" });
        // Only the question by editor 100 counts, for Les Tilleuls; editor 5 is in no
        // establishment's user list.
        Serveur.Table("questions", new QuestionEnLigne { ID_editeur = 100 }, new QuestionEnLigne { ID_editeur = 5 });
        Serveur.Table("note_commentaire", new NoteCommentaire { idAnimation = 1, note = 4, dateCreation = Date(15, 1, 2025) },
            new NoteCommentaire { idAnimation = 1, note = 1, dateCreation = Date(1, 12, 2024) });
        Serveur.Table("remue_meninge"); Serveur.Table("tickets");
        // Durations: Les Tilleuls 50 min on Monday 6 January and 150 min on Saturday 11 January,
        // of which the expected figures count 120; Le Parc 4 min, 60 min and the Saturday culture
        // G 25 min; the 15 April row falls after the period and Les Oliviers' 3 min before it.
        Serveur.Table("utilisations",
            Usage(1, 1, Date(6, 1, 2025), Heure(10, 0), Heure(10, 50)), Usage(1, 2, Date(11, 1, 2025), Heure(14, 0), Heure(16, 30)),
            Usage(2, 2, Date(5, 2, 2025), Heure(15, 0), Heure(15, 4)), Usage(2, 1, Date(20, 3, 2025), Heure(9, 0), Heure(10, 0), nom: "Quiz des fleurs"),
            Usage(1, 1, Date(15, 4, 2025), Heure(9, 0), Heure(9, 30)), Usage(2, 1, Date(8, 3, 2025), Heure(10, 0), Heure(10, 25), -4, "Quiz du jour"),
            Usage(3, 2, Date(2, 12, 2024), Heure(10, 0), Heure(10, 3)));
        // The archive adds Le Parc's 30 min of Saturday 15 February for animation 2, counted like
        // a usage: 4 + 60 + 25 + 30 = 119 min shows as 2.0 h.
        var archive = new ListAncienneUtilisation { idEtablissement = 2 };
        archive.listAncienneUtilisationAnimation.Add(new AncienneUtilisation { idAnimation = 2, nbMinuteAnimation = 30, dateAnimation = Date(15, 2, 2025) });
        Serveur.Table("list_utilisations_anciennes", archive);
        Serveur.Table("list_utilisations_anciennes_new_legere", archive); // the archive screen's summary of the latest usages: not counted again
        Serveur.Table("list_utilisations_recentes"); Serveur.Table("archive-utilisation-2024");
    }

    /// <summary>
    /// xUnit calls Dispose after each test, so these static settings start every test at the same
    /// values.
    /// </summary>
    public void Dispose() { InfoGeneral.enModeration = false; Etablissement.etablissementActuel = null; InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne(); }

    /// <summary>The report's five establishment types ticked and the period 1/1/2025-31/3/2025 typed.</summary>
    internal static readonly string[] TypesEtPremierTrimestre2025 = { "choixEhpad=1", "choixResidenceService=1", "choixBraroRel=1", "choixBravivel=1", "choixIndependant=1",
        "choixDateDebutFiltre/saisiJour=1", "choixDateDebutFiltre/saisiMois=1", "choixDateDebutFiltre/saisiAnnee=2025",
        "choixDateFin/saisiJour=31", "choixDateFin/saisiMois=3", "choixDateFin/saisiAnnee=2025" };

    /// <summary>Opens the report as the moderator does from the start: the client establishments searched (the search filters are kept across
    /// visits: blanked first), the report chosen, the five establishment types ticked, the period (then the given actions), launch.</summary>
    static Mc_GenererRapportDactivite Rapport(bool donnees = true, params string[] saisies)
    {
        // Rapport(false) reuses the tables already on the server, which lets a test edit a table
        // after Donnees or open the report a second time.
        if (donnees) Donnees();
        Hote.Connecter("marie@pelradex.example");
        Hote.Charger("OM_ChoixEtablissement");
        foreach (InputField champ in UnityEngine.Object.FindObjectsOfType<InputField>()) champ.text = "";
        // Every toggle on and every dropdown on its first option give the same search filters
        // whatever an earlier test left.
        foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>()) t.isOn = true;
        foreach (Dropdown d in UnityEngine.Object.FindObjectsOfType<Dropdown>()) d.value = 0;
        // Actions run in screen order: search, choose the report, its dialog, the types and
        // period, any extra actions of the caller, which may override the period, and the launch
        // last.
        foreach (string action in new[] { "choixNiveauUtilisateur=2", "clicSurRechercherEtablissement", "clicSurRapportActivite", "dialogue:Rapport d'activité" }
            .Concat(TypesEtPremierTrimestre2025).Concat(saisies).Append("clicLancerRapport"))
            Hote.Agir(action);
        return UnityEngine.Object.FindObjectOfType<Mc_GenererRapportDactivite>();
    }

    /// <summary>
    /// Folds each line break followed by four spaces into a space, so a text laid over lines, like
    /// the hours line with its week-end part, is matched as one string.
    /// </summary>
    static string Ecran() => Hote.Ecran().Replace("\n    ", " ");
    /// <summary>
    /// Checks that each text is found and appears before the next, by first occurrence: for A, B, C
    /// the pairs (A, B) and (B, C) need 0 ≤ index of A &lt; index of B, so a missing later text
    /// gives -1 and fails too; the message joins the texts with ' &lt; '.
    /// </summary>
    static void Ordre(string ecran, params string[] textes) =>
        Assert.True(textes.Select(t => ecran.IndexOf(t)).Zip(textes.Skip(1).Select(t => ecran.IndexOf(t)), (a, b) => a >= 0 && a < b).All(x => x), string.Join(" < ", textes));

    [Fact]
    public void CalculeEtAfficheLeRapportDePlusieursEtablissements()
    {
        Rapport();
        string ecran = Ecran();
        Assert.Empty(Moteur.Erreurs);
        Assert.Contains("titreRapportActivite: entre le 01/01/2025 et 31/03/2025", ecran);
        // Three of the five establishments are counted: Les Tilleuls, Le Parc and Les Oliviers.
        Assert.Contains("Nombre d'établissements : 3", ecran);
        Assert.DoesNotContain("Siège", ecran);
        // 170 + 119 = 289 min gives 4.8 h; week-end 120 + 25 + 30 = 175 min gives 2.9 h.
        Assert.Contains("Text: Nombre d'heures d'utilisation : 4.8 Dont le week-end : 2.9", ecran);
        // Le Parc's 4 min add to the hours but, by these counts, not to the activities: 2 at Les
        // Tilleuls and 60, 25 and 30 min at Le Parc make 5, three of them on a Saturday.
        Assert.Contains("Text: Nombre d'activités : 5 Dont le week-end : 3", ecran);
        // Two of the three establishments played, both of them on a week-end: 2 / 3 = 66.67%.
        Assert.Contains("Text: Taux de participation : 66.67% Dont le week-end : 66.67%", ecran);
        // by month (hours), by module, game and theme
        Assert.Contains("date: 1 / 25\n  nbUtilisation: 3\n  nbUtilisationWE: 2\n  date: 2 / 25\n  nbUtilisation: 1", ecran);
        // Quiz is everything but the 25 min of culture G: 289 - 25 = 264 min, 4.4 h.
        Assert.Contains("nomDuModule: Quiz\n  nombreHeureUtilisation: 4.4\n  nombreUtilisation: 4\n  tauxParticipation: 4\n  affichageNote: 4.00", ecran);
        Assert.Contains("nomDuModule: Culture G\n  nombreHeureUtilisation: 0.4\n  nombreUtilisation: 1\n  tauxParticipation: -", ecran);
        Assert.Contains("nomDuModule: Total\n  nombreHeureUtilisation: 4.8\n  nombreUtilisation: 5\n  tauxParticipation: 5\n  affichageNote: 4.00", ecran); // the note of the period, not that of December
        // Animation 1 ran 50 min at Les Tilleuls and 60 min at Le Parc: 110 min, 1.8 h, in two of
        // the three establishments.
        Assert.Contains("nomDuJeu: Quiz des fleurs(01/2025)\n  nomDuModule: Quiz\n  nombreHeureUtilisation: 1.8\n  nombreUtilisation: 2\n  pctEtablissementUtilisateur: 66.67%\n  notation: 4.00", ecran);
        // Theme 1 covers Quiz catalogue: 120 + 4 + 30 = 154 min, 2.6 h, with two activities as the
        // 4 min are left out of the count.
        Assert.Contains("nomDuModule: Nature (1)\n  nombreHeureUtilisation: 2.6\n  nombreUtilisation: 2", ecran);
        // by establishment and by sector
        Assert.Contains("nomEtablissement: Lille / Les Tilleuls / Nord\n  nombreCreationAnimation: 1\n  nombreCreationQuestion: 1\n  nombreHeureWeekend: 2.0\n  nombreHeureUtilisation: 2.8", ecran);
        Assert.Contains("nomEtablissement: Nice / Le Parc / Sud\n  nombreCreationAnimation: 0\n  nombreCreationQuestion: 0\n  nombreHeureWeekend: 0.9\n  nombreHeureUtilisation: 2.0", ecran);
        Assert.Contains("affichageNomDuSecteur: Nord\n  affichageNombreHeure: 2.8\n  affichageNombreHeureWE: 2.0\n  affichageNombreUtilisation: 2\n  affichageNombreUtilisationWE: 1\n  affichageTauxParticipation: 100.00%", ecran);
        // Sud holds Le Parc and Les Oliviers; only Le Parc played, so participation is 1 / 2 =
        // 50.00%.
        Assert.Contains("affichageNomDuSecteur: Sud\n  affichageNombreHeure: 2.0\n  affichageNombreHeureWE: 0.9\n  affichageNombreUtilisation: 3\n  affichageNombreUtilisationWE: 2\n  affichageTauxParticipation: 50.00%", ecran);
        Assert.Equal("Soleil à Paris", Mc_GenererRapportDactivite.groupementPrincipal.nom);
    }

    [Fact]
    public void FiltreLeRapportEtExporteLesTablesEnCsv()
    {
        var rapport = Rapport();
        Hote.Agir("clicFiltre(2)");
        Hote.Agir("clicVoirStatParJeu");
        Assert.True(rapport.ensembleStatParJeux.activeSelf);
        string ecran = Ecran();
        Assert.Contains("legendeGraphique: Nombre d'utilisations", ecran);
        // Counted by activity, February has only Le Parc's archived Saturday 30 min, since the 4
        // min do not count.
        Assert.Contains("date: 1 / 25\n  nbUtilisation: 2\n  nbUtilisationWE: 1\n  date: 2 / 25\n  nbUtilisation: 1\n  nbUtilisationWE: 1\n  date: 3 / 25\n  nbUtilisation: 2", ecran);

        foreach (string action in new[] { "clicFiltreVoirToutLesFiltres", "choixDateFinFiltre/saisiAnnee=2024", "clicValiderChoixFiltre" })
            Hote.Agir(action);
        Assert.Equal("Veuillez choisir une date de début et une date de fin valides", Hote.Dialogue().message); // an end before the start
        Hote.Agir("dialogue:OK");
        // Sector 2 of the dropdown is Sud, after Tous and Nord; the start moves to 1 February.
        foreach (string action in new[] { "choixDateFinFiltre/saisiAnnee=2025", "ddChoixSecteur=2", "choixDateDebutFiltre/saisiMois=2", "clicValiderChoixFiltre" })
            Hote.Agir(action);
        ecran = Ecran();
        Assert.Contains("entre le 01/02/2025 et 31/03/2025", ecran);
        Assert.Contains("Nombre d'établissements : 2", ecran);
        Assert.Contains("Text: Nombre d'heures d'utilisation : 2.0 Dont le week-end : 0.9", ecran);
        Assert.Contains("Text: Taux de participation : 50.00% Dont le week-end : 50.00%", ecran);
        Assert.DoesNotContain("Les Tilleuls", ecran);
        Hote.Agir("templateCheckModule(Clone)#5=0"); // Culture G unticked: Le Parc's 25 min on a Saturday left out
        Hote.Agir("clicValiderChoixFiltre");
        // 4 + 60 + 30 = 94 min give 1.6 h, and the archived 30 min alone 0.5 h of week-end.
        Assert.Contains("Text: Nombre d'heures d'utilisation : 1.6 Dont le week-end : 0.5", Ecran());

        string csv = Path.Combine(Serveur.Donnees, "rapport.csv");
        Environment.SetEnvironmentVariable("FILEBROWSER_CHEMIN", csv);
        try
        {
            // The export writes the table of the panel made active here, so switching panels
            // changes the header and rows of the same file.
            Hote.Agir("actif:ensembleAffichageStatEtablissement=1");
            Hote.Agir("clicExportCVS");
            string[] lignes = File.ReadAllLines(csv);
            Assert.StartsWith("Nom etablissement,Creation animation,Creation question,,Temps de jeux,Temps de jeux Weekend,Mixite,Secteur,", lignes[0]);
            // Le Parc's row after the culture G filter: 1.6 h and 0.5 h, then its address fields
            // from Etab upper-cased.
            Assert.Equal("LE PARC,0,0,,1.6,0.5,,SUD,0,,0,LE PARC,1 RUE HAUTE,59000,NICE,,,0,0,,,0,0", lignes[1]);
            Assert.StartsWith("LES OLIVIERS,0,0,,0.0,0.0,,SUD,", lignes[2]);
            Assert.Equal("TOTAL : ,0,0,,1.6,0.5", lignes[3]);

            Hote.Agir("actif:ensembleAffichageStatEtablissement=0");
            Hote.Agir("actif:ensembleAffichageStatSecteur=1");
            Hote.Agir("clicExportCVS");
            lignes = File.ReadAllLines(csv);
            Assert.Equal("SECTEUR,NB HEURES,DONT WE,NB ACTIVITES,DONT WE,TAUX PARTICIPATION,DONT WE", lignes[0]);
            Assert.Equal("Sud,1.6,0.5,2,1,50.00%,50.00%", lignes[2]);
        }
        finally { Environment.SetEnvironmentVariable("FILEBROWSER_CHEMIN", null); }
    }

    [Fact]
    public void LeSecteurVideNeGardeQueSesEtablissements()
    {
        Donnees();
        var etablissements = Serveur.Lire("etablissement");
        etablissements[2]["OBJET_UNITY"]["secteur"] = ""; // Les Oliviers: no sector, "-" in the list (Tous, Nord, Sud, -)
        // Donnees is not run again: Rapport(false) opens the report on the file written here, with
        // the sector blanked.
        File.WriteAllText(Path.Combine(Serveur.Donnees, "etablissement.json"), etablissements.ToString());
        Rapport(false);
        // Option 3 is the '-' entry, the establishments without a sector.
        foreach (string action in new[] { "clicFiltreVoirToutLesFiltres", "ddChoixSecteur=3", "clicValiderChoixFiltre" })
            Hote.Agir(action);
        Assert.Contains("Nombre d'établissements : 1", Ecran());
        Assert.Contains("Text: Nombre d'heures d'utilisation : 0.0", Ecran());
    }

    [Fact]
    public void TrieLesTableauxParColonne()
    {
        Rapport();
        Hote.Agir("clicOrdreNomEtablissement");
        Ordre(Ecran(), "Nice / Le Parc", "Marseille / Les Oliviers", "Lille / Les Tilleuls");
        Hote.Agir("clicOrdreNbHeureUtilisation");
        Ordre(Ecran(), "Lille / Les Tilleuls", "Nice / Le Parc", "Marseille / Les Oliviers");
        Hote.Agir("clicOrdreTauxParticipation#2"); // games, modules
        Ordre(Ecran(), "nomDuModule: Culture G", "nomDuModule: Quiz", "nomDuModule: Total");
        Hote.Agir("clicOrdreNbHeure#3"); // the third table with that column: games, modules, sectors
        Ordre(Ecran(), "affichageNomDuSecteur: Sud", "affichageNomDuSecteur: Nord");
        Hote.Agir("clicOrdreNomJeu"); // the game table (one game in this period)
        Assert.Contains("nomDuJeu: Quiz des fleurs(01/2025)\n  nomDuModule: Quiz", Ecran());
        Assert.Empty(Moteur.Erreurs);
    }

    [Fact]
    public void UnSeulEtablissementMontreSonHistoriqueTrieParDuree()
    {
        Rapport();
        // Only choixResidenceService stays ticked, leaving Le Parc, the only establishment of type
        // 1.
        foreach (string action in new[] { "clicFiltreVoirToutLesFiltres", "choixEhpad=0", "choixBraroRel=0", "choixBravivel=0", "choixIndependant=0", "clicValiderChoixFiltre" })
            Hote.Agir(action);
        string ecran = Ecran();
        Assert.Contains("Nombre d'établissements : 1", ecran);
        // The history shows a usage by the name stored on it, and its duration from start to end:
        // 09:00 to 10:00 is 60 minutes.
        Assert.Contains("nomDuJeu: Quiz des fleurs(0)\n  dateAnimation: 20/03/2025\n  heureDebut: 09:00\n  heureFin: 10:00\n  duree: 60 minutes", ecran);
        Ordre(ecran, "dateAnimation: 20/03/2025", "dateAnimation: 08/03/2025", "dateAnimation: 05/02/2025");
        Assert.DoesNotContain("dateAnimation: 06/01/2025", ecran);
        Hote.Agir("clicOrdreDuree");
        Ordre(Ecran(), "duree: 4 minutes", "duree: 25 minutes", "duree: 60 minutes");
    }

    [Fact]
    public void LeModerateurObtientLePdfTrimestrielParSecteur()
    {
        Rapport();
        string pdf = Path.Combine(Serveur.Donnees, "rapport.pdf");
        Environment.SetEnvironmentVariable("FILEBROWSER_CHEMIN", pdf);
        try { Hote.Agir("generateRapportActivitePDF"); }
        finally { Environment.SetEnvironmentVariable("FILEBROWSER_CHEMIN", null); }
        using var document = UglyToad.PdfPig.PdfDocument.Open(pdf);
        string texte = string.Join("\n", document.GetPages().Select(p => p.Text));
        Assert.Contains("Rapport d'activité trimestriel - Soleil à Paris", texte);
        Assert.Contains("3 établissements, depuis le 01/01/2025", texte);
        Assert.Contains("Trimestre 1 (01/2025 - 03/2025) : 4.8 h, 5 activités, participation 66.67% ; week-end : 2.9 h, 3 activités", texte);
        Assert.Contains("Secteur Nord : 2.8 h (week-end 2.0 h), 2 activités (week-end 1), participation 100.00% (week-end 100.00%)", texte);
        Assert.Contains("Secteur Sud : 2.0 h (week-end 0.9 h), 3 activités (week-end 2), participation 50.00% (week-end 50.00%)", texte);
    }

    [Fact]
    public void RetourApresConfirmationEtNouveauRapport()
    {
        Rapport();
        Hote.Agir("clicRetour");
        Assert.Equal("Êtes-vous sûr de vouloir quitter le rapport d'activité ?", Hote.Dialogue().message);
        Hote.Agir("dialogue:Annuler");
        Assert.Equal("Mc_GenererRapportDactivite", Moteur.SceneActive);
        Hote.Agir("clicRetour");
        Hote.Agir("dialogue:Oui");
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
        // Opened again on the same tables, the report gives the same figures, so nothing from the
        // first visit adds to them.
        Rapport(donnees: false);
        string ecran = Ecran();
        Assert.Contains("nomEtablissement: Lille / Les Tilleuls / Nord\n  nombreCreationAnimation: 1", ecran);
        Assert.Contains("nomDuModule: Quiz\n  nombreHeureUtilisation: 4.4\n  nombreUtilisation: 4\n  tauxParticipation: 4", ecran);
        Rapport(false, "choixDateFin/saisiAnnee=2024"); // an end before the start
        Assert.Equal("Veuillez choisir une date de début et une date de fin valides", Hote.Dialogue().message);
    }

    [Fact]
    public void LeResumeEtLArchivageDesUtilisationsLaissentLeRapportInchange()
    {
        // Starting in December 2024 brings in Les Oliviers' 3 min of 2 December, usage row 7.
        string[] depuisDecembre = { "choixDateDebutFiltre/saisiMois=12", "choixDateDebutFiltre/saisiAnnee=2024" };
        Rapport(true, depuisDecembre);
        string avant = Ecran();
        Assert.Contains("Text: Nombre d'heures d'utilisation : 4.9 Dont le week-end : 2.9", avant); // with Les Oliviers' 3 min of December
        Assert.Contains("Text: Nombre d'activités : 5 Dont le week-end : 3", avant);
        // The archive screen shows a dialog on load and after the summary update; each is closed
        // with OK before the next step.
        foreach (string action in new[] { "scene:OM_ArchivageUtilisations", "dialogue:OK", "clicMAJancienneUtilisationsArchivees", "dialogue:OK", "clicSuppressionEtArchivageUtilisation" })
            Hote.Agir(action);
        Assert.Equal(2, Serveur.Lire("list_utilisations_anciennes_new_legere").Count);
        Assert.Equal(7, (int)Serveur.Lire("archive-utilisation-2024").Single()["ID"]); // too short to be kept: archived, then deleted
        Assert.Equal(6, Serveur.Lire("utilisations").Count);
        Rapport(false, depuisDecembre);
        // The screen is identical, so the report still counts the 3 min after row 7 left the usage
        // table.
        Assert.Equal(avant, Ecran());
    }

    [Fact]
    public void MoyennesDesNotesSurLaPeriodeEtModules()
    {
        // The preload lists are replaced directly, so this test uses no table or scene.
        AnimationAutomate.listPreCharge = new List<AnimationAutomate> { new AnimationAutomate { ID = 1, idFormulaire = 1 }, new AnimationAutomate { ID = 2, idFormulaire = 2 } };
        ModuleJeu.listPreCharge = new List<ModuleJeu> { new ModuleJeu { ID = 16, listFormulaire = new List<int> { 1 } }, new ModuleJeu { ID = 17, listFormulaire = new List<int> { 2, 4 } } };
        NoteCommentaire Note(int anim, int note, DateFiltre date, bool actif = true) => new NoteCommentaire { idAnimation = anim, note = note, dateCreation = date, actif = actif };
        // Animation 1 has notes 4 on 1 January and 2 on 31 March, both inside the inclusive
        // period, plus notes outside it, a -1 and an inactive 5, which the averages skip.
        NoteCommentaire.listPreCharge = new List<NoteCommentaire> { Note(1, 4, Date(1, 1, 2025)), Note(1, 2, Date(31, 3, 2025)), Note(1, 1, Date(31, 12, 2024)),
            Note(1, 5, Date(1, 4, 2025)), Note(1, -1, Date(2, 1, 2025)), Note(1, 5, Date(2, 1, 2025), false), Note(2, 5, Date(3, 1, 2025)) };
        DateFiltre debut = Date(1, 1, 2025), fin = Date(31, 3, 2025);
        // (4 + 2) / 2 = 3.
        Assert.Equal(3f, NoteCommentaire.recupNoteMoyenneAnimation(1, debut, fin));
        Assert.Equal(3f, NoteCommentaire.recupNoteMoyenneModule(16, debut, fin));
        Assert.Equal(5f, NoteCommentaire.recupNoteMoyenneFormulaire(2, debut, fin));
        Assert.Equal(11f / 3, NoteCommentaire.recupNoteTotalMoyenne(debut, fin), 4);
        // No note in the period, or no such module, gives 0 rather than an error.
        Assert.Equal(0f, NoteCommentaire.recupNoteMoyenneAnimation(1, Date(1, 5, 2025), Date(1, 6, 2025)));
        Assert.Equal(0f, NoteCommentaire.recupNoteMoyenneModule(99, debut, fin));

        // A module is found by any form in its list, here the second of module 17.
        Assert.Equal(17, ModuleJeu.recupModulePrechargeVsIdFormulaire(4).ID);
        // Module 17 holds form 2, used by animation 2; an empty module holds none.
        Assert.True(ModuleJeu.listPreCharge[1].animationDansModule(AnimationAutomate.listPreCharge));
        Assert.False(new ModuleJeu().animationDansModule(AnimationAutomate.listPreCharge));
        InfoEU.espaceUtilisateur.niveauUtilisateur = 1000;
        // At user level 1000, a module of level 1500 is not added, nor one whose ID 16 is already
        // in the list; at level 10001 the same module is added.
        ModuleJeu.ajoutNewModule(new ModuleJeu { ID = 40, niveauUtilisateur = 1500 });
        ModuleJeu.ajoutNewModule(new ModuleJeu { ID = 16, nom = "doublon" });
        Assert.Equal(2, ModuleJeu.listPreCharge.Count);
        InfoEU.espaceUtilisateur.niveauUtilisateur = 10001;
        ModuleJeu.ajoutNewModule(new ModuleJeu { ID = 40, niveauUtilisateur = 1500 });
        Assert.NotNull(ModuleJeu.recupModulePrecharge(40));
        InfoEU.espaceUtilisateur.niveauUtilisateur = 0;
    }

    [Fact]
    public void LitUneGrosseTableParBlocsEtDonneLeurTypeAuxUtilisationsCultureG()
    {
        Serveur.Table("anim_culture_generale", Enumerable.Range(1, 5).Select(i => new AnimationAutomate { nom = "CG" + i, idFormulaire = i == 3 ? 30 : 1 }).ToArray());
        Moteur.Reinitialiser();
        var lecture = new GameObject("lecture").AddComponent<LectureGrosseTableBDD>();
        var liste = new List<AnimationAutomate>();
        // The reader fills liste with all five rows, in table order.
        lecture.StartCoroutine(lecture.recupListObjetJSONDansGrosseTableBDD("anim_culture_generale", liste, 2, "CG", null));
        Moteur.TournerJusquauRepos();
        Assert.Equal(new[] { "CG1", "CG2", "CG3", "CG4", "CG5" }, liste.Select(a => a.nom));

        LectureToutesUtilisations.listToutesUtilisations = new List<UtilisationAnimation> { new UtilisationAnimation { idUtilisateur = -4, idAnimation = 3 },
            new UtilisationAnimation { idUtilisateur = -4, idAnimation = 1 }, new UtilisationAnimation { idUtilisateur = 7, idAnimation = 3 } };
        // Only usages of user -4 get a new animation ID from the culture G list; the usage of user
        // 7 keeps animation 3.
        LectureToutesUtilisations.updateUtilisationAnimationAvecAnimationCultureG(liste);
        Assert.Equal(new[] { -24, -21, 3 }, LectureToutesUtilisations.listToutesUtilisations.Select(u => u.idAnimation));

        // With the server unreachable, the list, which held five entries, ends empty rather than
        // keeping the earlier read.
        Serveur.Injoignable(() => { lecture.StartCoroutine(lecture.recupListObjetJSONDansGrosseTableBDD("anim_culture_generale", liste, 2, "CG", null)); Moteur.TournerJusquauRepos(); });
        Assert.Empty(liste);
    }

    [Fact]
    public void ArchiveLesUtilisations()
    {
        // These rows get IDs 1 to 5 and the loop's rows 6 to 105: one hour a day for establishment
        // 4 from 1 January 2024.
        var usages = new List<UtilisationAnimation> {
            Usage(1, 1, Date(6, 1, 2024), Heure(10, 0), Heure(10, 50)), Usage(1, 2, Date(7, 1, 2024), Heure(10, 0), Heure(10, 3)),
            Usage(1, 1, Date(8, 3, 2024), Heure(9, 0), Heure(9, 20)), Usage(2, 1, Date(6, 2, 2025), Heure(10, 0), Heure(11, 0)), Usage(2, 3, Date(10, 2, 2025), Heure(8, 0), Heure(8, 2)) };
        DateTime jour = new DateTime(2024, 1, 1);
        for (int i = 0; i < 100; i++, jour = jour.AddDays(1))
            usages.Add(Usage(4, 9, Date(jour.Day, jour.Month, 2024), Heure(10, 0), Heure(11, 0)));
        Serveur.Table("utilisations", usages.ToArray());
        AncienneUtilisation Ancienne(int anim, int minutes, DateFiltre date) => new AncienneUtilisation { idAnimation = anim, nbMinuteAnimation = minutes, dateAnimation = date };
        // Establishment 1 starts with an archive and a summary; establishment 3 has only a list of
        // recent usages, dated 2022.
        var archive = new ListAncienneUtilisation { idEtablissement = 1 };
        archive.listAncienneUtilisationAnimation.AddRange(new[] { Ancienne(3, 40, Date(1, 1, 2023)), Ancienne(1, 40, Date(1, 1, 2023)) });
        Serveur.Table("list_utilisations_anciennes", archive);
        var legere = new ListAncienneUtilisation { idEtablissement = 1 };
        legere.listAncienneUtilisationAnimation.Add(Ancienne(1, 30, Date(1, 6, 2023)));
        Serveur.Table("list_utilisations_anciennes_new_legere", legere);
        var recentes = new ListDerniereUtilisation { idEtablissement = 3 };
        recentes.list50derniereUtilisation.Add(Usage(3, 5, Date(2, 2, 2022), Heure(10, 0), Heure(10, 15)));
        Serveur.Table("list_utilisations_recentes", recentes);
        Serveur.Table("archive-utilisation-2024");

        Hote.Charger("OM_ArchivageUtilisations");
        // Establishments 1, 2 and 4 have rows in the usage table and 3 a recent-usage list: four
        // in all.
        Assert.Equal("Recuperation 4 etablissements avec liste utilisation", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Hote.Agir("clicMAJancienneUtilisationsArchivees");
        Assert.Equal("4 archives anciennes utilisations etablissement effectuées.", Hote.Dialogue().message);
        // Each summary is reduced to animation:minutes:year per entry, keyed by establishment.
        var resumes = Serveur.Lire("list_utilisations_anciennes_new_legere").ToDictionary(l => (int)l["OBJET_UNITY"]["idEtablissement"],
            l => string.Join(" ", l["OBJET_UNITY"]["listAncienneUtilisationAnimation"].Select(u => $"{u["idAnimation"]}:{u["nbMinuteAnimation"]}:{u["dateAnimation"]["annee"]}")));
        Assert.Equal("1:20:2024 3:40:2023", resumes[1]);
        Assert.Equal("1:60:2025", resumes[2]);
        Assert.Equal("5:15:2022", resumes[3]);
        Assert.Equal("9:60:2024", resumes[4]);

        Hote.Agir("dialogue:OK");
        Hote.Agir("clicSuppressionEtArchivageUtilisation");
        var archivees = Serveur.Lire("archive-utilisation-2024").Select(l => (int)l["ID"]).ToList();
        // Two rows, IDs 2 and 6, move to the 2024 archive.
        Assert.Equal(new[] { 2, 6 }, archivees);
        var restantes = Serveur.Lire("utilisations").Select(l => (int)l["ID"]).ToList();
        // 105 rows less the two archived leave 103.
        Assert.Equal(103, restantes.Count);
        Assert.DoesNotContain(2, restantes);
        Assert.DoesNotContain(6, restantes);

        // With the old-usage table emptied, loading the screen reports the failure in a dialog.
        Serveur.Table("list_utilisations_anciennes");
        Hote.Charger("OM_ArchivageUtilisations");
        Assert.Equal("Impossible de charger anciennes utilisations archives", Hote.Dialogue().message);
    }
}
