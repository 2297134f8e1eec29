/*
 * Runs xUnit scenarios over the establishment picker, account and group administration, terms
 * signing and mail sending, each driving scenes through Hote and then checking the screen text and
 * the rows Serveur stored. The constructor seeds every table and resets shared static state, and
 * Dispose resets it again. Tests that switch a mode flag mid-way clear it themselves, because
 * later scenes in the same test read it to choose where to go back to. Assertions assume rows get
 * IDs 1, 2, 3… in seeding order and read rows by list index, so index 2 is ID 3. Hote.Agir actions
 * are "field=value", a handler name, or "dialogue:" plus a button label.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Establishments, accounts, terms of sale, e-mails, through their scenes on the server stand-in.</summary>
public class Etablissements : IDisposable
{
    /// <summary>
    /// Arguments are day, month, year in that order, matching the DateFiltre fields they fill.
    /// </summary>
    static DateFiltre Date(int j, int m, int a) => new DateFiltre { jour = j, mois = m, annee = a };
    /// <summary>
    /// niveau becomes nouveauNiveauUtilisateur, and an engagement date is a "year/month/day"
    /// string, empty by default. The picker's engagement-date filter and the new-client report read
    /// these strings.
    /// </summary>
    static FacturationEtablissement Facturation(int niveau, bool animation = false, bool jukebox = false, string engagement = "") =>
        new FacturationEtablissement { nouveauNiveauUtilisateur = niveau, accesAnimation = animation, accesJukeBox = jukebox, dateEngagement = engagement };
    /// <summary>
    /// Every account gets the same phone number, which is why person rows in the CSV export carry
    /// it while establishment rows leave the phone column blank.
    /// </summary>
    static Utilisateur Compte(int idEtablissement, string prenom, string nom, string email) =>
        new Utilisateur { idEtablissement = idEtablissement, contact = new ContactUtilisateur { prenom = prenom, nom = nom, email = email, telephone = "0400" } };
    /// <summary>
    /// The constructor sets FILEBROWSER_CHEMIN to this path, and the export checks read the
    /// exported lines back from this file.
    /// </summary>
    static readonly string cheminCsv = Path.Combine(Serveur.Donnees, "liste.csv");

    // 1 the Pelradex team (Marie), 2 Les Tilleuls (client of group 1, Paul), 3 Le Parc (not a client, Léa and a test account, a ticket, a recent use), 4 Résidence Étoile (partner);
    // group 2 (3 and 4) has its members defined in moderation.
    public Etablissements()
    {
        // Runs before seeding, so lists, flags or a logged-in user left by an earlier test cannot
        // leak into this one; xUnit builds a new instance for each test.
        Reinitialiser();
        // Seeded as IDs 1 to 4. Level 0 makes establishment 3 a non-client. The account lists link
        // establishments 1 to 3 to accounts 1 to 4, and establishment 4 has no account, which the
        // admin test relies on to get the empty-establishment message.
        Serveur.Table("etablissement",
            new Etablissement { raisonSocial = "Equipe Pelradex", numeroDepartement = 75, facturation = Facturation(10001, true), listIdUtilisateur = { 1 } },
            new Etablissement { raisonSocial = "Les Tilleuls", numeroDepartement = 69, ville = "Lyon", nombreLits = 80, email = "contact@tilleuls.example", idGroupementJuridique = 1, facturation = Facturation(1000, true, engagement: "2024/02/01"), listIdUtilisateur = { 2 } },
            new Etablissement { raisonSocial = "Le Parc", numeroDepartement = 69, ville = "Villeurbanne", nombreLits = 120, email = "accueil@parc.example", facturation = Facturation(0), listIdUtilisateur = { 3, 4 } },
            new Etablissement { raisonSocial = "Résidence Étoile", numeroDepartement = 13, facturation = Facturation(1500, jukebox: true, engagement: "2024/02/15") });
        // Accounts 1 to 4; the last two both belong to establishment 3, matching its account list
        // above.
        Serveur.Table("utilisateur", Compte(1, "Marie", "Modo", "marie@pelradex.example"), Compte(2, "Paul", "Durand", "paul@tilleuls.example"),
            Compte(3, "Léa", "Martin", "lea@parc.example"), Compte(3, "T", "Test", "test@parc.example"));
        // Group 1 covers establishment 2 and allows account creation. One test reseeds it without
        // creationComptePossible, which then defaults to false, to see the invitation refused.
        // Group 2 holds establishments 3 and 4 and is the one moderated by ModererGroupement(2).
        Serveur.Table("groupement", new Groupement { nom = "Groupe Soleil", listIdEtablissement = { 2 }, facturation = Facturation(0, true), creationComptePossible = true },
            new Groupement { nom = "Groupe Mistral", listIdEtablissement = { 3, 4 } });
        // The only ticket. Its subject is what the prospect tab's subject filter matches in either
        // letter case, and its emission date is what the minimum ticket date excludes.
        Serveur.Table("tickets", new Ticket { sujet = "Relance devis", idEtablissement = 3, datePremiereEmission = Date(3, 3, 2025) });
        // One use dated today and one long past, both for establishment 3. Only the recent one is
        // counted, so the picker shows 1 for the last month and the CSV shows 1 for the last two
        // months.
        Serveur.Table("utilisations", new UtilisationAnimation { idEtablissement = 3, dateAnimation = DateFiltre.dateAujourdhui }, new UtilisationAnimation { idEtablissement = 3, dateAnimation = Date(1, 1, 2020) });
        // Starts empty, so the mail checks see only mails sent during the test and Single() can
        // hold.
        Serveur.Table("mails_envoyes");
        // Two active versions and an inactive draft. The signing scene shows and records version
        // 2, not the older active one or the draft. The draft is row index 2, which the editor
        // test overwrites.
        Serveur.Table("cgs_pelradex",
            new CGS { nom = "CGS 2024", version = 1, actif = true, listPages = { "Ancien article" } },
            new CGS { nom = "CGS 2025", version = 2, actif = true, lienPDF = "https://portal.example/cgs2025.pdf", listPages = { "Article 1 : objet.", "Article 2 : durée." } },
            new CGS { nom = "Brouillon", version = 3, actif = false });
        // The next table name has a subfolder, so that folder must exist under Serveur.Donnees
        // first.
        Directory.CreateDirectory(Path.Combine(Serveur.Donnees, "famille"));
        // Starts empty; after a save the family test finds establishment 2's row here under the
        // same ID as in the main table.
        Serveur.Table("famille/etablissement");
        Environment.SetEnvironmentVariable("FILEBROWSER_CHEMIN", cheminCsv);
    }

    /// <summary>
    /// Clears the CSV path variable as well as the statics, so no later test inherits the export
    /// target or this test's session.
    /// </summary>
    public void Dispose() { Reinitialiser(); Environment.SetEnvironmentVariable("FILEBROWSER_CHEMIN", null); }

    /// <summary>
    /// Puts every static the scenes share back to a neutral value: empty preload lists, no current
    /// establishment or group, a blank current user, an offline user space, a blank moderated
    /// establishment, no cached active terms, every mode flag false and the launcher folder set to
    /// persistentDataPath.
    /// </summary>
    static void Reinitialiser()
    {
        // Fresh lists, so scenes reload from the tables seeded for this test instead of reusing
        // objects from a previous one.
        Etablissement.listPreCharge = new(); Groupement.listPreCharge = new(); Utilisateur.listPreCharge = new(); Ticket.listPreCharge = new();
        Etablissement.etablissementActuel = null; Utilisateur.utilisateurActuel = new Utilisateur(); Groupement.groupementActuel = null;
        InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne(); InfoOM.etablissementEnModeration = new Etablissement(); CGS.dernierActif = null;
        // A chained assignment, so all four flags end up false.
        InfoGeneral.enModeration = AG_AccueilAdminGroupement.adminGroupementEnCours = DW_EditionDefi.enCoursDeditionDeDefi = Ti_VoirTicketCompte.poserQuestionAwivy = false;
        // Cleared in place so the challenge test's list assertion sees only what that test adds.
        DW_EditionDefi.listEtablissementAajouter.Clear();
        InfoOM.moderationGroupement = OM_ModerationGroupement.definitionModGroupe = false; OM_GestionInscription.demandeInscriptionEnTraitement = null;
        InfoGeneral.repertoireLauncher = Application.persistentDataPath;
    }

    // The filters are kept across visits: blank them, then search.
    static void Rechercher(params string[] saisies)
    {
        // Blank text boxes, toggles on and dropdowns at their first option are the neutral filter
        // state. Without this, inputs from the previous search would still narrow the result.
        foreach (InputField champ in UnityEngine.Object.FindObjectsOfType<InputField>()) champ.text = "";
        foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>()) t.isOn = true;
        foreach (Dropdown d in UnityEngine.Object.FindObjectsOfType<Dropdown>()) d.value = 0;
        // Inputs are applied in the order given, then the search runs once over all of them.
        foreach (string saisie in saisies) Hote.Agir(saisie);
        Hote.Agir("clicSurRechercherEtablissement");
    }

    /// <summary>
    /// Department 69 leaves establishments 2 and 3. Establishment 3 shows postal code 0, the
    /// default int, before its city, reads as a non-client because its level is 0, and counts only
    /// the recent of its two uses.
    /// </summary>
    [Fact]
    public void ChoixEtablissement_FiltreParOngletTrieEtExporteCeQueLEcranMontre()
    {
        Hote.Connecter("marie@pelradex.example");
        Hote.Charger("OM_ChoixEtablissement");
        Rechercher("entreeCodeDepartement=69");
        string ecran = Hote.Ecran();
        Assert.Contains("afficheNbretablissementFiltre: 2", ecran);
        Assert.Contains("afficheurNom: Le Parc\n  afficheurLieu: 0 Villeurbanne\n  afficheurClient: Non client\n  afficheurNbUtilisationDernierMois: 1", ecran);

        // The check only asserts the relative order of the two rows after sorting by criterion 1.
        Hote.Agir("clicMettreEtablissementDansLordre(1)");
        ecran = Hote.Ecran();
        Assert.True(ecran.IndexOf("afficheurNom: Le Parc") < ecran.IndexOf("afficheurNom: Les Tilleuls"));
        // The "Les emails" export writes a header, then, in screen order, one establishment row
        // followed by one row per account. Person rows keep the establishment's department, name
        // and city but use the account's phone and e-mail, with "-" in columns that only apply to
        // an establishment. Blank lines are filtered out before comparing.
        Hote.Agir("clicExportCVS");
        Hote.Agir("dialogue:Les emails");
        Assert.Equal(new[] {
            "numeroDepartement,nomDepartement,numSiret,raisonSocial,adresse,codePostal,ville,telephone,url,nombreLits,nombreLitsFactures,nomRegion,email,NbUtilisation 2 derniers mois,nbUtilisateurSupplementaire",
            "69,,0,Le Parc,,0,Villeurbanne,,,120,0,,accueil@parc.example,1,0",
            "69,,0,Le Parc,,0,Villeurbanne,0400,-,-,-,,lea@parc.example,-,-",
            "69,,0,Les Tilleuls,,0,Lyon,,,80,0,,contact@tilleuls.example,0,0",
            "69,,0,Les Tilleuls,,0,Lyon,0400,-,-,-,,paul@tilleuls.example,-,-" }, File.ReadAllLines(cheminCsv).Where(l => l != ""));
        // The establishments-only export gives the header plus one line per establishment, 3
        // non-empty lines for the two found.
        Hote.Agir("clicExportCVS");
        Hote.Agir("dialogue:Les établissements");
        Assert.Equal(3, File.ReadAllLines(cheminCsv).Count(l => l != ""));

        // Switches to the prospect tab. "DEVIS" finds establishment 3 through its ticket subject,
        // so the subject match ignores case. Adding a minimum ticket date later than that ticket's
        // emission drops the count to 0.
        Hote.Agir("clicProspe");
        Rechercher("filtreSujetTicket=DEVIS");
        Assert.Contains("afficheNbretablissementFiltre: 1", Hote.Ecran());
        Rechercher("filtreSujetTicket=devis", "filtreDateMinTicket/saisiJour=1", "filtreDateMinTicket/saisiMois=1", "filtreDateMinTicket/saisiAnnee=2026");
        Assert.Contains("afficheNbretablissementFiltre: 0", Hote.Ecran());
        // A date filter rejects the establishments without that date.
        Rechercher("entreeDateEngagementMin=2024/02/10");
        // Only establishment 4's engagement string is at or after the minimum. Establishment 2's
        // is earlier and the others have none, so they are rejected rather than let through. The
        // newline after the count stops "1" from also matching larger counts.
        ecran = Hote.Ecran();
        Assert.True(ecran.Contains("afficheNbretablissementFiltre: 1\n") && ecran.Contains("afficheurNom: Résidence Étoile"));
        // Only asserts that establishment 4 is still listed under user-level option 3.
        Rechercher("choixNiveauUtilisateur=3");
        Assert.Contains("afficheurNom: Résidence Étoile", Hote.Ecran());
        // The lower-case group name matches group 1 and leaves one establishment, so this name
        // match also ignores case.
        Rechercher("entreeNomGroupement=soleil", "choixTypeAbonnement=1");
        Assert.Contains("afficheNbretablissementFiltre: 1\n", Hote.Ecran());
    }

    /// <summary>
    /// Covers the picker's report menu, adding its list to a challenge or a banner, its
    /// group-moderation layout, and where its back button leads in each mode.
    /// </summary>
    [Fact]
    public void ChoixEtablissement_StatsRapportAjoutALEditionCreationEtRetour()
    {
        Hote.Connecter("marie@pelradex.example");
        Hote.Charger("OM_ChoixEtablissement");
        // No inputs: every filter neutral, so all establishments are considered.
        Rechercher();
        Hote.Agir("clicSurRapportActivite");
        // The new-client statistic counts the two establishments with an engagement date and
        // groups them under the one month both strings share; the establishment without one is
        // left out.
        Hote.Agir("dialogue:Nouveau client");
        Assert.Contains("texteStat: Nouveaux clients : 2\n    2024/02 : 2", Hote.Ecran());
        Hote.Agir("clicSurRapportActivite");
        Hote.Agir("dialogue:Rapport d'activité");
        Assert.Equal("Mc_GenererRapportDactivite", Moteur.SceneActive);

        // Puts a challenge in edit mode. The picker's add button then appends the shown IDs, 2 and
        // 3 for department 69, to DW_EditionDefi's list and returns to the editor, and its back
        // button does the same.
        Hote.EditerDefi();
        Hote.Charger("OM_ChoixEtablissement");
        Rechercher("entreeCodeDepartement=69");
        Hote.Agir("clicAjouterListeAlEditionEnCours");
        Assert.Equal("DW_EditionDefi", Moteur.SceneActive);
        Assert.Equal(new[] { 2, 3 }, DW_EditionDefi.listEtablissementAajouter);
        Hote.Charger("OM_ChoixEtablissement");
        Hote.Agir("clicRetour");
        Assert.Equal("DW_EditionDefi", Moteur.SceneActive);
        // Cleared by hand: while set, the picker keeps routing back to the challenge editor.
        DW_EditionDefi.enCoursDeditionDeDefi = false;

        // Defining group 2's members: they come first in their own panel, Résidence Étoile too though outside the department, then the others found.
        Hote.ModererGroupement(2);
        // The list found before is shown again at once, and so is a new search's.
        Hote.Charger("OM_ChoixEtablissement");
        var choix = UnityEngine.Object.FindObjectOfType<OM_ChoixEtablissement>();
        // Joins the names shown under one display container, in display order.
        string Noms(GameObject support) => string.Join(",", support.GetComponentsInChildren<OM_AfficheurEtablissement>().Select(a => a.afficheurNom.text));
        // Establishment 3 was found by the earlier search but is a member, so it appears only in
        // the group panel, not again under the search results.
        Assert.Equal(("Le Parc,Résidence Étoile", "Les Tilleuls"), (Noms(choix.supportEtablissementGroupement), Noms(choix.supportEtablissementRecherche)));
        Rechercher("entreeCodeDepartement=69");
        Assert.Equal(("Le Parc,Résidence Étoile", "Les Tilleuls"), (Noms(choix.supportEtablissementGroupement), Noms(choix.supportEtablissementRecherche)));
        Hote.Agir("clicRetour");
        Assert.Equal("OM_ModerationGroupement", Moteur.SceneActive);
        // Cleared by hand so the picker stops routing back to group moderation.
        InfoOM.moderationGroupement = false;

        // Back in the banner editor: the list shown again (no new search) is the one added.
        ElementCommunication.elementCommEnEdition = new ElementCommunication { nom = "Chorale" };
        Hote.Charger("Co_EditionElementCommunication");
        Hote.Agir("versionLogicielMax=v2");
        // The picker opens on the last search result, department 69, without a new search.
        Hote.Agir("clicAjouterParticipants");
        Assert.Contains("afficheNbretablissementFiltre: 2", Hote.Ecran());
        Hote.Agir("clicAjouterListeAlEditionEnCours");
        Assert.Equal("Co_EditionElementCommunication", Moteur.SceneActive);
        // The banner receives the two establishments in the order the earlier search returned
        // them.
        Assert.Contains("nomEtablissement: Les Tilleuls\n  nomEtablissement: Le Parc", Hote.Ecran());
        Hote.Agir("clicAnnuler");
        // Cancelling asks for confirmation; "Oui" drops the banner edit before the next scene
        // loads.
        Hote.Agir("dialogue:Oui");

        Hote.Charger("OM_ChoixEtablissement");
        Hote.Agir("clicRetour");
        // With every mode flag cleared, back leads to the plain admin home.
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);

        // A group admin creates an establishment of his group.
        Hote.Connecter("paul@tilleuls.example");
        // In group-admin mode, a creation from the picker opens establishment moderation, and the
        // saved establishment gets the next ID, 5, group 1 and the group's name as its sector.
        Hote.AdministrerGroupement();
        Hote.Charger("OM_ChoixEtablissement");
        Hote.Agir("clicCreer");
        Assert.Equal("OM_ModerationEtablissment", Moteur.SceneActive);
        Hote.Agir("clicEnregistrer");
        Assert.Equal("L'établissement a été enregistré.", Hote.Dialogue().message);
        var cree = Serveur.Lire("etablissement").Last()["OBJET_UNITY"];
        Assert.Equal((5, 1, "Groupe Soleil"), ((int)cree["ID"], (int)cree["idGroupementJuridique"], (string)cree["secteur"]));
        Hote.Charger("OM_ChoixEtablissement");
        // adminGroupementEnCours is still set, so back leads to the group-admin home.
        Hote.Agir("clicRetour");
        Assert.Equal("AG_AccueilAdminGroupement", Moteur.SceneActive);
    }

    [Fact]
    public void PelradexFamille_EnregistreLaPositionSurLePortailPuisDansLaBase()
    {
        Hote.Connecter("marie@pelradex.example");
        Hote.Charger("OM_ChoixEtablissement");
        // The lower-case name finds establishment 2; its family URL carries its ID.
        Rechercher("entreeNomEtablissement=tilleuls");
        Hote.Agir("clicModifierEtablissement");
        Hote.Agir("clicPelradexFamille");
        Assert.Contains("[urlModeFamilleEtablissement] https://portal.example/?e=2", Hote.Ecran());
        Hote.Agir("choixActivationAccesFamille=1");
        Hote.Agir("clicModifier");
        // Turning family access on requires both coordinates before saving.
        Assert.Equal("Vous devez choisir la latitude et la longitude de l'établissement.", Hote.Dialogue().message);
        // Entered with a comma but stored as "45.76", so the decimal comma is turned into a dot
        // before saving.
        Hote.Agir("choixLatitude=45,76");
        Hote.Agir("choixLongitude=4.85");
        Hote.Agir("clicModifier");
        Assert.Equal("L'établissement a été enregistré.", Hote.Dialogue().message);
        Assert.Contains("[x] clientPelradexFamille", Hote.Ecran());
        // Both tables must hold the same row for ID 2 with the coordinates and the access right
        // set.
        foreach (string table in new[] { "famille/etablissement", "etablissement" })
        {
            var objet = Serveur.Lire(table).Single(l => (int)l["ID"] == 2)["OBJET_UNITY"];
            Assert.Equal(("45.76", "4.85", true), ((string)objet["latitude"], (string)objet["longitude"], (bool)objet["facturation"]["accesPelradexFamille"]));
        }

        // A new establishment has no ID yet: the portal refuses it.
        InfoOM.etablissementEnModeration = new Etablissement { raisonSocial = "Nouveau" };
        Hote.Charger("OM_ModerationEtablissment");
        Hote.Agir("clicPelradexFamille");
        Hote.Agir("choixLatitude=1");
        Hote.Agir("choixLongitude=2");
        Hote.Agir("clicModifier");
        Assert.Equal("Erreur dans l'enregistrement de l'etablissement dans la BDD Famille.", Hote.Dialogue().message);
    }

    [Fact]
    public void AdminEtablissement_ListeInviteDeplaceOuRenvoieVersInscriptionEtTicket()
    {
        // Covers inviting by e-mail from an establishment admin screen: the empty, unknown, taken
        // and prefilled cases, and the moderator's options.
        Hote.Connecter("paul@tilleuls.example");
        Hote.Charger("Mc_AdminEtablissement");
        Assert.Contains("nomUtilisateur: Paul Durand", Hote.Ecran());
        Hote.Agir("clicCommencerInvitation");
        Hote.Agir("clicInviterEmail");
        // Clicking invite with an empty e-mail only prompts for one.
        Assert.Equal("Veuillez entrer l'email de la personne que vous souhaitez inviter.", Hote.Dialogue().message);
        Hote.Agir("entrerEmail=inconnu@ailleurs.example");
        Hote.Agir("clicInviterEmail");
        // An unknown address, for an admin outside group mode, is refused with a request that the
        // person signs up first; no account creation is offered.
        Assert.StartsWith("inconnu@ailleurs.example n'utilise pas encore Pelradex.\nIl faut d'abord", Hote.Dialogue().message);
        Hote.Agir("entrerEmail=marie@pelradex.example");
        // An address owned by an account of another establishment leads to a contact-support
        // choice, which sets the question flag and opens the ticket scene.
        Hote.Agir("clicInviterEmail");
        Hote.Agir("dialogue:Contacter Pelradex");
        Assert.True(Ti_VoirTicketCompte.poserQuestionAwivy);
        Assert.Equal("Ti_VoirTicketCompte", Moteur.SceneActive);

        Hote.TraiterDemandeInscription(3); // Léa's sign-up request: her e-mail is filled in
        Hote.Charger("Mc_AdminEtablissement");
        Hote.Agir("clicCommencerInvitation");
        Assert.Contains("[entrerEmail] lea@parc.example", Hote.Ecran());
        Hote.Agir("clicInviterEmail");
        Hote.Agir("dialogue:Confirmer");
        // Confirming moves account 3 to establishment 2. Its stored idEtablissement becomes 2 and
        // establishment 2's account list gains 3 after 2.
        Assert.Contains("nomUtilisateur: Paul Durand\n  emailUtilisateur: paul@tilleuls.example\n  nomUtilisateur: Léa Martin", Hote.Ecran());
        Assert.Equal(2, (int)Serveur.Lire("utilisateur")[2]["OBJET_UNITY"]["idEtablissement"]);
        Assert.Equal(new[] { 2, 3 }, Serveur.Lire("etablissement")[1]["OBJET_UNITY"]["listIdUtilisateur"].Select(i => (int)i));
        Hote.Agir("clicRetour");
        Assert.Equal("Mc_espacepersonnel", Moteur.SceneActive);

        // A moderator is offered to create the unknown account; report and back go to moderation.
        Hote.Connecter("marie@pelradex.example");
        // Establishment 4 has no accounts, so loading its admin screen reports none at once.
        Etablissement.etablissementActuel = InfoOM.etablissementEnModeration = new Etablissement { ID = 4 };
        Hote.Charger("Mc_AdminEtablissement");
        Assert.Equal("Aucun utilisateur dans l'établissement.", Hote.Dialogue().message);
        Hote.Agir("dialogue:Annuler");
        Hote.Agir("clicCommencerInvitation");
        Hote.Agir("entrerEmail=nouveau@etoile.example");
        Hote.Agir("clicInviterEmail");
        // For a moderator, an unknown address offers account creation, which marks the sign-up as
        // coming from establishment admin and opens the sign-up form.
        Hote.Agir("dialogue:Créer le compte");
        Assert.True(Mc_AdminEtablissement.dansAdminEtablissement);
        Assert.Equal("Mc_frmInscription", Moteur.SceneActive);
        Hote.Charger("Mc_AdminEtablissement");
        Hote.Agir("clicRapportActivite");
        Assert.Equal("Mc_GenererRapportDactivite", Moteur.SceneActive);
        Hote.Charger("Mc_AdminEtablissement");
        Hote.Agir("clicRetour");
        // A moderator's back button leads to establishment moderation rather than the personal
        // space.
        Assert.Equal("OM_ModerationEtablissment", Moteur.SceneActive);
    }

    [Fact]
    public void AdminGroupement_ProposeLaCreationDeCompteSiSonGroupeLaPermet()
    {
        // Enters group-admin mode and invites an address no account uses, leaving the resulting
        // dialog open for the caller to check.
        void Inviter()
        {
            Hote.AdministrerGroupement();
            Hote.Charger("Mc_AdminEtablissement");
            Hote.Agir("clicCommencerInvitation");
            Hote.Agir("entrerEmail=inconnu@ailleurs.example");
            Hote.Agir("clicInviterEmail");
        }
        Hote.Connecter("paul@tilleuls.example");
        Inviter();
        Hote.Agir("dialogue:Créer le compte");
        Assert.Equal("Mc_frmInscription", Moteur.SceneActive);

        // A group that does not allow it: the person must sign up first.
        Serveur.Table("groupement", new Groupement { nom = "Groupe Soleil", listIdEtablissement = { 2 } });
        Inviter();
        Assert.StartsWith("inconnu@ailleurs.example n'utilise pas encore Pelradex.\nIl faut d'abord", Hote.Dialogue().message);

        // Through the terms, the new account belongs to Les Tilleuls.
        Hote.RemplirInscription("Jean", "Neuf", "inconnu@ailleurs.example");
        Hote.Charger("Mc_SignerCGS");
        Hote.Agir("tgAccepteCGS=1");
        Hote.Agir("clicValider");
        var etablissements = Serveur.Lire("etablissement");
        // Signing the terms adds account 5, at index 4, to establishment 2 without creating an
        // establishment: the count stays 4 and establishment 2's list becomes 2, 5.
        Assert.Equal((4, 2), (etablissements.Count, (int)Serveur.Lire("utilisateur")[4]["OBJET_UNITY"]["idEtablissement"]));
        Assert.Equal(new[] { 2, 5 }, etablissements[1]["OBJET_UNITY"]["listIdUtilisateur"].Select(i => (int)i));
    }

    [Fact]
    public void AdminGroupement_RevientASonAccueilDesBandeauxEtDuRapport()
    {
        Hote.Connecter("paul@tilleuls.example");
        Hote.AdministrerGroupement();
        Hote.Charger("Co_ChoixBandeauCommunication");
        Hote.Agir("clicRetour");
        Assert.Equal("AG_AccueilAdminGroupement", Moteur.SceneActive);
        // His report from his establishment's screen covers Les Tilleuls: its hour of 6/1/2025.
        Serveur.Table("utilisations", new UtilisationAnimation { idEtablissement = 2, dateAnimation = Date(6, 1, 2025),
            heureDebutAnimation = new HeureFiltre { heure = 10, minute = 0 }, heureFinAnimation = new HeureFiltre { heure = 11, minute = 0 } });
        // Empty archive tables, so the report reads no older uses beyond the one seeded here.
        Serveur.Table("list_utilisations_anciennes"); Serveur.Table("archive-utilisation-2024");
        Hote.Charger("Mc_AdminEtablissement");
        // Opens the report, applies each type and period input from RapportActivite, then launches
        // it.
        foreach (string action in RapportActivite.TypesEtPremierTrimestre2025.Prepend("clicRapportActivite").Append("clicLancerRapport"))
            Hote.Agir(action);
        Assert.Contains("Nombre d'heures d'utilisation : 1.0", Hote.Ecran());
        Hote.Agir("clicRetour");
        // Back asks for confirmation; "Oui" returns to the group-admin home because that mode is
        // still set.
        Hote.Agir("dialogue:Oui");
        Assert.Equal("AG_AccueilAdminGroupement", Moteur.SceneActive);
    }

    [Fact]
    public void SignerCGS_MontreLesActivesEtSigneAvecUnTicketFerme()
    {
        Hote.Connecter("lea@parc.example");
        Hote.Charger("Mc_SignerCGS");
        // Only version 2 is shown, one cloned text element per page, in page order.
        Assert.Contains("afficheNomCGS: CGS 2025\n  afficheurTextePage(Clone): Article 1 : objet.\n  afficheurTextePage(Clone): Article 2 : durée.", Hote.Ecran());
        Hote.Agir("clicValider");
        // Validating without the terms toggle is refused.
        Assert.Equal("Vous devez d'abord accepter les conditions générales de services.", Hote.Dialogue().message);
        Hote.Agir("clicVoirCgsPDF");
        // The PDF button opens version 2's lienPDF.
        Assert.Equal("https://portal.example/cgs2025.pdf", Application.DerniereUrlOuverte);
        Hote.Agir("tgAccepteCGS=1");
        Hote.Agir("tgAccepteOffrePelradex=1");
        Hote.Agir("clicValider");
        Assert.Equal("ABO_AccueilBoiteOutil", Moteur.SceneActive);
        var lea = Serveur.Lire("utilisateur")[2]["OBJET_UNITY"];
        // Account 3 records version 2 as signed, and the offer toggle is stored as
        // propoComPelradex true.
        Assert.Equal((2, true), ((int)lea["versionCgsSigne"], (bool)lea["propoComPelradex"]));
        var ticket = Serveur.Lire("tickets").Last();
        // The signature ticket is titled with the account's full name, stored closed, and its row
        // is not active.
        Assert.Equal(("Signature CGS: Léa Martin", true, false), ((string)ticket["OBJET_UNITY"]["sujet"], (bool)ticket["OBJET_UNITY"]["ferme"], (bool)ticket["actif"]));
        Hote.Charger("Mc_SignerCGS");
        Hote.Agir("clicRetour");
        // From the signing scene, back leads to the login scene.
        Assert.Equal("Mc_Login", Moteur.SceneActive);
    }

    [Fact]
    public void SignerCGS_InscritUnNouveauCompteSeulOuParUnModerateur()
    {
        Hote.RemplirInscription("Jean", "Neuf", "jean@neuf.example");
        Hote.Charger("Mc_SignerCGS");
        Hote.Agir("tgAccepteCGS=1");
        Hote.Agir("clicValider");
        // Without a logged-in user, accepting the terms creates account 5 at index 4, opens an
        // "Inscription" ticket left open, and sends one welcome mail to the new address.
        Assert.StartsWith("Votre compte a été créé", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Assert.Equal("Mc_Login", Moteur.SceneActive);
        Assert.Equal("jean@neuf.example", (string)Serveur.Lire("utilisateur")[4]["OBJET_UNITY"]["contact"]["email"]);
        var ticket = Serveur.Lire("tickets").Last()["OBJET_UNITY"];
        Assert.Equal(("Inscription: Jean Neuf", false), ((string)ticket["sujet"], (bool)ticket["ferme"]));
        var mail = Serveur.Lire("mails_envoyes").Single()["OBJET_UNITY"];
        Assert.Equal(("bienvenue", "jean@neuf.example"), ((string)mail["modele"], (string)mail["destinataire"]));

        Hote.RemplirInscription("Jean", "Bis", "JEAN@neuf.example");
        Hote.Charger("Mc_SignerCGS");
        Hote.Agir("tgAccepteCGS=1");
        Hote.Agir("clicValider");
        // The same address in upper case is refused, so the existing-account check ignores case.
        Assert.Equal("Cet email est associé à un compte qui existe déjà.", Hote.Dialogue().message);

        // A moderator creates the account in Le Parc and gets the welcome text with its password.
        Hote.Connecter("marie@pelradex.example");
        // The moderated establishment is given a one-entry account list; the stored list below is
        // 3, 6, not the seeded 3, 4, so it is built from this in-memory copy.
        InfoOM.etablissementEnModeration = new Etablissement { ID = 3, raisonSocial = "Le Parc", listIdUtilisateur = { 3 } };
        Hote.RemplirInscription("Anne", "Dupont", "anne@parc.example");
        Hote.Charger("Mc_SignerCGS");
        Hote.Agir("tgAccepteCGS=1");
        Hote.Agir("clicValider");
        // The welcome text for the moderator sits after the mailAenvoyer label; the password is
        // the rest of its "- mot de passe : " line.
        string texte = Hote.Ecran().Split("[mailAenvoyer] ")[1];
        Assert.StartsWith("Bonjour Anne Dupont,", texte);
        string motDePasse = texte.Split("- mot de passe : ")[1].Split('\n')[0];
        var anne = Serveur.Lire("utilisateur")[5];
        // The stored motDePasseHache is Base64 of the SHA-512 of the password's UTF-8 bytes, so
        // hashing the shown password must reproduce it.
        Assert.Equal(Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(motDePasse))), (string)anne["motDePasseHache"]);
        // Account 6: account 5 went to the first sign-up, and the duplicate attempt created
        // nothing.
        Assert.Equal((6, 3), ((int)anne["ID"], (int)anne["OBJET_UNITY"]["idEtablissement"]));
        Assert.Equal(new[] { 3, 6 }, Serveur.Lire("etablissement")[2]["OBJET_UNITY"]["listIdUtilisateur"].Select(i => (int)i));
        Hote.Agir("clicRetourModeration");
        Assert.Equal("Mc_AdminEtablissement", Moteur.SceneActive);
    }

    [Fact]
    public void EditeurCGS_ModifieAjouteUnePageEtEnregistre()
    {
        // Editing the draft, ID 3, which starts with one filled page and one blank page.
        ECGS_EditeurCGS.cgsEnCoursEdition = new CGS { ID = 3, nom = "Brouillon", version = 3, listPages = { "Article 1", "" } };
        Hote.Charger("ECGS_EditeurCGS");
        Assert.Contains("[affichNom] Brouillon", Hote.Ecran());
        Hote.Agir("affichNom=CGS 2026");
        Hote.Agir("checkActif=1");
        Hote.Agir("clicAjouterUneNouvellePage");
        Hote.Agir("entreeTextePage=Article 2 : tarifs.");
        Hote.Agir("clicEnregistrerModification");
        Assert.Equal("CGS_ChoixCGS", Moteur.SceneActive);
        var ligne = Serveur.Lire("cgs_pelradex")[2];
        Assert.Equal(("CGS 2026", true, 2), ((string)ligne["OBJET_UNITY"]["nom"], (bool)ligne["actif"], (int)ligne["niveauUtilisateur"]));
        // The saved draft has exactly two pages, so the blank seeded page is not kept alongside
        // the new one. The row's actif column follows the checkbox and niveauUtilisateur is stored
        // as 2.
        Assert.Equal(new[] { "Article 1", "Article 2 : tarifs." }, ligne["OBJET_UNITY"]["listPages"].Select(p => (string)p));
        Hote.Charger("ECGS_EditeurCGS");
        Hote.Agir("clicRetour");
        Assert.Equal("CGS_ChoixCGS", Moteur.SceneActive);
    }

    [Fact]
    public void DroitsDeLaFacturationCopiesOuRehaussesEtAnimationsHorsLigne()
    {
        Hote.Connecter("paul@tilleuls.example");
        // Logging in copies establishment 2's billing into the user space: animation access and
        // level 1000, without moderation or developer status.
        Assert.True(InfoEU.espaceUtilisateur.accesAnimation);
        Assert.Equal(1000, InfoEU.espaceUtilisateur.niveauUtilisateur);
        Assert.False(InfoGeneral.enModeration || AccesAppli.estDevPelradex());
        Hote.Connecter("marie@pelradex.example");
        Assert.True(InfoGeneral.enModeration);

        var espace = new EspaceUtilisateurHorsLigne();
        var jukebox = new Etablissement { facturation = Facturation(0, jukebox: true) };
        // maj copies the given billing wholesale, while rehausse only adds rights. After both,
        // animation and level 1000 remain and jukebox is added; a later maj with the jukebox
        // billing removes animation and sets the level to 0.
        espace.majEspaceUtilisateurAvecEtablissement(new Etablissement { facturation = Facturation(1000, true) });
        espace.rehausseEspaceUtilisateurAvecEtablissement(jukebox);
        Assert.Equal((true, true, 1000), (espace.accesAnimation, espace.accesJukeBox, espace.niveauUtilisateur));
        espace.majEspaceUtilisateurAvecEtablissement(jukebox);
        Assert.Equal((false, true, 0), (espace.accesAnimation, espace.accesJukeBox, espace.niveauUtilisateur));

        // A client's engagement that has ended no longer counts.
        var fini = new Etablissement { facturation = Facturation(1000, true) };
        Assert.True(fini.estClientSeulementAnimationRemueMeninge());
        // An end of engagement in the past makes estClient false for the same billing that counted
        // before.
        fini.facturation.dateFinEngagementPrecis = Date(1, 1, 2020);
        Assert.False(fini.estClient());

        string dossier = Directory.CreateTempSubdirectory().FullName;
        foreach (string sous in new[] { "a", "b", "c" }) Directory.CreateDirectory(Path.Combine(dossier, sous));
        // Folder a holds an encrypted readable animation, b holds no file and c holds unreadable
        // text. Exactly one is recovered, so the missing and unreadable files are skipped.
        File.WriteAllBytes(Path.Combine(dossier, "a", "fichierQuestion.txt"), Cryptage.EncryptStringToBytes(JsonUtility.ToJson(new AnimationHorsLigne()), Cryptage.Key, Cryptage.IV));
        File.WriteAllText(Path.Combine(dossier, "c", "fichierQuestion.txt"), "illisible");
        Assert.Single(EspaceUtilisateurHorsLigne.recupListAnimationHorsLigneStocke(new[] { "a", "b", "c" }.Select(s => Path.Combine(dossier, s)).ToList()));
    }

    [Fact]
    public void DefiVisibleEnCoursParticipationsScoresEtDossiers()
    {
        Hote.Connecter("paul@tilleuls.example");
        // Only IDs 2 and 3 are preloaded. The participant's name asserted below is not set on the
        // challenge, so it must come from this list.
        Etablissement.listPreCharge = new() { new Etablissement { ID = 2, raisonSocial = "Les Tilleuls" }, new Etablissement { ID = 3 } };
        DefiPelradex Defi(int groupe, DateFiltre apparition, DateFiltre fin, params int[] participants) => new DefiPelradex
        { idGroupe = groupe, enCoursDedition = false, dateApparition = apparition, dateFin = fin, listParticipant = participants.Select(p => new ParticipantDefi { idEtablissement = p }).ToList() };
        var ancien = Defi(-1, Date(1, 1, 2024), Date(1, 1, 2099), 2);
        var recent = Defi(-1, Date(1, 1, 2025), Date(1, 1, 2099), 2, 3);
        var autres = Defi(-1, Date(1, 1, 2024), Date(1, 1, 2099), 3);
        var groupe = Defi(1, Date(1, 1, 2099), Date(1, 1, 2099));
        // Logged in at establishment 2 with no mode set, a group -1 challenge is compatible when
        // establishment 2 participates and not when it is absent.
        Assert.Equal((true, false), (ancien.estCompatibleAvecMonStatus(), autres.estCompatibleAvecMonStatus()));
        Hote.AdministrerGroupement();
        InfoGeneral.enModeration = true;
        // With group-admin mode and moderation both on, the group 1 challenge and the one without
        // establishment 2 are both compatible.
        Assert.True(groupe.estCompatibleAvecMonStatus() && autres.estCompatibleAvecMonStatus());
        AG_AccueilAdminGroupement.adminGroupementEnCours = InfoGeneral.enModeration = false;
        Assert.False(groupe.estCompatibleAvecMonStatus());
        // With both running and including establishment 2, the one that appeared earlier wins even
        // though it is listed second. Once its end date has passed, the other is returned.
        Assert.Same(ancien, DefiPelradex.recuperationDuDefiEnCours(new() { recent, ancien, autres }));
        ancien.dateFin = Date(1, 1, 2020);
        Assert.Same(recent, DefiPelradex.recuperationDuDefiEnCours(new() { recent, ancien }));

        UtilisationAnimation Seance(int etab, int anim, params int[] contenus) => new UtilisationAnimation { idEtablissement = etab, idAnimation = anim, listContenusJoues = contenus.ToList() };
        // Five sessions, four for establishment 2 over animations 7 and 8 and one for
        // establishment 3. Establishment 2's participant ends with score 4 and two participations.
        foreach (var seance in new[] { Seance(2, 7, 1, 2), Seance(2, 7, 1, 2, 2, 3), Seance(2, 7, 9), Seance(2, 8, 4), Seance(3, 7, 1) }) recent.updateParticipation(seance);
        recent.updateToutLesScoresParticipant();
        Assert.Equal(("Les Tilleuls", 4, 2), (recent.listParticipant[0].nomParticipant, recent.listParticipant[0].score, recent.listParticipant[0].listParticipation.Count));

        InfoGeneral.repertoireLauncher = Directory.CreateTempSubdirectory().FullName;
        // Both challenge folders are created under a fresh temporary launcher folder, so the check
        // cannot pass on folders left by another run.
        DefiPelradex.creationDossierDefiSiExistePas();
        Assert.True(Directory.Exists(InfoGeneral.repertoireLauncher + DefiPelradex.repertoireUtilisationDefi) && Directory.Exists(InfoGeneral.repertoireLauncher + DefiPelradex.repertoireLocalPJ));
    }

    [Fact]
    public void LeServeurGardeChaqueMailEtLeLienSOuvreOuSEnvoie()
    {
        // Resets the engine so only this test's object and coroutines run.
        Moteur.Reinitialiser();
        var objet = new GameObject("lien");
        var dialogue = objet.AddComponent<DialogueModaleLauncher>();
        var lien = objet.AddComponent<OuvirOuEnvoyerLien>();
        // With only a URL, the link opens it and shows the browser notice. With a recipient and
        // subject, the second init sends an e-mail instead.
        lien.init("https://portal.example/doc.pdf", dialogue);
        Moteur.TournerJusquauRepos();
        Assert.Equal(("https://portal.example/doc.pdf", "La page s'ouvre dans votre navigateur internet."), (Application.DerniereUrlOuverte, dialogue.message));
        lien.init("https://portal.example/doc.pdf", dialogue, "client@tilleuls.example", "Livret d'accueil");
        Moteur.TournerJusquauRepos();
        Assert.StartsWith("L'email a été envoyé sur client@tilleuls.example", dialogue.message);

        var mail = objet.AddComponent<envoyerEmailBDD>();
        foreach (var envoi in new[] {
            mail.envoyerEmailReponseCommentairePelradex("Quiz", "01/02/2025", "paul@tilleuls.example", "4", "Bien", "contact@studio-mail.example", "Merci"),
            mail.envoyerEmailParrainageClassique("Léa Martin", "lea@parc.example", "paul@tilleuls.example", "P42", "Paul", "Le Parc", "Villeurbanne", "Les Tilleuls"),
            mail.envoyerEmailParrainageDefi("Léa Martin", "lea@parc.example", "paul@tilleuls.example", "P42", "Paul", "Le Parc", "Villeurbanne", "Les Tilleuls"),
            mail.envoyerEmailStandard("lea@parc.example", "paul@tilleuls.example", "contact@studio-mail.example", "Sujet", "Corps") })
        {
            // Each coroutine runs to rest before the next starts, so mails are stored in call
            // order.
            mail.StartCoroutine(envoi);
            Moteur.TournerJusquauRepos();
        }
        var mails = Serveur.Lire("mails_envoyes").Select(l => l["OBJET_UNITY"]).ToList();
        // Five mails: the link's document request first, then the four sent here.
        Assert.Equal(new[] { "demande document", "reponse commentaire", "parrainage", "parrainage defi", "standard" }, mails.Select(m => (string)m["modele"]));
        // The document request stores the subject in upper case and the URL as its message.
        Assert.Equal(("LIVRET D'ACCUEIL", "https://portal.example/doc.pdf"), ((string)mails[0]["contenu"]["SUJET"], (string)mails[0]["contenu"]["MESSAGE"]));
        // The standard mail's recipient is its first argument and its body is stored under
        // CORP_EMAIL.
        Assert.Equal(("lea@parc.example", "Corps"), ((string)mails[4]["destinataire"], (string)mails[4]["contenu"]["CORP_EMAIL"]));
    }
}
