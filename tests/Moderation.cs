/*
 * Tests the question rework screen and the problem-report editor. Reinitialiser seeds usage types
 * and five questions and clears the statics the rework screen uses. Signalements adds two reports
 * and the animation, users, establishment, form, module and sequences that report 1 points to.
 * Signalement then opens a report in the editor. Dispose restores the current user, establishment,
 * preload lists and rework flags after each test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Question rework (usage types, questions to sort or moderate) and problem reports, on the server stand-in.</summary>
public class Moderation : System.IDisposable
{
    public void Dispose()
    {
        // Needed because the problem tests switch the current user and establishment, and the
        // rework tests set the flags.
        Utilisateur.utilisateurActuel = new Utilisateur(); Etablissement.etablissementActuel = null; FormulaireJeu.listPreCharge.Clear(); ModuleJeu.listPreCharge.Clear();
        Utilisateur.listPreCharge = new List<Utilisateur>(); Etablissement.listPreCharge = new List<Etablissement>(); TypeUsage.listPrecharge.Clear();
        OM_RefonteQuestion.refonteQuestionEnCours = OM_RefonteQuestion.moderationTexteEnCours = false;
    }

    /// <summary>
    /// Every question has editor 2 and a single usage type, with its text in the first block.
    /// </summary>
    static QuestionEnLigne Question(string texte, int typeUsage, int statut)
    {
        var q = new QuestionEnLigne { ID_editeur = 2, statusCG = statut, listTypeUsage = { typeUsage } };
        q.question.Add(new DataBlock { texte = texte });
        return q;
    }

    // The usage types stored, none loaded yet; nothing of a previous run kept.
    static void Reinitialiser()
    {
        // IDs are given explicitly here, so 52 and 53 need not follow 1 and 2; type 52 lists
        // questions 8 and 9.
        Serveur.TableAvecId("type_usage", new TypeUsage { ID = 1, nom = "Quiz" }, new TypeUsage { ID = 2, nom = "Musique" },
            new TypeUsage { ID = 52, lienQuestion = { 8, 9 } }, new TypeUsage { ID = 53 });
        // Cleared so that the screen loads the types from the table.
        TypeUsage.listPrecharge.Clear();
        QuestionEnLigne.listToutesLesQuestionsBDD = new List<QuestionEnLigne>();
        OM_RefonteQuestion.refonteQuestionEnCours = OM_RefonteQuestion.moderationTexteEnCours = false;
        AnimationAutomate.animationActuellementUtilisee = null; AnimationAutomate.listPreCharge.Clear();
        ChargementEnJeu.nomSceneRetourApresAnimation = "";
        // Quiz, type 1, gets one question in each of four statuses, and Musique, type 2, gets one
        // not yet seen.
        Serveur.Table("questions", Question("Capitale du Pérou ?", 1, QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU), Question("Qui a peint la Joconde ?", 1, QuestionEnLigne.STATUS_CG_A_MODERER),
            Question("Fleuve de Paris ?", 1, QuestionEnLigne.STATUS_CG_OK), Question("Année de la prise de la Bastille ?", 1, QuestionEnLigne.STATUS_CG_CHIANTE),
            Question("Qui chante La vie en rose ?", 2, QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU));
    }

    [Fact]
    public void Refonte_ChoisitUnTypeDUsageEtVoitSesComptes()
    {
        Reinitialiser();
        // An empty questions table makes loading fail with an error dialogue.
        Serveur.Table("questions");
        Hote.Charger("OM_RefonteQuestion");
        Assert.Equal("Impossible de recuperer les questions dans la BDD pelradex...", Hote.Dialogue().message);

        Reinitialiser();
        Hote.Charger("OM_RefonteQuestion");
        // For Quiz the screen expects one question awaiting sorting, one awaiting moderation, one
        // already in general culture and two excluded.
        Assert.Contains("affichageNomTypeUsage: Quiz\n  affichageNombreQuestionEnAttenteVerifTri: 1\n  affichageNombreQuestionEnAttenteModerationTexte: 1\n"
            + "  affichageNombreQuestionDejaDansCultureG: 1\n  affichageNombreQuestionExclus: 2\n  affichageNomTypeUsage: Musique", Hote.Ecran());
        // Picking the first type selects Quiz and also sets type 52 as the type outside general
        // culture.
        Hote.Agir("clicSurTypeUsage");
        Assert.Equal(1, OM_RefonteQuestion.typeUsageChoisi.ID);
        Assert.Equal(52, OM_RefonteQuestion.typeUsageHorsCultureG.ID);
        Assert.Contains("affichageStatsTypeUsageChoisi: 1 questions en attente de vérification / tri.\n    1 questions sont déjà dans culture générale.\n"
            + "    1 questions sont en attente de moderation.\n    1 sont mises de coté pour le moment car chiantes.\n    2 questions ont été exclus de ce type d'usage.", Hote.Ecran());
    }

    [Fact]
    public void Refonte_JoueLaQuestionATrierPuisCelleAModererEtQuitte()
    {
        Reinitialiser();
        Hote.Charger("OM_RefonteQuestion");
        Hote.Agir("clicSurTypeUsage");
        // Verify and sort plays the not-yet-seen question, ID 1, in the loto scene; quitting
        // returns to the rework screen.
        Hote.Agir("clicVerifierTrierQuestion");
        Assert.Equal("QuestionLoto", Moteur.SceneActive);
        Assert.Contains("affichageNomEquipe: ID : 1", Hote.Ecran());
        Assert.Contains("textSansImage: Capitale du Pérou", Hote.Ecran());
        Hote.Agir("clicQuitter");
        Assert.Equal("OM_RefonteQuestion", Moteur.SceneActive);

        // Text moderation plays question 2, the one awaiting moderation.
        Hote.Agir("clicModerationTexte");
        Assert.Equal((2, "QuestionLoto"), (QuestionEnLigne.questionActuel.ID, Moteur.SceneActive));
        Hote.Agir("clicQuitter");
        // Musique has no question awaiting moderation, so a dialogue says so.
        Hote.Agir("clicSurTypeUsage#2");
        Hote.Agir("clicModerationTexte");
        Assert.Equal("Il n'y a pas de question à moderer", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        // Quitting the rework screen reaches the admin home and clears both flags.
        Hote.Agir("clicQuitter");
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
        Assert.False(OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours);
        Assert.Empty(Moteur.Erreurs);
    }

    // Report 1 (by Jeanne, on question 2 of the art quiz, whose editor is user 2) and report 2, left alone.
    static void Signalements()
    {
        // Built on Reinitialiser, so questions 1 and 2 exist for the report to point at.
        Reinitialiser();
        Serveur.Table("probleme_animation", new SignalerProblemeEnJeu { descriptionDuProbleme = "La réponse est fausse", sceneOuverte = "QuestionLoto", vPelradex = "3.2", idQuestion = 2, idAnimation = 1, idUtilisateur = 1 },
            new SignalerProblemeEnJeu { descriptionDuProbleme = "Pas de son", idAnimation = 1 });
        var animation = new AnimationAutomate { nom = "Quiz d'art", idEditeur = 2, idFormulaire = 1 };
        animation.listSequences.Add(new SequenceAutomate { nom = "Géographie", listQuestions = { 1 } });
        animation.listSequences.Add(new SequenceAutomate { nom = "Peinture", listQuestions = { 2 } });
        Serveur.Table("anim_automate", animation);
        // User 1 belongs to establishment 1; user 2 is empty but exists as the animation's editor.
        Serveur.Table("utilisateur", new Utilisateur { idEtablissement = 1, contact = { prenom = "Jeanne", nom = "Martin" } }, new Utilisateur());
        Serveur.Table("etablissement", new Etablissement { raisonSocial = "Les Tilleuls" });
        // Form 1 lists sequence 2, whose usage type is 1; module Quiz lists form 1, which gives
        // the "(Quiz)" suffix on the animation button.
        Serveur.Table("formulaire_jeu", new FormulaireJeu { listSequence = { 2 } });
        Serveur.Table("module_jeu", new ModuleJeu { nom = "Quiz", listFormulaire = { 1 } });
        Serveur.Table("sequence", new Sequence { typesUsages = { 2 } }, new Sequence { typesUsages = { 1 } });
    }

    // The PROBLEME setting: the report picked in the problem list, opened in its panel.
    static void Signalement(int id = 1)
    {
        Hote.Charger("OM_EditerSignalerProbleme");
        Hote.OuvrirProbleme(id);
    }

    [Fact]
    public void Probleme_AfficheLeSignalementEtLEnregistreTraite()
    {
        Signalements();
        // There is no report 3, so opening it fails with a dialogue.
        Signalement(3);
        Assert.Equal("Impossible d'ouvrir le problème...", Hote.Dialogue().message);

        Signalement();
        // Shows the scene, version and description, with the treated box unticked.
        Assert.Contains("sceneDuProbleme: QuestionLoto\n  versionPelradex: 3.2\n  [descriptionProbleme] La réponse est fausse\n  [ ] problemeTraite", Hote.Ecran());
        // Peinture is shown because it is the sequence holding question 2.
        Assert.Contains("textBoutonAnimation: Quiz d'art (Quiz)\n  textSequenceActuel: Séquence : Peinture\n  textBoutonQuestion: Qui a peint la Joconde ?\n  textBoutonMessageUtilisateur: Jeanne Martin", Hote.Ecran());
        // The description is edited and the box ticked, then the change is sent and confirmed.
        Hote.Agir("descriptionProbleme=La réponse est fausse : corrigée");
        Hote.Agir("problemeTraite=1");
        Hote.Agir("clicEnvoyerModification");
        Hote.Agir("dialogue:Confirmer");
        Assert.Equal("Modification effectuée ! ", Hote.Dialogue().message);
        var ligne = Serveur.Lire("probleme_animation")[0];
        // The stored row expects version 1, active true, user level 1 and experience level 2.
        Assert.Equal((1, true, 1, 2), ((int)ligne["version"], (bool)ligne["actif"], (int)ligne["niveauUtilisateur"], (int)ligne["niveauExperience"]));
        Assert.Equal(("La réponse est fausse : corrigée", true), ((string)ligne["OBJET_UNITY"]["descriptionDuProbleme"], (bool)ligne["OBJET_UNITY"]["problemeTraite"]));
        // Report 2 stays unchanged.
        Assert.Equal("Pas de son", (string)Serveur.Lire("probleme_animation")[1]["OBJET_UNITY"]["descriptionDuProbleme"]);
        Assert.Empty(Moteur.Erreurs);
    }

    [Fact]
    public void Probleme_VaVersSonUtilisateurSaQuestionOuSonActivite()
    {
        Signalements();
        // With no report opened the panel has no user: the script's error is logged as the engine logs it, and the next action runs.
        Hote.Charger("OM_EditerSignalerProbleme");
        Hote.Agir("clicSurUtilisateur");
        Assert.IsType<System.NullReferenceException>(Moteur.Erreurs.Single());
        Hote.Agir("problemeTraite=1");
        Assert.Contains("[x] problemeTraite", Hote.Ecran());

        Signalement();
        // Going to the question opens question creation on question 2, with usage type 1, as its
        // editor, user 2.
        Hote.Agir("clicSurQuestion");
        Assert.Equal(("PCA_CreationQuestion", 2, 1, 2), (Moteur.SceneActive, InfoPCA.questionEnCreation.ID, InfoPCA.sequenceUtilisee.typesUsages.Single(), Utilisateur.utilisateurActuel.ID));
        Signalement();
        // Going to the user opens the personal space as user 1 with that user's establishment,
        // while the report stays held for editing.
        Hote.Agir("clicSurUtilisateur");
        Assert.Equal(("Mc_espacepersonnel", 1, "Les Tilleuls"), (Moteur.SceneActive, Utilisateur.utilisateurActuel.ID, Etablissement.etablissementActuel.raisonSocial));
        Assert.Equal("La réponse est fausse", OM_AfficheurProblemeHorsLigne.problemeEnEdition.descriptionDuProbleme);
        Signalement();
        // Going to the animation opens its creation scene with the form's sequence, whose usage
        // type is 1.
        Hote.Agir("clicSurAnimation");
        Assert.Equal(("PCA_CreationAnimation", 1), (Moteur.SceneActive, InfoPCA.animationEnCoursDeCreation.ID));
        Assert.Equal(1, InfoPCA.listSequenceFormChoisi.Single().typesUsages.Single());
        Assert.Empty(Moteur.Erreurs);
    }
}
