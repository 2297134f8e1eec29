using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Area 7: question rework (usage types, questions to sort or moderate) and problem reports, on the server stand-in.</summary>
public class Moderation : System.IDisposable
{
    public void Dispose()
    {
        Utilisateur.utilisateurActuel = new Utilisateur(); Etablissement.etablissementActuel = null; FormulaireJeu.listPreCharge.Clear();
        Utilisateur.listPreCharge = new List<Utilisateur>(); Etablissement.listPreCharge = new List<Etablissement>(); TypeUsage.listPrecharge.Clear();
        OM_RefonteQuestion.refonteQuestionEnCours = OM_RefonteQuestion.moderationTexteEnCours = false;
    }

    static QuestionEnLigne Question(string texte, int typeUsage, int statut)
    {
        var q = new QuestionEnLigne { ID_editeur = 7, statusCG = statut, listTypeUsage = { typeUsage } };
        q.question.Add(new DataBlock { texte = texte });
        return q;
    }

    // The usage types stored, none loaded yet; nothing of a previous run kept.
    static void Reinitialiser()
    {
        Serveur.TableAvecId("type_usage", new TypeUsage { ID = 1, nom = "Quiz" }, new TypeUsage { ID = 2, nom = "Musique" },
            new TypeUsage { ID = 52, lienQuestion = { 8, 9 } }, new TypeUsage { ID = 53 });
        TypeUsage.listPrecharge.Clear();
        QuestionEnLigne.listToutesLesQuestionsBDD = new List<QuestionEnLigne>();
        OM_RefonteQuestion.refonteQuestionEnCours = OM_RefonteQuestion.moderationTexteEnCours = false;
        AnimationAutomate.animationActuellementUtilisee = null;
        ChargementEnJeu.nomSceneRetourApresAnimation = "";
        Serveur.Table("questions", Question("Capitale du Pérou ?", 1, QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU), Question("Qui a peint la Joconde ?", 1, QuestionEnLigne.STATUS_CG_A_MODERER),
            Question("Fleuve de Paris ?", 1, QuestionEnLigne.STATUS_CG_OK), Question("Année de la prise de la Bastille ?", 1, QuestionEnLigne.STATUS_CG_CHIANTE),
            Question("Qui chante La vie en rose ?", 2, QuestionEnLigne.STATUS_CG_PAS_ENCORE_VU));
    }

    [Fact]
    public void Refonte_ChoisitUnTypeDUsageEtVoitSesComptes()
    {
        Reinitialiser();
        Serveur.Table("questions");
        Hote.Charger("OM_RefonteQuestion");
        Assert.Equal("Impossible de recuperer les questions dans la BDD pelradex...", Hote.Dialogue().message);

        Reinitialiser();
        Hote.Charger("OM_RefonteQuestion");
        Assert.Contains("affichageNomTypeUsage: Quiz\n  affichageNombreQuestionEnAttenteVerifTri: 1\n  affichageNombreQuestionEnAttenteModerationTexte: 1\n"
            + "  affichageNombreQuestionDejaDansCultureG: 1\n  affichageNombreQuestionExclus: 2\n  affichageNomTypeUsage: Musique", Hote.Ecran());
        Hote.Agir("clicSurTypeUsage");
        Assert.Equal(1, OM_RefonteQuestion.typeUsageChoisi.ID);
        Assert.Equal(52, OM_RefonteQuestion.typeUsageHorsCulutureG.ID);
        Assert.Contains("affichageStatsTypeUsageChoisi: 1 questions en attente de vérification / tri.\n    1 questions sont déjà dans culture générale.\n"
            + "    1 questions sont en attente de moderation.\n    1 sont mises de coté pour le moment car chiantes.\n    2 questions ont été exclus de ce type d'usage.", Hote.Ecran());
    }

