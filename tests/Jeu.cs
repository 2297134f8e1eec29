using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a loto animation (sequences, question blocks, draw, history, score, end of game) on the server stand-in.</summary>
public class Jeu
{
    /// <summary>
    /// The defaults, an empty image path and -1 ids, are what a block with no image, sound or video
    /// carries here.
    /// </summary>
    static DataBlock Bloc(string texte, string image = "", int idImage = -1, int son = -1, int video = -1) =>
        new DataBlock { texte = texte, cheminImage = image, idDonneeImage = idImage, idDonneeSon = son, idDonneeVideo = video };
    /// <summary>
    /// A question's text is a list of blocks, so one question can mix texts, images, sounds and
    /// videos, as the display tests do.
    /// </summary>
    static QuestionEnLigne Question(params DataBlock[] blocs) { var q = new QuestionEnLigne(); q.question.AddRange(blocs); return q; }
    static T[] Tous<T>() => Moteur.Racines.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();

    /// <summary>A PNG header of that size (the engine stand-in reads no more) under the server's data folder.</summary>
    internal static void Png(string chemin, int largeur, int hauteur)
    {
        // Only the first four signature bytes and the width at offset 16 and height at offset 20
        // are filled, big-endian as in a PNG IHDR chunk; the other bytes stay zero, and the sprite
        // sizes asserted below come from these two numbers.
        var octets = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(octets, 0);
        BinaryPrimitives.WriteInt32BigEndian(octets.AsSpan(16), largeur);
        BinaryPrimitives.WriteInt32BigEndian(octets.AsSpan(20), hauteur);
        // Nested folders such as upload/Image/Question are created on demand, since any test may
        // be the first to write there.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Serveur.Donnees, chemin)));
        File.WriteAllBytes(Path.Combine(Serveur.Donnees, chemin), octets);
    }

