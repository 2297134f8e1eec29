/*
 * Exercises the menu bar, the word staircase, rating an animation, reloading an asset bundle and
 * linking jukebox titles to a sound. Each test drives scenes through Hote and checks the screen
 * text, dialogues and rows read back from Serveur. xUnit builds a new instance for every test. The
 * constructor therefore reseeds two establishments, one user per establishment, a four-question
 * catalogue animation and an empty review table each time. Dispose runs both before that seeding
 * and after each test, resetting the static flags, navigation mode, usage record and preload list
 * that the tests change.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu bar, the word staircase, ratings, asset bundles and the jukebox link, on the server stand-in.</summary>
public class Joueur : IDisposable
{
    /// <summary>
    /// Passes includeInactive true, so components on hidden objects, such as a panel switched off,
    /// are found as well.
    /// </summary>
    static T[] Tous<T>() => Moteur.Racines.SelectMany(r => r.GetComponentsInChildren<T>(true)).ToArray();
    /// <summary>
    /// Single throws on zero or several matches, so calling Un also asserts that exactly one such
    /// component is loaded.
    /// </summary>
    static T Un<T>() => Tous<T>().Single();

    // 1 Les Tilleuls (animation client: Paul), 2 Le Parc (not a client: Léa); a catalogue loto of four questions.
    public Joueur()
    {
        // Dispose runs here as well, so a test starts from the reset statics even when something
        // earlier left them changed.
        Dispose();
        // Only the first establishment gets a billing record with animation access; the second has
        // none, which is what the expiry test relies on.
        Serveur.Table("etablissement", new Etablissement { raisonSocial = "Les Tilleuls", facturation = new FacturationEtablissement { accesAnimation = true, nouveauNiveauUtilisateur = 1000 } },
            new Etablissement { raisonSocial = "Le Parc" });
        // Each user points to its establishment through idEtablissement, and Hote.Connecter picks
        // a user by the email set here.
        Serveur.Table("utilisateur", new Utilisateur { idEtablissement = 1, contact = new ContactUtilisateur { prenom = "Paul", nom = "Durand", email = "paul@tilleuls.example" } },
            new Utilisateur { idEtablissement = 2, contact = new ContactUtilisateur { prenom = "Léa", nom = "Martin", email = "lea@parc.example" } });
        // This is row 0 of anim_automate, so the project saved in the menu test lands at index 1,
        // and the rating test finds this single row.
        var loto = new AnimationAutomate { nom = "Loto des éléments", etatModeration = 10 };
        loto.listSequences.Add(new SequenceAutomate { listQuestions = { 1, 2, 3, 4 } });
        Serveur.Table("anim_automate", loto);
        // The review table starts empty, so the rating test can require exactly one row after
        // several sends.
        Serveur.Table("note_commentaire");
    }

    public void Dispose()
    {
        // The chained assignment sets all four flags to false; QuitDemande must start false for
        // the quit assertion in the menu test to prove anything.
        InfoMC.sessionHorsLigne = InfoGeneral.enModeration = AG_AccueilAdminGroupement.adminGroupementEnCours = Application.QuitDemande = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ModeApplication.modeNavigation = ModeNavigationApplication.animation;
        // Installs an empty usage record, replacing whatever a test assigned or the rating editor
        // set to null.
        ChargementEnJeu.utilisationAnimation = new UtilisationAnimation();
        AnimationAutomate.listPreCharge.Clear();
        InfoPCA.animationEnCoursDeCreation = null;
    }

    [Fact]
    public void LeMenuMontreLaSectionMeneAuxEspacesEtProposeDEnregistrerLaCreation()
    {
        Hote.Connecter("paul@tilleuls.example");
        Hote.Charger("Ca_Catalogue+MenuGeneral");
        Assert.Contains("afficheNomUser: Paul Durand", Hote.Ecran());
        // The button of the current section is disabled and shows its selection mark.
        Transform choisir = Un<MenuGeneral>().choisir.transform;
        Assert.False(choisir.Find("BtnBase").GetComponent<Button>().interactable);
        Assert.True(choisir.Find("BtnBase").Find("selection").gameObject.activeSelf);
        // Creating from the catalogue opens the project space with a new animation whose editor is
        // the signed-in user, ID 1.
        Hote.Agir("clicCreer");
        Assert.Equal(("PCA_EspaceProjet", 1), (Moteur.SceneActive, InfoPCA.animationEnCoursDeCreation.idEditeur));

        Hote.Charger("PCA_Finalisation+MenuGeneral");
        // Leaving a project under creation first asks whether to save it; answering Oui saves it
        // and then reaches the play space.
        Hote.Agir("clicJouer");
        Assert.Equal("Voulez-vous sauvegarder votre projet avant de quitter?", Hote.Dialogue().message);
        Hote.Agir("dialogue:Oui");
        Assert.Equal("Eu_EspaceAnimation", Moteur.SceneActive);
        // Index 1, because the seeded catalogue animation holds index 0.
        var projet = Serveur.Lire("anim_automate")[1];
        // The saved object sits under OBJET_UNITY beside a separate public column; the expected
        // values are moderation state 14, editor 1 and not public.
        Assert.Equal((14, 1, false), ((int)projet["OBJET_UNITY"]["etatModeration"], (int)projet["OBJET_UNITY"]["idEditeur"], (bool)projet["public"]));

        Hote.Charger("Ca_Catalogue+MenuGeneral");
        // Quitting needs a confirmation, and the quit request is raised only after Oui.
        Hote.Agir("clicQuitter");
        Hote.Agir("dialogue:Oui");
        Assert.True(Application.QuitDemande);
    }

    [Fact]
    public void HorsLigneSeulsLaBoiteAOutilsEtLEspaceDeJeuSOuvrent()
    {
        // Offline, the menu shows the offline label in place of a user name.
        Hote.HorsLigne();
        Hote.Charger("Eu_EspaceAnimation+MenuGeneral");
        Assert.Contains("afficheNomUser: Hors ligne", Hote.Ecran());
        // The envelope is refused offline with an explanatory dialogue, which Non closes.
        Hote.Agir("clicEnvelop");
        Assert.StartsWith("Impossible d'accéder à cette fonctionnalité hors-ligne.", Hote.Dialogue().message);
        Hote.Agir("dialogue:Non");
        // Offline, the user icon leads to the toolbox scene, and Jouer from there still reaches
        // the play space.
        Hote.Agir("clicIconeUtilisateur");
        Assert.Equal("ABO_AccueilBoiteOutil", Moteur.SceneActive);
        Hote.Charger("ABO_AccueilBoiteOutil+MenuGeneral");
        Hote.Agir("clicJouer");
        Assert.Equal("Eu_EspaceAnimation", Moteur.SceneActive);
    }

    [Fact]
    public void LEscalierMonteDUneLettreParMarcheEtSExporteEnQuatreImages()
    {
        // Exports go under a temporary launcher folder; the folder is set back to
        // persistentDataPath at the end, so that later tests write to the usual place.
        InfoGeneral.repertoireLauncher = Directory.CreateTempSubdirectory("escalier").FullName;
        Hote.Charger("QuestionEscalierMots");
        Hote.Agir("recouvrirEscalier");
        var marches = Tous<AfficheurMotEscalier>();
        // Six steps with words of 2 to 7 letters, so each step is one letter longer than the one
        // before.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, marches.Select(m => m.affichageMot.text.Length));
        // After covering, every step but the first shows only underscores, one per letter.
        Assert.All(marches.Skip(1), m => Assert.Matches("^_+$", m.affichageMot.text));
        Hote.Agir("decouvrirEscalier");
        var mots = marches.Select(m => m.affichageMot.text).ToList();
        for (int i = 1; i < mots.Count; i++)
        {
            string reste = mots[i];
            // Removes each letter of the previous word once from the current word, leaving the
            // added letter; for example, previous "rat" and current "part" leave "p", which is
            // expected as "+ p". If a letter is missing, IndexOf gives -1 and Remove throws, so
            // each word must contain every letter of the one before it.
            foreach (char lettre in mots[i - 1]) reste = reste.Remove(reste.IndexOf(lettre), 1);
            Assert.Equal("+ " + reste, marches[i].affichageLettreAjoutee.text);
            // From the third step on, a word may not begin with the whole previous word; the
            // second step, i = 1, is exempt.
            Assert.True(i < 2 || !mots[i].StartsWith(mots[i - 1]));
            // Each word must appear in the dictionary list at the same index as its step.
            Assert.Contains(LectureDicoAvecCongugaison.listMotVsNbCharAvecDef[i], w => w.word == mots[i]);
        }

        // The export writes four JPG files named Escalier* into an EscalierMots folder under the
        // launcher folder.
        Hote.Agir("clicGenererImageEscalier");
        Assert.Equal(4, Directory.GetFiles(InfoGeneral.repertoireLauncher + "/EscalierMots", "Escalier*.jpg").Length);
        // After Suivant the scene holds six step displays, not twelve, so the earlier ones are not
        // kept.
        Hote.Agir("clicSuivant");
        Assert.Equal(6, Tous<AfficheurMotEscalier>().Length);
        InfoGeneral.repertoireLauncher = Application.persistentDataPath;
    }

    [Fact]
    public void ApresUnePartieLeJoueurNoteLAnimationEtSaMoyenneSuit()
    {
        Hote.Connecter("paul@tilleuls.example");
        // Preloaded with ID 1, matching the usage record's idAnimation.
        AnimationAutomate.listPreCharge.Add(new AnimationAutomate { ID = 1, nom = "Loto des éléments", listSequences = { new SequenceAutomate { listQuestions = { 1, 2, 3, 4 } } } });
        // Two of four questions played is 50%, above the 30% threshold, so loading the editor
        // proposes a rating.
        ChargementEnJeu.utilisationAnimation = new UtilisationAnimation { idAnimation = 1, listContenusJoues = { 1, 2 } };
        Hote.Charger("EditeurCommentaireNote");
        Assert.StartsWith("Vous venez de jouer à l'animation Loto des éléments.", Hote.Dialogue().message);
        Hote.Agir("dialogue:Oui");
        // One star with an empty comment is refused with a request for a comment.
        Hote.Agir("clicEtoile(1)");
        Hote.Agir("clicEnvoyerCommentaireNote");
        Assert.StartsWith("Veuillez ajouter un commentaire", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Hote.Agir("clicEtoile(4)");
        Hote.Agir("entreeCommentaire=Très vivant");
        // The first complete send runs while the server is unreachable: it fails with a retry
        // message, and only the later send is stored.
        Serveur.Injoignable(() => Hote.Agir("clicEnvoyerCommentaireNote"));
        Assert.Equal("Echec de l'enregistrement de votre avis, veuillez reessayer.", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Hote.Agir("clicEnvoyerCommentaireNote");
        Assert.Equal("Merci d'avoir donné votre avis !", Hote.Dialogue().message);
        // After the first stored review, the display reads 4/5 from one review.
        Assert.Contains("noteAnimation: Note : 4/5 (1 avis)", Hote.Ecran());

        Hote.Agir("dialogue:OK");
        // Reopening the form pre-fills the earlier comment.
        Hote.Agir("clicDonnerAvis");
        Assert.Contains("[entreeCommentaire] Très vivant", Hote.Ecran());
        // Sending two stars updates the same review rather than adding one: the table still holds
        // a single row.
        Hote.Agir("clicEtoile(2)");
        Hote.Agir("clicEnvoyerCommentaireNote");
        var avis = Serveur.Lire("note_commentaire").Single()["OBJET_UNITY"];
        // The review records the signed-in user, ID 1, as editor and animation 1.
        Assert.Equal((2, "Très vivant", 1, 1), ((int)avis["note"], (string)avis["commentaire"], (int)avis["idEditeur"], (int)avis["idAnimation"]));
        var loto = Serveur.Lire("anim_automate").Single()["OBJET_UNITY"];
        // The animation's average follows the update to 2, and its count stays 1.
        Assert.Equal((2f, 1), ((float)loto["noteMoyenne"], (int)loto["nbNote"]));
    }

    [Fact]
    public void LaNoteNEstProposeeQuApresTrentePourCentOuUneSuppressionEtUneSeuleFois()
    {
        Hote.Connecter("paul@tilleuls.example");
        var loto = new AnimationAutomate { ID = 1, nom = "Loto des éléments", listSequences = { new SequenceAutomate { listQuestions = { 1, 2, 3, 4 } } } };
        AnimationAutomate.listPreCharge.Add(loto);
        // Question 9 is not in the animation, so only question 1 counts: 1 of 4 is 25%, below 30%.
        ChargementEnJeu.utilisationAnimation = new UtilisationAnimation { idAnimation = 1, listContenusJoues = { 1, 9 } };
        Hote.Charger("EditeurCommentaireNote");
        // No rating is proposed, and the usage record is cleared to null.
        Assert.Null(Hote.Dialogue());
        Assert.Null(ChargementEnJeu.utilisationAnimation);

        var editeur = Un<EditeurCommentaireNote>();
        // The deletion proposal is a coroutine, so the engine is stepped until idle before the
        // dialogue is checked.
        editeur.StartCoroutine(editeur.proposerDeMettreNoteSurSuppressionJeu(loto));
        Moteur.TournerJusquauRepos();
        Assert.StartsWith("Vous venez de supprimer l'animation Loto des éléments.", Hote.Dialogue().message);
        // A review by this user for this animation is stored before answering, so the second
        // deletion proposal finds it and stays silent; rating is offered once.
        Serveur.Table("note_commentaire", new NoteCommentaire { idEditeur = 1, idAnimation = 1, commentaire = "Déjà dit" });
        Hote.Agir("dialogue:Non");
        editeur.StartCoroutine(editeur.proposerDeMettreNoteSurSuppressionJeu(loto));
        Moteur.TournerJusquauRepos();
        Assert.Null(Hote.Dialogue());
    }

    [Fact]
    public void SansAbonnementLEditeurDonneLeMessageDExpiration()
    {
        // The second user's establishment has no billing record, so the editor shows the expiry
        // message and keeps its panel hidden.
        Hote.Connecter("lea@parc.example");
        Hote.Charger("EditeurCommentaireNote");
        Un<EditeurCommentaireNote>().init(new AnimationAutomate { ID = 1, nom = "Loto des éléments" });
        Moteur.TournerJusquauRepos();
        Assert.StartsWith("Votre abonnement a expiré", Hote.Dialogue().message);
        Assert.False(Un<EditeurCommentaireNote>().ensembleVisible.activeSelf);

        Hote.Connecter("paul@tilleuls.example");
        // The first user is an animation client, yet in jukebox navigation mode the same message
        // appears, checked here without stepping the engine after init.
        Assert.True(AccesAppli.estClientAnimation());
        ModeApplication.modeNavigation = ModeNavigationApplication.jukebox;
        Hote.Charger("EditeurCommentaireNote");
        Un<EditeurCommentaireNote>().init(new AnimationAutomate { ID = 1 });
        Assert.StartsWith("Votre abonnement a expiré", Hote.Dialogue().message);
    }

    [Fact]
    public void LePaquetGraphiqueSeRetelechargeEtUnPaquetAbsentEstSignale()
    {
        // Animation 1 points to graphic version 1, and that version names the bundle
        // loto_classique.
        Serveur.Table("anim_automate", new AnimationAutomate { idVersionGraphique = 1 });
        Serveur.Table("nouvelle_version_graphique", new VersionGraphique { nomAssetBundleAcharge = "loto_classique" });
        Directory.CreateDirectory(Path.Combine(Serveur.Donnees, "assetBundle3"));
        // The server file is the bundle name with a windows suffix, under assetBundle3.
        File.WriteAllBytes(Path.Combine(Serveur.Donnees, "assetBundle3/loto_classiquewindows"), new byte[] { 1, 2, 3 });
        string dossier = Directory.CreateTempSubdirectory("animation").FullName;
        // An older local copy exists, so the reload must overwrite it.
        File.WriteAllText(Path.Combine(dossier, "loto_classiquewindows"), "ancien");
        Hote.Charger("Eu_RechargerAssetBundle");
        var rechargeur = Un<Eu_RechargerAssetBundle>();
        var dialogue = new GameObject("dialogue").AddComponent<DialogueModaleLauncher>();
        // Reloading fetches the animation and then its bundle into the given folder, replacing the
        // old file byte for byte.
        rechargeur.StartCoroutine(rechargeur.rechargerAnimationPuisAssetBundle(1, dialogue, dossier));
        Moteur.TournerJusquauRepos();
        Assert.True(rechargeur.enregistrementOK);
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dossier, "loto_classiquewindows")));

        // With the server file removed, the download fails: enregistrementOK is false and the
        // passed dialogue shows the 404.
        File.Delete(Path.Combine(Serveur.Donnees, "assetBundle3/loto_classiquewindows"));
        rechargeur.StartCoroutine(rechargeur.rechargerAnimationPuisAssetBundle(1, dialogue, dossier));
        Moteur.TournerJusquauRepos();
        Assert.False(rechargeur.enregistrementOK);
        Assert.Equal("Problème de téléchargement : 404 Not Found", dialogue.message);
        // An unknown animation, ID 9, finishes without any logged engine error.
        rechargeur.StartCoroutine(rechargeur.rechargerAnimationPuisAssetBundle(9, dialogue, dossier));
        Moteur.TournerJusquauRepos();
        Assert.Empty(Moteur.Erreurs);
    }

    [Fact]
    public void LeJukeboxListeSesTitresEtEnRelieUnAuSonEditeUneSeuleFois()
    {
        // A title is a question whose first block holds the name and a sound ID, -1 meaning none,
        // and whose second block holds the artists.
        static QuestionEnLigne Titre(string nom, string artistes, int son = -1) =>
            new QuestionEnLigne { question = { new DataBlock { texte = nom, idDonneeSon = son }, new DataBlock { texte = artistes } } };
        Serveur.Table("questions", Titre("La Bohème", "Charles Aznavour"), Titre("Douce France", "Charles Trenet"), Titre("Milord", "Édith Piaf", 7), Titre("Capitale ?", "Paris"));
        // Only the second animation uses the jukebox form, so questions 1 to 3 are listed and
        // question 4, a quiz question, is not.
        Serveur.Table("anim_automate", new AnimationAutomate { listSequences = { new SequenceAutomate { listQuestions = { 4 } } } },
            new AnimationAutomate { idFormulaire = FormulaireJeu.ID_FORMULAIRE_JUKEBOX, listSequences = { new SequenceAutomate { listQuestions = { 1, 2, 3 } } } });
        // Sound 9 is the one being edited, to be linked to a title.
        BS_lienAvecJukebox.idDonneeSonEnEdition = 9;
        Hote.Charger("BS_lienAvecJukebox");
        Assert.Equal(new[] { "La Bohème", "Douce France", "Milord" }, Tous<BS_AfficheurTitreLienJukebox>().Select(t => t.affichageNomTitre.text));
        Assert.Contains("affichageArtistes: Charles Aznavour", Hote.Ecran());

        // The second title is clicked and the confirmation cancelled, which changes nothing.
        Hote.Agir("clicTitre#2");
        Hote.Agir("dialogue:Annuler");
        // Saving on the first title writes sound 9 into its first block; the third keeps its 7,
        // and the others stay -1.
        Hote.Agir("clicTitre");
        Assert.Contains("\"La Bohème\" de l'artiste \"Charles Aznavour\"", Hote.Dialogue().message);
        Hote.Agir("dialogue:Enregistrer");
        Assert.Equal(new[] { 9, -1, 7, -1 }, Serveur.Lire("questions").Select(l => (int)l["OBJET_UNITY"]["question"][0]["idDonneeSon"]));
        Hote.Agir("dialogue:OK");
        // The first title is now linked, so a second link is refused.
        Hote.Agir("clicTitre");
        Assert.Equal("Ce titre Jukebox est déjà relié à un son de la bibliothèque.", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        // The third title, linked to sound 7 from the start, is refused the same way.
        Hote.Agir("clicTitre#3");
        Assert.Equal("Ce titre Jukebox est déjà relié à un son de la bibliothèque.", Hote.Dialogue().message);
    }
}