    [Fact]
    public void Refonte_JoueLaQuestionATrierPuisCelleAModererEtQuitte()
    {
        Reinitialiser();
        Hote.Charger("OM_RefonteQuestion");
        Hote.Agir("clicSurTypeUsage");
        Hote.Agir("clicVerifierTrierQuestion");
        Assert.Equal("QuestionLoto", Moteur.SceneActive);
        Assert.Contains("affichageNomEquipe: ID : 1", Hote.Ecran());
        Assert.Contains("textSansImage: Capitale du Pérou", Hote.Ecran());
        Hote.Agir("clicQuitter");
        Assert.Equal("OM_RefonteQuestion", Moteur.SceneActive);

        Hote.Agir("clicModerationTexte");
        Assert.Equal((2, "QuestionLoto"), (QuestionEnLigne.questionActuel.ID, Moteur.SceneActive));
        Hote.Agir("clicQuitter");
        Hote.Agir("clicSurTypeUsage#2");
        Hote.Agir("clicModerationTexte");
        Assert.Equal("Il n'y a pas de question à moderer", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Hote.Agir("clicQuitter");
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
        Assert.False(OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours);
        Assert.Empty(Moteur.Erreurs);
    }

    // The report list (not in this repository) reads the report with its activity and user, then opens the edit panel.
    static SignalerProblemeEnJeu Signalement(bool attendre = true)
    {
        Hote.Charger("OM_EditerSignalerProbleme");
        var probleme = JsonUtility.FromJson<SignalerProblemeEnJeu>(Serveur.Lire("probleme_animation")[0]["OBJET_UNITY"].ToString());
        var animation = new AnimationAutomate { ID = 3, nom = "Quiz d'art", idEditeur = 7, idFormulaire = 1 };
        animation.listSequences.Add(new SequenceAutomate { nom = "Géographie", listQuestions = { 1 } });
        animation.listSequences.Add(new SequenceAutomate { nom = "Peinture", listQuestions = { 2 } });
        Object.FindObjectOfType<OM_EditerSignalerProbleme>().init(probleme, animation, new ModuleJeu { nom = "Quiz" }, Utilisateur.listPreCharge[0]);
        if (attendre) Moteur.TournerJusquauRepos();
        return probleme;
    }

    static void Signalements()
    {
        Reinitialiser();
        Serveur.Table("probleme_animation", new SignalerProblemeEnJeu { descriptionDuProbleme = "La réponse est fausse", sceneOuverte = "QuestionLoto", vPelradex = "3.2", idQuestion = 2, idAnimation = 3, idUtilisateur = 5 });
        Utilisateur.listPreCharge = new List<Utilisateur> { new Utilisateur { ID = 5, idEtablissement = 4, contact = { prenom = "Jeanne", nom = "Martin" } }, new Utilisateur { ID = 7 } };
        Etablissement.listPreCharge = new List<Etablissement> { new Etablissement { ID = 4, raisonSocial = "Les Tilleuls" } };
        FormulaireJeu.listPreCharge = new List<FormulaireJeu> { new FormulaireJeu { ID = 1, listSequence = { 2 } } };
        Serveur.Table("sequence", new Sequence { typesUsages = { 2 } }, new Sequence { typesUsages = { 1 } });
    }

    [Fact]
    public void Probleme_AfficheLeSignalementEtLEnregistreTraite()
    {
        Signalements();
        Hote.Charger("OM_EditerSignalerProbleme");
        Object.FindObjectOfType<OM_EditerSignalerProbleme>().init(null, null, null, null);
        Assert.Equal("Impossible d'ouvrir le problème...", Hote.Dialogue().message);

        Signalement();
        Assert.Contains("sceneDuProbleme: QuestionLoto\n  versionPelradex: 3.2\n  [descriptionProbleme] La réponse est fausse\n  [ ] problemeTraite", Hote.Ecran());
        Assert.Contains("textBoutonAnimation: Quiz d'art (Quiz)\n  textSequenceActuel: Séquence : Peinture\n  textBoutonQuestion: Qui a peint la Joconde ?\n  textBoutonMessageUtilisateur: Jeanne Martin", Hote.Ecran());
        Hote.Agir("descriptionProbleme=La réponse est fausse : corrigée");
        Hote.Agir("problemeTraite=1");
        Hote.Agir("clicEnvoyerModification");
        Hote.Agir("dialogue:Confirmer");
        Assert.Equal("Modification effectuée ! ", Hote.Dialogue().message);
        var ligne = Serveur.Lire("probleme_animation").Single();
        Assert.Equal((3, true, 5, 2), ((int)ligne["version"], (bool)ligne["actif"], (int)ligne["niveauUtilisateur"], (int)ligne["niveauExperience"]));
        Assert.Equal(("La réponse est fausse : corrigée", true), ((string)ligne["OBJET_UNITY"]["descriptionDuProbleme"], (bool)ligne["OBJET_UNITY"]["problemeTraite"]));
        Assert.Empty(Moteur.Erreurs);
    }

    [Fact]
    public void Probleme_VaVersSonUtilisateurSaQuestionOuSonActivite()
    {
        Signalements();
        Signalement(attendre: false);
        Hote.Agir("clicSurQuestion");
        Assert.Equal("Chargement en cours...", Hote.Dialogue().message);

        Hote.Agir("dialogue:OK");
        Hote.Agir("clicSurQuestion");
        Assert.Equal(("PCA_CreationQuestion", 2, 1, 7), (Moteur.SceneActive, InfoPCA.questionEnCreation.ID, InfoPCA.sequenceUtilisee.typesUsages.Single(), Utilisateur.utilisateurActuel.ID));
        SignalerProblemeEnJeu probleme = Signalement();
        Hote.Agir("clicSurUtilisateur");
        Assert.Equal(("Mc_espacepersonnel", 5, "Les Tilleuls"), (Moteur.SceneActive, Utilisateur.utilisateurActuel.ID, Etablissement.etablissementActuel.raisonSocial));
        Assert.Same(probleme, OM_AfficheurProblemeHorsLigne.problemeEnEdition);
        Signalement();
        Hote.Agir("clicSurAnimation");
        Assert.Equal(("PCA_CreationAnimation", 3), (Moteur.SceneActive, InfoPCA.animationEnCoursDeCreation.ID));
        Assert.Equal(1, InfoPCA.listSequenceFormChoisi.Single().typesUsages.Single());
        Assert.Empty(Moteur.Erreurs);
    }
}
