using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Creating an activity (form tile, sequences and questions, the AI tools, spell-check, semantic search, video library).</summary>
public class CreationAnimation : IDisposable
{
    static T[] Tous<T>() => Moteur.Racines.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
    static QuestionEnLigne Question(string texte, params string[] reponses)
    {
        var q = new QuestionEnLigne { listTypeUsage = { 1 } };
        q.question.Add(new DataBlock { texte = texte });
        foreach (string r in reponses) q.reponses.Add(new DataBlock { texte = r });
        return q;
    }

    // The team (Marie) and a client (Paul); sequences 1 (the quiz with fact-checking), 2 (a quiz) and 3 (a crossword); the form offers 2 and 3.
    static readonly FormulaireJeu formulaire = new FormulaireJeu { ID = 1, nomModule = "Quiz équipe", nomJeuDefaut = "Mon quiz", tempsDefaut = 45, difficulteDefaut = 2, listSequence = { 2, 3 } };

    public CreationAnimation()
    {
        Reinitialiser();
        Serveur.Table("etablissement", new Etablissement { raisonSocial = "Equipe Pelradex", facturation = new FacturationEtablissement { nouveauNiveauUtilisateur = 10001 } },
            new Etablissement { raisonSocial = "Les Tilleuls", facturation = new FacturationEtablissement { nouveauNiveauUtilisateur = 1000 } });
        Serveur.Table("utilisateur", new Utilisateur { idEtablissement = 1, contact = new ContactUtilisateur { prenom = "Marie", email = "marie@pelradex.example" } },
            new Utilisateur { idEtablissement = 2, contact = new ContactUtilisateur { prenom = "Paul", email = "paul@tilleuls.example" } });
        Serveur.Table("sequence", new Sequence { nom = "Quiz équipe", typeSequence = Sequence.TYPE_QUIZZ, typesUsages = { 1 }, proportionTempsJeu = 2, ratioMinuteQuestion = 3 },
            new Sequence { nom = "Quiz", typeSequence = Sequence.TYPE_QUIZZ, typesUsages = { 1 }, proportionTempsJeu = 2, ratioMinuteQuestion = 3 },
            new Sequence { nom = "Mots croisés", typeSequence = Sequence.TYPE_MOTS_CROISES, typesUsages = { 2 }, proportionTempsJeu = 1, ratioMinuteQuestion = 20 });
        Serveur.Table("type_usage", new TypeUsage { nom = "QCM", blocQuestion = new BlocUsage { nomChamp = "Question", videoPossible = true } }, new TypeUsage { nom = "Mots croisés" });
        Serveur.Table("formulaire_jeu", formulaire);
        Serveur.Table("themes");
        Serveur.Table("questions", Question("Capitale de la France ?", "Paris", "Lyon"), Question("Fleuve de Paris ?", "La Seine"),
            Question("Plus haut sommet ?", "Mont Blanc"), Question("Couleur du ciel ?", "Bleu"), Question("Horizontal 1", "CHAT"));
    }

    public void Dispose() => Reinitialiser();

    static void Reinitialiser()
    {
        InfoGeneral.enModeration = false;
        InfoPCA.animationEnCoursDeCreation = null; InfoPCA.premierAccesCreationAnimation = true; InfoPCA.premierQuestionInseree = false;
        TypeUsage.listPrecharge.Clear(); FiltrerTheme.ListToutThemeBDD.Clear(); DonneeVideo.listPreCharge.Clear(); DonneeImage.listPreCharge.Clear();
        PCA_CreationQuestion.localTypeUsageSelectionne = -1; Groupement.groupementActuel = null;
        PCA_AjoutQuestionSimplifieAvecChatGPT.resetDonnees();
        PCA_AjoutVideo.idVideoChoisi = BV_BibliothequeVideo.numDataBlocSurTotal = -1;
        AssistantApiOpenAI.saturationTPM = false;
        ((System.Collections.IList)typeof(PCA_CorrecteurOrthographique).GetField("listErreurQuestionActuelle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
    }

    // What the project space (not in this repository) does to reopen a project: the activity and its form, then the editor's preparation.
    static void Reprendre()
    {
        Moteur.Reinitialiser();
        InfoPCA.formulaireChoisi = formulaire;
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate { nom = "Quiz du lundi", idFormulaire = 1 };
        InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate { nom = "Quiz", idSequence = 2, listQuestions = { 1, 2, 3, 4 } });
        InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate { nom = "Mots croisés", idSequence = 3, listQuestions = { 5 } });
        var reprise = new GameObject("reprise") { substitut = true }.AddComponent<PCA_InitPostCreationAnimation>();
        reprise.StartCoroutine(reprise.recupDonnesFormulaireAdataptionAutomate(reprise.gameObject.AddComponent<DialogueModaleLauncher>(), reprise.gameObject.AddComponent<PopupChargement>()));
        Moteur.TournerJusquauRepos();
    }