    /// <summary>
    /// Clears the static game state an earlier test may have left: navigation mode, animation
    /// folder and sequence pointer, preloaded modules, graphic extension, return scenes, teams and
    /// the answer in progress.
    /// </summary>
    static void Reinitialiser()
    {
        ModeApplication.modeNavigation = ModeNavigationApplication.animation;
        AnimationAutomate.nomDossierAnimationEnCours = "";
        AnimationAutomate.pointerSequenceActuelle = 0;
        ModuleJeu.listPreCharge.Clear();
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = null;
        ChargementEnJeu.nomSceneRetourApresAnimation = "";
        OM_RefonteQuestion.refonteQuestionEnCours = false;
        Equipe.listEquipe.Clear();
        ReponseDonnee.reponseEnCours = new ReponseDonnee();
        // The flag is private and static, so reflection is the only way to clear it between tests.
        typeof(Score).GetField("malusDejaPrevenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
    }

    /// <summary>Our loto (musical form 12, or that form): two sequences of two questions with texts and images, played by two teams.
    /// The loto module holds the musical and the classic loto (13); form 14 has no score and its own scene.</summary>
    static void Partie(params string[] equipes) => Partie(12, equipes);
    /// <summary>
    /// Teams play in the order given, so Les Bleus answer before Les Rouges in the first game.
    /// </summary>
    static void Partie(int formulaire, params string[] equipes)
    {
        Reinitialiser();
        // Widths 40, 30, 64 and 20 let a test tell by sprite size which file was loaded: question
        // 1, question 2, library image 1 and sequence 1's picture.
        Png("upload/Image/Question/piaf.png", 40, 30);
        Png("upload/Image/Question/brel.png", 30, 30);
        Png("upload/Image/BibliothequeImage/accordeon.png", 64, 32);
        Png("upload/Image/AnimationAuto/chanson.png", 20, 10);
        // Table numbers rows from 1 in order, so these are questions 1 to 4: question 1 has an
        // image and sound 7, question 3 takes library image 1 by id, question 4 is text only.
        Serveur.Table("questions", Question(Bloc("Qui chante La vie en rose ?", "piaf.png", son: 7)), Question(Bloc("Ne me quitte pas", "brel.png")),
            Question(Bloc("L'accordéon", idImage: 1)), Question(Bloc("La mer")));
        Serveur.Table("bibliotheque_image", new DonneeImage { nomServeur = "accordeon.png", legende = "Accordéon" });
        var animation = new AnimationAutomate { nom = "Loto de la chanson", idFormulaire = formulaire };
        // Sequence 1 shows its own picture by file name and sequence 2 a library image by id; they
        // hold questions 1 and 2, then 3 and 4.
        animation.listSequences.Add(new SequenceAutomate { nom = "Chansons d'hier", lienImage = "chanson.png", listQuestions = { 1, 2 } });
        animation.listSequences.Add(new SequenceAutomate { nom = "Instruments", idImageBibli = 1, listQuestions = { 3, 4 } });
        Serveur.Table("anim_automate", animation);
        // An empty usage table, so each test can read back exactly the one row its game writes.
        Serveur.Table("utilisations");
        // Written with TableAvecId because forms are found by ID 12 to 14; only form 14 turns the
        // score off and names its own scene.
        Serveur.TableAvecId("formulaire_jeu", new FormulaireJeu { ID = 12 }, new FormulaireJeu { ID = 13 }, new FormulaireJeu { ID = 14, avecScore = false, sceneAppliALancerOverride = "QuestionLoto" });
        // The loto module lists forms 12 and 13 only, so form 14 falls outside it.
        Serveur.TableAvecId("module_jeu", new ModuleJeu { ID = ModuleJeu.idModuleLoto, listFormulaire = { 12, 13 } });
        // Animation 1 is the single row written to anim_automate above.
        Hote.Jouer(1, equipes);
    }

    [Fact]
    public void JoueUnLotoDeDeuxSequencesJusquAuxGagnants()
    {
        Partie("Les Bleus", "Les Rouges");
        Hote.Charger("ChoixSequence");
        // Each sequence is listed with the number of its questions still to play.
        Assert.Contains("texteNomSequence: Chansons d'hier\n  texteNombreDeQuestion: Contenus : 2\n  texteNomSequence: Instruments", Hote.Ecran());
        // 20 and 64 show sequence 1 using its own picture and sequence 2 the library image.
        Assert.Equal(new[] { 20f, 64f }, Tous<AfficheurSequence>().Select(a => a.imageSequence.sprite.rect.width));

        Hote.Agir("clicLancerSequence");
        Assert.Equal("QuestionLoto", Moteur.SceneActive);
        Assert.Contains("affichageNomEquipe: Les Bleus\n  afficheurNomSequence: Chansons d'hier", Hote.Ecran());
        Assert.NotNull(Tous<AfficheurBlocImageSon>().Single().image.sprite);
        // Questions are drawn, so the ID is read here rather than assumed; it is looked for in the
        // history below.
        int premiere = QuestionEnLigne.questionActuel.ID;
        Hote.Agir("clicJoker5050");
        Assert.Contains("texteJoker: Joker 50/50 utilisé", Hote.Ecran());
        Hote.Agir("clicBonneReponse");
        // A right answer hands the turn to the next team.
        Assert.Contains("affichageNomEquipe: Les Rouges", Hote.Ecran());
        Hote.Agir("clicHistorique");
        // The screen's second line is the first history entry, the question just answered.
        Assert.Equal("texteNumero: " + premiere, Hote.Ecran().Split('\n')[1].Trim());
        Hote.Agir("clicRetour");
        Hote.Agir("clicBonneReponse");

        // Both questions of sequence 1 are played, so it shows none left and its launch button
        // stops taking clicks.
        Assert.Contains("texteNomSequence: Chansons d'hier\n  texteNombreDeQuestion: Contenus : 0", Hote.Ecran());
        Assert.False(Tous<AfficheurSequence>()[0].boutonLancer.raycastTarget);
        // #2 targets the second control of that name, here sequence 2's launch button.
        Hote.Agir("clicLancerSequence#2");
        Hote.Agir("clicMauvaiseReponse");
        Hote.Agir("clicBonneReponse");
        Assert.Equal("FinDuJeu", Moteur.SceneActive);
        // Les Rouges reach 200 with two right answers and no joker; Les Bleus stay on 70 after one
        // right answer with the 50/50 joker and one wrong answer.
        Assert.Contains("Félicitations ! Les Rouges termine en première position avec 200 points", Hote.Ecran());
        Assert.Equal(70, Equipe.listEquipe[0].score);

        var usage = Serveur.Lire("utilisations").Single()["OBJET_UNITY"];
        Assert.Equal("Loto de la chanson", (string)usage["nomAnimation"]);
        Assert.Equal(4, usage["listContenusJoues"].Count());
        // Answers in play order: Bleus right, Rouges right, Bleus wrong, Rouges right.
        Assert.Equal(new[] { true, true, false, true }, usage["listReponseDonnee"].Select(r => (bool)r["bonneReponse"]));
    }

    [Fact]
    public void UnePartieQuitteePuisRepriseJusquAuBoutGardeUneLigneDUsage()
    {
        Partie("Les Bleus");
        Hote.Charger("ChoixSequence");
        Hote.Agir("clicLancerSequence");
        Hote.Agir("clicBonneReponse");
        // Quitting mid-sequence leaves one question answered and saves the game so far.
        Hote.Agir("clicQuitter");
        // Back to sequence choice by scene, not by a fresh Hote.Jouer, so the same game resumes.
        Hote.Agir("scene:ChoixSequence");
        // Sequence 1 keeps only its unplayed question.
        Assert.Contains("texteNombreDeQuestion: Contenus : 1", Hote.Ecran());
        Hote.Agir("clicLancerSequence");
        Hote.Agir("clicBonneReponse");
        Hote.Agir("clicLancerSequence#2");
        Hote.Agir("clicBonneReponse");
        Hote.Agir("clicBonneReponse");
        Assert.Equal("FinDuJeu", Moteur.SceneActive);
        var ligne = Serveur.Lire("utilisations").Single();
        // Sorted because questions are drawn in no fixed order.
        Assert.Equal(new[] { 1, 2, 3, 4 }, ligne["OBJET_UNITY"]["listContenusJoues"].Select(i => (int)i).Order());
        // The table row and the game's in-memory usage both carry ID 1: the resumed game updated
        // the first row instead of adding a second.
        Assert.Equal((1, 1), ((int)ligne["ID"], ChargementEnJeu.utilisationAnimation.ID));
    }

    [Fact]
    public void UneQuestionAbsenteDeLaTableEstSauteeEtLaPartieVaAuBout()
    {
        Partie("Les Bleus");
        // Replaces animation 1 with a sequence naming question 99, which no row of the questions
        // table holds.
        var animation = new AnimationAutomate { nom = "Loto troué", idFormulaire = 12 };
        animation.listSequences.Add(new SequenceAutomate { nom = "Chansons d'hier", listQuestions = { 1, 99, 2 } });
        Serveur.Table("anim_automate", animation);
        // Restarts play so the replaced animation row is read.
        Hote.Jouer(1, "Les Bleus");
        Hote.Charger("ChoixSequence");
        // Only questions 1 and 2 count; 99 is skipped.
        Assert.Contains("texteNombreDeQuestion: Contenus : 2", Hote.Ecran());
        Hote.Agir("clicLancerSequence");
        Hote.Agir("clicBonneReponse");
        Hote.Agir("clicBonneReponse");
        Assert.Equal("FinDuJeu", Moteur.SceneActive);
        // Two questions recorded, none for 99.
        Assert.Equal(2, Serveur.Lire("utilisations").Single()["OBJET_UNITY"]["listContenusJoues"].Count());
    }

    [Fact]
    public void UnBlocMontreSonImageSonSonOuSaVideoEtSOuvreAuClic()
    {
        Reinitialiser();
        Png("upload/Image/Question/rose.png", 50, 40);
        Png("upload/Video/ImagePreview/apercu.png", 16, 9);
        // Video 1 has one excerpt; its 16-wide preview stands in as the block's image and its file
        // is what plays.
        var video = new DonneeVideo();
        video.listExtrait.Add(new ExtraitVideo { lienServeurApercu = "apercu.png", lienServeurVideo = "film.mp4" });
        Serveur.Table("bibliotheque_video", video);
        // Three blocks: an image with sound 3, video 1, and text with sound 4 but no image.
        QuestionEnLigne.questionActuel = Question(Bloc("La vie en rose", "rose.png", son: 3), Bloc("Le film", video: 1), Bloc("Écoutez", son: 4));
        Hote.Charger("QuestionLoto");

        var blocs = Tous<AfficheurBlocImageSon>();
        Assert.Equal(50, blocs[0].image.sprite.rect.width);
        // The first block's sound is selected and playing as soon as the question shows.
        Assert.True(blocs[0].sonSelectionne.activeSelf);
        Assert.True(Tous<DiffuseurSonAppli>().Single().audioSource.isPlaying);
        Assert.Equal(16, blocs[1].image.sprite.rect.width);
        Assert.True(blocs[1].flagVideoLancable.activeSelf);
        // A block with a sound and no image still uses the with-image text and shows that a sound
        // is available.
        Assert.True(blocs[2].textAvecImage.gameObject.activeSelf && blocs[2].sonDisponible.activeSelf);

        // Clicking the third block switches the single player to sound 4 and moves the selected
        // mark from the first block to the third.
        Hote.Agir("clicImage#3");
        Assert.Equal(4, Tous<DiffuseurSonAppli>().Single().idSonEnCours);
        Assert.True(blocs[2].sonSelectionne.activeSelf && !blocs[0].sonSelectionne.activeSelf);
        Hote.Agir("clicImage#1");
        // Full screen reuses the block's sprite object rather than loading it again.
        Assert.Same(blocs[0].image.sprite, Tous<AffichagePleinEcran>().Single().imagePleinEcran.sprite);
        Hote.Agir("clicImage#2");
        // The video URL is built from the library video folder and the excerpt's file name.
        Assert.EndsWith("upload/Video/BibliothequeVideo/film.mp4", Tous<DiffuseurVideo>().Single().videoPlayer.url);
        Assert.Equal(2, ReponseDonnee.reponseEnCours.nbCliqueImage);
    }

    [Fact]
    public void UneImageAbsenteSeRechargeEtLExtensionGraphiqueMetEnFormeLeBloc()
    {
        Reinitialiser();
        // Colour index 0 is red, picked by pointerCouleurTexte below.
        DispacheurVersionGraphique.listCouleurVersionGraphique.Clear();
        DispacheurVersionGraphique.listCouleurVersionGraphique.Add(Color.red);
        // One extension in the list, so it styles only the first block; the second keeps the
        // default size of 40.
        var extension = new ExtensionGraphiqueDataBlock { tailleTexteMAX = 22, pointerCouleurTexte = 0 };
        extension.miseEnPageTexte = new MiseEnPageExtensionGraphique { active = true, taille = new Vector2(300, 80) };
        ExtensionGraphiqueQuestion.extensionActuellementAffiche = new ExtensionGraphiqueQuestion { listExtensionGraphiqueDataBlock = { extension } };
        // A unique file name makes sure the image is missing on the first load.
        string image = "absente-" + Guid.NewGuid().ToString("N") + ".png";
        QuestionEnLigne.questionActuel = Question(Bloc("Un long texte à mettre en forme", image), Bloc("Court"));
        Hote.Charger("QuestionLoto");

        var blocs = Tous<AfficheurBlocImageSon>();
        // The missing image leaves no sprite and raises the failure popup, while the extension's
        // size, colour and 300-wide layout still apply.
        Assert.Null(blocs[0].image.sprite);
        Assert.True(blocs[0].popupEchecChargementImage.activeSelf);
        Assert.Equal(22, blocs[0].textAvecImage.resizeTextMaxSize);
        Assert.Equal(Color.red, blocs[0].textAvecImage.color);
        Assert.Equal(300, blocs[0].textAvecImage.rectTransform.sizeDelta.x);
        Assert.Equal(40, blocs[1].textSansImage.resizeTextMaxSize);

        // Once the file exists, reloading fills the sprite and hides both popups.
        Png("upload/Image/Question/" + image, 10, 10);
        Hote.Agir("clicRechargerImage");
        Assert.NotNull(blocs[0].image.sprite);
        Assert.False(blocs[0].popupEchecChargementImage.activeSelf || blocs[0].popupChargementImage.activeSelf);
        extension.tailleTexteMAX = 30;
        // majAffichage applies the changed extension again.
        Hote.Agir("majAffichage");
        Assert.Equal(30, blocs[0].textAvecImage.resizeTextMaxSize);

        var copie = new GameObject("copie") { substitut = true }.AddComponent<AfficheurBlocImageSon>();
        // The copy takes the same sprite object and the text; the text comes back with
        // non-breaking spaces, so they are turned into spaces before comparing.
        copie.dupliquerAutreAfficheurBloc(blocs[0]);
        Assert.Same(blocs[0].image.sprite, copie.image.sprite);
        Assert.Equal("Un long texte à mettre en forme", copie.textAvecImage.text.Replace('\u00A0', ' '));
        // The static list holds the two shown blocks and the copy.
        Assert.Equal(3, AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Count);

        foreach (var bloc in blocs) { bloc.resizeTexte = true; bloc.textAvecImage.resizeTextForBestFit = bloc.textSansImage.resizeTextForBestFit = true; }
        blocs[1].textSansImage.rectTransform.sizeDelta = new Vector2(400, 200);
        // With best fit on everywhere, the second block's text drops from 40 to 30, the size the
        // others use.
        AfficheurBlocImageSon.mettreToutLesTextesAlaMemeTaille();
        Assert.Equal(30, blocs[1].textSansImage.resizeTextMaxSize);
    }

    [Fact]
    public void LesImagesViennentDuDossierDeLAnimationChiffreOuDuServeur()
    {
        Reinitialiser();
        DonneeImage.listPreCharge.Clear();
        string dossier = "animation-" + Guid.NewGuid().ToString("N");
        Png(dossier + "/hibou_petite.png", 12, 12);
        // The record for image 42 is stored encrypted with Cryptage's key and IV, as an animation
        // folder keeps it.
        File.WriteAllBytes(Path.Combine(Serveur.Donnees, dossier, "DonneeImage42"),
            Cryptage.EncryptStringToBytes(JsonUtility.ToJson(new DonneeImage { ID = 42, nomServeur = "hibou.png" }), Cryptage.Key, Cryptage.IV));
        // With a current animation folder set, images come from that folder rather than the
        // server.
        AnimationAutomate.nomDossierAnimationEnCours = Path.Combine(Serveur.Donnees, dossier);
        AnimationAutomate.animationActuellementUtilisee = new AnimationAutomate();
        Moteur.Reinitialiser();
        var afficheur = new GameObject("afficheur") { substitut = true }.AddComponent<AfficheurTexteEtImage>();
        afficheur.init("Un hibou", "", "", 42);
        Moteur.TournerJusquauRepos();
        // The picture loaded is the 12-wide hibou_petite.png from the folder, and the decrypted
        // record joins the preloaded images.
        Assert.Equal(12, afficheur.image.sprite.rect.width);
        Assert.Equal("hibou.png", DonneeImage.recupDonneeImagePrecharge(42).nomServeur);
        Assert.False(afficheur.popupChargementImage.activeSelf);

        // Clearing the folder sends the next load to the server path given to init.
        AnimationAutomate.nomDossierAnimationEnCours = "";
        Png("upload/Image/Question/chouette.png", 7, 7);
        afficheur.init("Une chouette", "chouette.png", "upload/Image/Question/", -1);
        Moteur.TournerJusquauRepos();
        Assert.Equal(7, afficheur.image.sprite.rect.width);
    }

    [Fact]
    public void LeBoulierTireLesBoulesRestantesEtLeLotoClassiqueDemandeLesCartons()
    {
        Partie("Solo");
        Hote.Charger("ChoixSequence");
        // Marks question 1 played and makes question 2 current, as after one draw.
        ChargementEnJeu.enregistrementContenusJoues(1);
        QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionPreCharge(2);
        Moteur.Reinitialiser();
        UnityEngine.SceneManagement.SceneManager.LoadScene("BoulierLoto");
        Moteur.TournerJusquauRepos();
        BoulierLoto boulier = Tous<BoulierLoto>().Single();
        // The board lists ball 1 as drawn and ball 2 as the current draw, with question 2's
        // 30-wide image in the tube.
        Assert.Equal(new[] { 1 }, AnimationAutomate.infoLotoLotoClas.listBallDrawned);
        Assert.Equal(2, AnimationAutomate.infoLotoLotoClas.ballDrawn);
        Assert.Equal(30, boulier.tubeBouleSelectionne.transform.GetChild(0).Find("Image").GetComponent<Image>().sprite.rect.width);
        Assert.Equal(0, boulier.supportAfficheurBouleLoto.transform.childCount);
        // Skipping the board goes on to the question.
        Hote.Agir("clicPasser");
        Assert.Equal("QuestionLoto", Moteur.SceneActive);

        // Form 13 is the classic loto, which first asks who holds which card.
        Partie(13, "Solo");
        Hote.Charger("ChoixSequence");
        Hote.Agir("clicLancerSequence");
        Assert.Equal("LotoChoixParticipants", Moteur.SceneActive);

        var mur = new GameObject("mur").AddComponent<CircleEdgeCollider2D>().GetComponent<EdgeCollider2D>();
        Assert.Equal(33, mur.pointCount);
        Assert.Equal(320, mur.points[8].x, 3);
    }

    [Fact]
    public void LeLotoClassiqueDonneLesCartonsTireNommeLesGagnantsEtRevientAuxCartons()
    {
        Partie(13, "Salle");
        Hote.Charger("ChoixSequence");
        Hote.Agir("clicLancerSequence");
        // Card 5 goes to Mme Durand, card 8 to M. Petit through the second name field, card 12
        // stays unnamed, then card 8 is tried again.
        foreach (string action in new[] { "entreeNumeroCarton=5", "clicAjouterCarton", "entreeNomResident=Mme Durand", "entreeNumeroCarton=8", "clicAjouterCarton",
            "entreeNomResident#2=M. Petit", "entreeNumeroCarton=12", "clicAjouterCarton", "entreeNumeroCarton=8", "clicAjouterCarton" })
            Hote.Agir(action);
        // The duplicate 8 is refused with a dialog.
        Assert.Equal("Ce numéro de carton est invalide ou déjà attribué", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Assert.True(Tous<AfficheurReferenceLotoClas>()[2].boutonSupprimerCartons.activeSelf);
        // Deletes the third card, 12, so only the named cards remain.
        Hote.Agir("clicSupprimer#3");
        Assert.Equal(new[] { "5", "8" }, ChoixCartonLotoClas.listNumeroDejaUtilisee);
        Hote.Agir("clicValiderAttribution");
        Assert.Equal("QuestionLoto", Moteur.SceneActive);
        int premiere = QuestionEnLigne.questionActuel.ID;
        Hote.Agir("clicBonneReponse");

        InfoLotoLotoClas tirage = AnimationAutomate.infoLotoLotoClas;
        // Winners are set by hand: cards 5 and 8 have a quine, card 5 a double quine.
        tirage.quineWinList.AddRange(new[] { 5, 8 });
        tirage.doubleQuineWinList.Add(5);
        Hote.Agir("clicHistorique");
        Assert.Equal(new[] { premiere.ToString() }, Tous<AfficheurPictoHistoriqueLoto>().Select(p => p.texteNumero.text));
        // Card 5 is in both lists but is announced only as a double quine; each winner is named by
        // the holder entered for that card.
        Assert.Equal("\n\nDouble(s) quine(s) :\n- Mme Durand (5)\n\nQuine(s) simple(s) :\n- M. Petit (8)", Tous<HistoriqueLoto>().Single().texteAnnonceGagnant.text);
        Hote.Agir("clicModifierAttributionCartons");
        // Reopening the cards shows the saved numbers and names, followed by an empty entry for a
        // new card.
        Assert.Contains("entreeNumero: 5\n  [entreeNomResident] Mme Durand\n  entreeNumero: 8\n  [entreeNomResident] M. Petit\n  [entreeNumeroCarton]", Hote.Ecran());
        Assert.All(Tous<AfficheurReferenceLotoClas>(), c => Assert.False(c.boutonSupprimerCartons.activeSelf));
    }

    [Fact]
    public void LeScoreRetireJokersEtIndicesJusquAuMinimumEtLeDefiRappelleLaPenalite()
    {
        Reinitialiser();
        // One team and a question with ID 9 and one hint, with no scene loaded; Score is called
        // directly.
        Equipe.listEquipe.Add(new Equipe { nom = "A" });
        QuestionEnLigne.questionActuel = Question(Bloc("Qui ?"));
        QuestionEnLigne.questionActuel.ID = 9;
        QuestionEnLigne.questionActuel.indices.Add(Bloc("Un Belge"));
        ChargementEnJeu.utilisationAnimation = new UtilisationAnimation();
        Score.resetMemoReponse();
        Score.joker5050utilise = true;
        Score.petitJokerUtilise = 1;
        // Two right answers on the same memo, with the 50/50 joker and one small joker used, end
        // on 55.
        Score.majScoreEquipeActuelle(true, 0, "Brel");
        Score.majScoreEquipeActuelle(true, 0, "Brel");
        Assert.Equal(55, Equipe.listEquipe[0].score);
        Score.resetMemoReponse();
        Score.nbJoker5050multiple = 2;
        Score.jokerIndicesUtilises[0] = Score.jokerIndicesUtilises[1] = true;
        // After a memo reset, with two 50/50 jokers and both hints used, the answer still brings
        // 25 points, from 55 to 80.
        Score.majScoreEquipeActuelle(true, 0, "Brel");
        Assert.Equal(80, Equipe.listEquipe[0].score);
        Assert.Equal(5, Equipe.listEquipe[0].nombreDeJoker5050);
        Score.resetMemoReponse();
        // A wrong answer keeps 80, sets the level to 2 and breaks the streak.
        Score.majScoreEquipeActuelle(false, 1, "Piaf", false);
        Assert.Equal((80, 2, 0), (Equipe.listEquipe[0].score, Equipe.listEquipe[0].niveauActuelle, Equipe.listEquipe[0].bonneReponseAlaSuite));
        // Question 9 is recorded once despite three answers.
        Assert.Equal(new[] { 9 }, ChargementEnJeu.utilisationAnimation.listContenusJoues);
        Assert.Equal(1, ReponseDonnee.reponseEnCours.nbTentative);

        // Mode 3 is the one that returns to DW_EspaceAnimation in the quit test.
        ModeApplication.modeNavigation = 3;
        Hote.Charger("QuestionLoto");
        Hote.Agir("clicIndice");
        // The first hint asks for confirmation, reminding of the 30-point loss.
        Assert.StartsWith("Rappel : vous perdez 30 points", Hote.Dialogue().message);
        Hote.Agir("dialogue:Utiliser le joker");
        Assert.Contains("texteJoker: Indice : Un Belge", Hote.Ecran());
        Hote.Agir("clicJoker5050");
        // The 50/50 joker right after brings no second reminder.
        Assert.Null(Hote.Dialogue());
        Assert.True(Score.joker5050utilise && Score.jokerIndicesUtilises[0] && Score.isScoreActif());

        ModeApplication.modeNavigation = ModeNavigationApplication.animation;
        // A usage type without score turns scoring off.
        TypeUsage.typeUsageActuel = new TypeUsage { avecScore = false };
        Assert.False(Score.isScoreActif());
        TypeUsage.typeUsageActuel = null;
        Assert.False(Score.calculScorePossibleApartirDeAnimation(new AnimationAutomate { avecScore = false }));
        // A form id with no form row, 98, leaves scoring allowed.
        Assert.True(Score.calculScorePossibleApartirDeAnimation(new AnimationAutomate { idFormulaire = 98 }));
    }

    [Fact]
    public void UnFormulaireSansScoreJoueDansSaSceneEtFinitSansScore()
    {
        // Form 14 names QuestionLoto as its scene and turns the score off.
        Partie(14, "Les Bleus");
        Hote.Charger("ChoixSequence");
        foreach (string action in new[] { "clicLancerSequence", "clicBonneReponse", "clicBonneReponse", "clicLancerSequence#2", "clicBonneReponse", "clicBonneReponse" })
        {
            Hote.Agir(action);
            // The ball board is never shown for this form.
            Assert.NotEqual("BoulierLoto", Moteur.SceneActive);
        }
        Assert.Equal("Félicitations !\n Vous avez terminé le jeu !", Tous<FinDuJeu>().Single().affichageInformationFinJeu.text);
    }

    [Fact]
    public void LaFinNommeLesExAequoEtEnregistreLUsageUneSeuleFois()
    {
        Partie("Les Bleus", "Les Rouges", "Les Verts");
        Hote.Charger("ChoixSequence");
        // Two of the three teams tie on 100 points.
        Equipe.listEquipe[0].score = Equipe.listEquipe[2].score = 100;
        Hote.Charger("FinDuJeu");
        Assert.Equal("Félicitations ! Les Bleus et Les Verts terminent premiers ex aequo avec 100 points", Tous<FinDuJeu>().Single().affichageInformationFinJeu.text);
        // With one team left, the text drops the ranking.
        Equipe.listEquipe.RemoveRange(1, 2);
        Hote.Charger("FinDuJeu");
        Assert.Equal("Félicitations !\n Vous avez terminé le jeu avec 100 points", Tous<FinDuJeu>().Single().affichageInformationFinJeu.text);
        // Three loads of the end scene still leave a single usage row.
        Assert.Equal("Loto de la chanson", (string)Serveur.Lire("utilisations").Single()["OBJET_UNITY"]["nomAnimation"]);
        Score.modeScoreSelectionne = false;
        // Restored in finally so later tests keep score mode even if loading throws.
        try { Hote.Charger("FinDuJeu"); } finally { Score.modeScoreSelectionne = true; }
        Assert.Equal("Félicitations !\n Vous avez terminé le jeu !", Tous<FinDuJeu>().Single().affichageInformationFinJeu.text);
    }

    [Fact]
    public void QuitterEnregistreLaPartieEtRevientALaBonneScene()
    {
        Partie("Les Bleus");
        Hote.Charger("ChoixSequence");
        Hote.Agir("clicLancerSequence");
        Hote.Agir("clicBonneReponse");
        Hote.Agir("clicQuitter");
        // In animation mode, quitting returns to Eu_EspaceAnimation and files the usage in the
        // latest history.
        Assert.Equal("Eu_EspaceAnimation", Moteur.SceneActive);
        Assert.Contains(ChargementEnJeu.utilisationAnimation, HistoriqueUtilisation.dernierHistorique.listUtilisation);
        // Settings pile up, since none is undone in the loop: a return scene beats mode 3, and
        // refonte beats both.
        foreach ((Action reglage, string scene) in new (Action, string)[] {
            (() => ModeApplication.modeNavigation = 3, "DW_EspaceAnimation"),
            (() => ChargementEnJeu.nomSceneRetourApresAnimation = "Eu_Catalogue", "Eu_Catalogue"),
            (() => OM_RefonteQuestion.refonteQuestionEnCours = true, "OM_RefonteQuestion") })
        {
            reglage();
            Hote.Charger("QuestionLoto");
            Hote.Agir("clicQuitter");
            Assert.Equal(scene, Moteur.SceneActive);
        }
        // Puts the navigation mode, return scene and refonte flag back for later tests.
        Reinitialiser();
        // Only the question answered before the first quit is recorded; the later quits add none.
        Assert.Single(Serveur.Lire("utilisations").Single()["OBJET_UNITY"]["listContenusJoues"]);
    }
}