    // A team member outside the moderation screens opens the AI tool of a new quiz and asks for sub-themes, then questions.
    static void GenererQuestions()
    {
        Hote.Connecter("marie@pelradex.example", moderation: false);
        Hote.ChoisirFormulaire(1);
        Hote.Agir("clicOuvrir");
        Hote.Agir("clicClearAllSousTheme");
        Serveur.Repondre("<ASSISTANT_ID_SOUS_THEMATIQUE>", "{\"listeSujets\":[\"Les fleurs\",\"Les arbres\"]}");
        Serveur.Repondre("<ASSISTANT_ID_QUESTIONS_DEFAUT>", "{\"listeQuestions\":[{\"question\":\"Fleur du 1er mai ?\",\"bonneReponse\":\"Le muguet\"},{\"question\":\"Arbre des glands ?\",\"bonneReponse\":\"Le chêne\"}]}");
        Hote.Agir("if_thematiquePrincipale=Nature");
        Hote.Agir("choixNbSujetAchercher=2");
        Hote.Agir("clicRechercheSousThematique");
        Hote.Agir("clicLancerRechercheQuestion");
    }

    [Fact]
    public void UnFormulaireAccessibleLanceLaCreationUnFormulaireVerrouilleNon()
    {
        Serveur.Table("formulaire_jeu", formulaire, new FormulaireJeu { nomModule = "Partenaires", niveauUtilisateur = 1500 });
        Hote.Connecter("paul@tilleuls.example");
        Assert.False(Hote.ChoisirFormulaire(2));
        Assert.Null(InfoPCA.animationEnCoursDeCreation);
        Assert.True(Hote.ChoisirFormulaire(1));
        Assert.Equal("PCA_CreationAnimation", Moteur.SceneActive);
        Assert.Contains("affichageNbQuestionAnimation: 0\n  explicationNbQuestion: Vous n'avez pas assez de contenus pour générer votre jeu. (min 2)\n  [affichageTitreAnimation] Mon quiz\n  texteNomSequence: 1/2 Quiz", Hote.Ecran());
        AnimationAutomate animation = InfoPCA.animationEnCoursDeCreation;
        Assert.Equal((2, 1, -1, 45, 2), (animation.idEditeur, animation.idFormulaire, animation.idGroupement, animation.dureeMax, animation.difficulte));
        Assert.Equal(new[] { 2, 3 }, animation.listSequences.Select(s => s.idSequence));
    }

    [Fact]
    public void LaSequenceEditeeMontreRetireEtCompteSesQuestions()
    {
        Hote.Connecter("paul@tilleuls.example");
        Reprendre();
        Assert.Contains("Vous avez trop de contenus pour générer votre jeu. (max 3)", Hote.Ecran());
        Assert.True(Tous<PCA_AffichageAnimationEnCreation>()[0].iconeAttentionTropDeQuestion.activeSelf);
        Hote.Agir("clicRetirerQuestion#2");
        Assert.Contains("affichageQuestion: Capitale de la France ? (Paris)\n  affichageQuestion: Plus haut sommet ? (Mont Blanc)\n  affichageQuestion: Couleur du ciel ? (Bleu)\n"
            + "  affichageNbQuestionAnimation: 3\n  explicationNbQuestion: Nombre de contenus dans votre jeu", Hote.Ecran());
        Assert.Equal(new[] { 1, 3, 4 }, InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);

        Hote.Agir("clicSequenceSuivante");
        Assert.Contains("texteNomSequence: 2/2 Mots croisés", Hote.Ecran());
        Assert.Equal("Horizontal 1 (CHAT)", Tous<PCA_AfficheurQuestionSelectionnee>().Single().affichageQuestion.text);
        Assert.Equal(2, InfoPCA.listTypeUsageSequenceEnCours.Single().ID);
        Hote.Agir("affichageTitreAnimation=Quiz du mardi");
        Hote.Agir("updateNomAnimation");
        Assert.Equal("Quiz du mardi", InfoPCA.animationEnCoursDeCreation.nom);
    }

    [Fact]
    public void UnProjetEnregistreDeuxFoisGardeSaLigneMiseAJour()
    {
        Serveur.Table("anim_automate");
        Hote.Connecter("paul@tilleuls.example");
        Hote.ChoisirFormulaire(1);
        foreach (string nom in new[] { "Quiz du lundi", "Quiz du mardi" })
        {
            Hote.Charger("PCA_CreationAnimation+MenuGeneral");
            Hote.Agir("affichageTitreAnimation=" + nom);
            Hote.Agir("updateNomAnimation");
            Hote.Agir("clicChoisir");
            Hote.Agir("dialogue:Oui");
            Assert.Equal("Ca_Catalogue", Moteur.SceneActive);
        }
        var ligne = Serveur.Lire("anim_automate").Single();
        Assert.Equal(("Quiz du mardi", 1), ((string)ligne["OBJET_UNITY"]["nom"], InfoPCA.animationEnCoursDeCreation.ID));
    }

    [Fact]
    public void LeThemePrincipalDonneDesSousThemesPuisDesQuestionsParSousTheme()
    {
        GenererQuestions();
        Assert.True(Tous<PCA_AjoutQuestionSimplifieAvecChatGPT>()[0].boutonOuvrirOutil.activeSelf);
        var lignes = Tous<PCA_AfficheurSousThemeParametreGPT>();
        Assert.Equal(new[] { ("Les fleurs", "5", "2 QUESTIONS TROUVEES"), ("Les arbres", "5", "2 QUESTIONS TROUVEES") },
            lignes.Select(l => (l.choixTexteSousTheme.text, l.choixNbQuestion.text, l.texteFlagSucces.text)));
        var cartes = Tous<PCA_AfficheurQuestionSimplifiee>();
        Assert.Equal(new[] { "Fleur du 1er mai ?", "Arbre des glands ?", "Fleur du 1er mai ?", "Arbre des glands ?" }, cartes.Select(c => c.afficheurQuestion.text));
        Assert.Equal("Les arbres", cartes[3].afficheurSousTheme.text);
        Assert.False(cartes[0].flagFactCheckEnCours.activeSelf); // sequence 2: no fact-checking
        Assert.False(PCA_ParametreCreationAnimationGPT.rechercheQuestionSimplifieEnCours);
    }

    [Fact]
    public void UneSuggestionAccepteeEstEnregistreeCompleteeEtMontree()
    {
        GenererQuestions();
        Serveur.Repondre("<ASSISTANT_ID_MAUVAISES_REPONSES>", "{\"mauvaisesReponses\":[\"La rose\",\"Le lys\",\"La tulipe\"]}");
        Hote.Agir("clicSupprimerQuestion#2");
        Hote.Agir("clicAjouterQuestion");
        var stockee = Serveur.Lire("questions")[5]["OBJET_UNITY"];
        Assert.Equal(("Fleur du 1er mai ?", 6), ((string)stockee["question"][0]["texte"], (int)stockee["ID"]));
        Assert.Equal(new[] { "Le muguet", "La rose", "Le lys", "La tulipe" }, stockee["reponses"].Select(r => (string)r["texte"]));
        Assert.Equal(new[] { 6 }, InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);
        Assert.Contains("affichageQuestion: Fleur du 1er mai ? (Le muguet)\n  affichageNbQuestionAnimation: 1", Hote.Ecran());
        Assert.Equal(new[] { "Fleur du 1er mai ?", "Arbre des glands ?" }, Tous<PCA_AfficheurQuestionSimplifiee>().Select(c => c.afficheurQuestion.text));

        Hote.Agir("clicReformuler#2");
        Hote.Agir("IF_modifQuestion=Arbre aux glands ?");
        Hote.Agir("clicVerifieVeracite");
        Assert.Equal("Pas de fact checking possible sur ce module", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Hote.Agir("clicValiderModificationEtEnregistrer");
        Assert.Equal("Arbre aux glands ?", (string)Serveur.Lire("questions")[6]["OBJET_UNITY"]["question"][0]["texte"]);
        Hote.Agir("clicSupprimerToutesLesQuestionsAfficher");
        Hote.Agir("dialogue:OUI SUPPRIMER");
        Assert.Empty(Tous<PCA_AfficheurQuestionSimplifiee>());
        Hote.Charger("PCA_CreationAnimation"); // the deleted suggestions don't come back
        Assert.Empty(Tous<PCA_AfficheurQuestionSimplifiee>());
    }

    [Fact]
    public void LeFactCheckingGardeLeLienDUneQuestionVraieEtRemplaceUneFausse()
    {
        Serveur.Repondre("ASSISTANT_ID_PLACEHOLDER", "{\"question\":\"Fleur du 1er mai ?\",\"bonneReponse\":\"Le muguet\",\"url\":\"https://fr.wikipedia.org/wiki/Muguet\"}");
        Serveur.Table("formulaire_jeu", new FormulaireJeu { listSequence = { 1 } }); // sequence 1 is fact-checked
        GenererQuestions();
        var cartes = Tous<PCA_AfficheurQuestionSimplifiee>();
        Assert.All(cartes, c => Assert.Equal(("Fleur du 1er mai ?", "https://fr.wikipedia.org/wiki/Muguet", false), (c.afficheurQuestion.text, c.localQuestion.urlFactCheck, c.flagFactCheckEnCours.activeSelf)));
        Hote.Agir("clicReformuler#2");
        Hote.Agir("clicVerifieVeracite");
        Assert.Equal("https://fr.wikipedia.org/wiki/Muguet", Application.DerniereUrlOuverte);
    }

    [Fact]
    public void UneLigneDeSousThemeSignaleSaPremiereErreur()
    {
        Hote.Connecter("marie@pelradex.example", moderation: false);
        Hote.ChoisirFormulaire(1);
        Hote.Agir("clicOuvrir");
        Hote.Agir("clicRechercheSousThematique");
        Assert.Equal("Aucune thèmatiques renseignées", Hote.Dialogue().message);
        Hote.Agir("clicLancerRechercheQuestion");
        var lignes = Tous<PCA_AfficheurSousThemeParametreGPT>();
        Assert.Equal(16, lignes.Length);
        Assert.All(lignes, l => Assert.Equal("PAS DE THEMATIQUE PRINCIPALE", l.texteFlagErreur.text));
        Hote.Agir("if_thematiquePrincipale=Nature");
        Hote.Agir("clicClearAllSousTheme");
        Hote.Agir("clicAjouterNouveauThemeManuelle");
        Hote.Agir("clicAjouterNouveauThemeManuelle");
        lignes = Tous<PCA_AfficheurSousThemeParametreGPT>();
        lignes[1].init("wikipedia org", 3, PCA_AfficheurSousThemeParametreGPT.TYPE_URL);
        Assert.Equal(new[] { (true, "PAS DE SOUS THEME"), (true, "MAUVAIS FORMAT URL") }, lignes.Select(l => (l.isError(), l.texteFlagErreur.text)));
    }

    // The question editor as the moderation's problem list opens it: the question, its usage type (videos allowed in the question).
    static void EditerQuestion(QuestionEnLigne question)
    {
        Hote.Connecter("marie@pelradex.example");
        InfoPCA.sequenceUtilisee = new Sequence { typesUsages = { 1 } };
        InfoPCA.listTypeUsage = new List<TypeUsage> { new TypeUsage { ID = 1, blocQuestion = new BlocUsage { nomChamp = "Question", videoPossible = true } } };
        InfoPCA.questionEnCreation = question;
        Hote.Charger("PCA_CreationQuestion");
    }

    [Fact]
    public void LeCorrecteurAppliqueUneFauteEtEnIgnoreUne()
    {
        Serveur.Repondre("asst_PLACEHOLDER", "{\"texteCorrige\":\"Qui a peint la Joconde au début du seizième siècle dans son atelier de Florence ?\"}");
        EditerQuestion(Question("Qui a pint la Joconde au début du seizième siècle dans son atelier de Florance ?"));
        Hote.Agir("clicLancerCorrecteurOrthographique");
        Hote.Agir("clicLancerCorrecteurOrthographique"); // again: the same two errors, not four
        Assert.Contains("Erreur texte  dans Question :\n    Remplacer le texte : \"Qui a <color=#ff0000><b>pint </b></color>la Joconde au\" par le texte : \"Qui a <color=#00ff00><b>peint </b></color>la Joconde au\" ?", Hote.Ecran());
        Hote.Agir("clicCorrigeProbleme");
        Assert.Contains("Remplacer le texte : \"son atelier de <color=#ff0000><b>Florance </b></color>?\"", Hote.Ecran());
        Hote.Agir("clicIgnorerProbleme");
        Assert.Equal("== PCA_CreationQuestion\n  [afficheurDataBlock(Clone)] Qui a peint la Joconde au début du seizième siècle dans son atelier de Florance ?\n", Hote.Ecran());
    }

    [Fact]
    public void UneFauteDeLegendeVideoOuImageCorrigeLaBibliotheque()
    {
        var video = new DonneeVideo { nom = "Paris", legende = "La tour Eifel", listExtrait = { new ExtraitVideo() } };
        var image = new DonneeImage { nomServeur = "tour.png", legende = "La tour Eifel" };
        Serveur.Table("bibliotheque_video", video);
        Serveur.Table("bibliotheque_image", image);
        video.ID = image.ID = 1;
        DonneeVideo.listPreCharge.Add(video); // the start-up preload
        DonneeImage.listPreCharge.Add(image);
        Serveur.Repondre("asst_PLACEHOLDER", "{\"texteCorrige\":\"La tour Eiffel\"}");
        var question = Question("La tour Eiffel");
        question.question[0].idDonneeVideo = 1;
        question.question.Add(new DataBlock { texte = "La tour Eiffel", idDonneeImage = 1 });
        EditerQuestion(question);
        Hote.Agir("clicLancerCorrecteurOrthographique");
        Assert.Contains("Erreur legende video  dans Question", Hote.Ecran()); // code 20, the video caption of a question block
        Hote.Agir("clicCorrigeProbleme");
        Assert.Contains("Erreur legende image  dans Question", Hote.Ecran()); // code 10
        Hote.Agir("clicCorrigeProbleme");
        Assert.Equal("La tour Eiffel", (string)Serveur.Lire("bibliotheque_video")[0]["OBJET_UNITY"]["legende"]);
        Assert.Equal("La tour Eiffel", (string)Serveur.Lire("bibliotheque_image")[0]["OBJET_UNITY"]["legende"]);
        Assert.Equal(new[] { "La tour Eiffel", "La tour Eiffel" }, question.question.Select(b => b.texte));
    }

    [Fact]
    public void LaRechercheParLeSensMontreLesQuestionsIndexeesDeLaSequence()
    {
        string[] textes = { "Capitale de la France ?", "Fleuve de Paris ?", "Plus haut sommet ?", "Couleur du ciel ?", "Horizontal 1" };
        Serveur.Indexer(textes.Select((t, i) => ((i + 1).ToString(), i < 4 ? 1 : 2, t)).ToArray());
        Hote.Connecter("marie@pelradex.example");
        Reprendre();
        Assert.True(Tous<PCA_RechercheQuestionAvecPinecone>()[0].boutonRechercheAvecIA.activeSelf);
        Hote.Agir("clicOuvrirRechercheAvecIA");
        Hote.Agir("clicLancerRecherche");
        Assert.Equal("Recherche vide...", Hote.Dialogue().message);
        Hote.Agir("entreeRecherche=la capitale de la France");
        Hote.Agir("clicLancerRecherche");
        Assert.Contains("afficheurQuestionTrouvee(Clone): Capitale de la France ? (Paris)\n  afficheurQuestionTrouvee(Clone): Fleuve de Paris ? (La Seine)\n"
            + "  afficheurQuestionTrouvee(Clone): Plus haut sommet ? (Mont Blanc)\n  afficheurQuestionTrouvee(Clone): Couleur du ciel ? (Bleu)\n  texteNbQuestionsTrouvees: 4 questions trouvées", Hote.Ecran());
    }

    [Fact]
    public void UneVideoChoisieDansLaBibliothequeVaSurLeBlocPuisSeRetire()
    {
        Jeu.Png("upload/Video/ImagePreview/tour.png", 16, 9);
        Serveur.Table("bibliotheque_video", new DonneeVideo { nom = "Paris" }, new DonneeVideo { nom = "La tour Eiffel", listExtrait = { new ExtraitVideo { lienServeurApercu = "tour.png" } } });
        Hote.Connecter("marie@pelradex.example");
        Reprendre();
        Hote.Agir("clicModifierQuestion");
        Hote.Agir("clicAjouterVideo");
        Assert.Equal("== OM_BibliothequeVideo\n  afficheurVideo(Clone): 1. Paris\n  afficheurVideo(Clone): 2. La tour Eiffel\n", Hote.Ecran());
        Hote.Agir("clicChoisirVideo(2)");
        Assert.Equal("PCA_CreationQuestion", Moteur.SceneActive);
        var cadre = Tous<PCA_AjoutVideo>()[0];
        Assert.Equal((2, 16f), (cadre.recupIdVideoChoisi(), cadre.imageAffichee.sprite.rect.width));
        Hote.Agir("clicAjouterVideo");
        Hote.Agir("dialogue:Retirer");
        Assert.Equal(-1, cadre.recupIdVideoChoisi());
        Hote.Agir("clicAjouterVideo");
        Hote.Agir("clicQuitter"); // moderation: back to the admin home
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
    }

    [Fact]
    public void LEntrainementEcritUneLigneParQuestionDeQcmModereeAvecIndice()
    {
        var eligible = Question("Capitale de la France ?", "Paris", "Lyon", "Nice", "Lille");
        eligible.etatModeration = QuestionEnLigne.ETAT_MODERATION_PUBLIC;
        eligible.indices.Add(new DataBlock { texte = "Sur la\nSeine" });
        var nonModeree = Question("Fleuve de Paris ?", "La Seine", "La Loire", "Le Rhône", "Le Rhin");
        nonModeree.indices.Add(new DataBlock { texte = "Bateaux-mouches" });
        Serveur.Table("questions", eligible, nonModeree);
        const string chemin = "C:\\Pelradex\\Test\\finetuning\\indiceQCM.jsonl"; // on Linux, a file of that name in the current folder
        File.Delete(chemin);
        Hote.Charger("EntrainementFineTuning");
        Assert.Equal("Chargement 2 questions !", Hote.Dialogue().message);
        Assert.Equal("{\"messages\":[{\"role\":\"system\",\"content\":\"Donne un indice pour aider à trouver la bonne réponse parmi les options données.\"},"
            + "{\"role\":\"user\",\"content\":\" -Options : Paris / Lyon / Nice / Lille -Bonne réponse : Paris\"},{\"role\":\"assistant\",\"content\":\"Indice: Sur laSeine\"}]}\n\n", File.ReadAllText(chemin));
        File.Delete(chemin);
    }
}
