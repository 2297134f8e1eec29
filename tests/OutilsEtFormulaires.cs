/*
 * Drives the tool editor and the game-form editor through Hote actions on tables written with
 * Serveur.Table, then checks the screen text, dialogs, active scene and stored rows; the last two
 * tests call the loading bar and the text and ping helpers directly. Actions depend on their
 * order, as each one acts on the screen the previous one left.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tools and game-form editors, and the shared helpers.</summary>
public class OutilsEtFormulaires
{
    [Fact]
    public void CreeUnOutilAvecSonImagePuisLeRetrouveDansLaListe()
    {
        // One tool is seeded so the list starts with a known first row, which the rename check at
        // the end expects to stay first.
        Serveur.Table("outils", new OutilPelradex { nom = "Quiz musical", actif = true });
        Hote.Charger("GO_ChoixOutil");
        Assert.Contains("nom: Quiz musical", Hote.Ecran());
        Hote.Agir("clicCreer");
        string image = Path.Combine(Serveur.Donnees, "logo.png");
        // A four-byte file at the typed path is the image to upload; later only the copy's
        // presence under upload/Image/Formulaire is checked.
        File.WriteAllBytes(image, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
        // The experience level is left empty on purpose: the first save must be refused with the
        // dialog asserted below.
        foreach (string saisie in new[] { "saisiNom=Memory", "saisiVersion=2", "saisiNiveauUtilisateur=1000", "saisiNiveauExperience=", "saisiCheminImage=" + image, "saisiActif=1" })
            Hote.Agir(saisie);
        Hote.Agir("clicEnregistrer");
        Assert.Equal("Veuillez entrer des nombres pour la version et les niveaux", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        // The refused save wrote nothing, so the table still holds only the seeded tool.
        Assert.Single(Serveur.Lire("outils"));
        Hote.Agir("saisiNiveauExperience=0");
        Hote.Agir("clicEnregistrer");

        Assert.Equal("GO_ChoixOutil", Moteur.SceneActive);
        Assert.Contains("nom: Memory", Hote.Ecran());
        var ligne = Serveur.Lire("outils").Last();
        Assert.Equal(2, (int)ligne["version"]);
        string lien = (string)ligne["OBJET_UNITY"]["lienImage"];
        Assert.True(File.Exists(Path.Combine(Serveur.Donnees, "upload/Image/Formulaire", lien)));

        // #2 picks the second Modifier button, the Memory row, and the form opens filled with its
        // values.
        Hote.Agir("clicModifierModule#2");
        Assert.Contains("[saisiNom] Memory", Hote.Ecran());
        Hote.Agir("saisiNom=Memory des fleurs");
        Hote.Agir("clicEnregistrer");
        // Saving an edited tool rewrites its row in place: still two rows, in their first order,
        // with the second renamed.
        Assert.Equal(new[] { "Quiz musical", "Memory des fleurs" }, Serveur.Lire("outils").Select(l => (string)l["OBJET_UNITY"]["nom"]));
        // Leaving a blank creation form goes back to the list, and leaving the list goes to the
        // admin home.
        Hote.Agir("clicCreer");
        Hote.Agir("clicRetour");
        Assert.Equal("GO_ChoixOutil", Moteur.SceneActive);
        Hote.Agir("clicRetour");
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
    }

    [Fact]
    public void DupliqueUnFormulaireEtChoisitSaVersionGraphique()
    {
        Serveur.Table("formulaire_jeu", new FormulaireJeu { nomModule = "Quiz", description = "Questions", idNouvelleVersionGraphique = 2 });
        Serveur.Table("nouvelle_version_graphique", new VersionGraphique { nom = "Hiver" }, new VersionGraphique { nom = "Été" });
        // The static preload list is emptied so the versions are read from the table just written.
        VersionGraphique.listPreCharge.Clear();
        Hote.Charger("Ef_AccueilEditeurJeu");
        Hote.Agir("editerAncienModule");
        Assert.Contains("nom: Quiz", Hote.Ecran());
        Hote.Agir("clicEditerLeFormulaire");
        Hote.Agir("dialogue:Dupliquer");
        string ecran = Hote.Ecran();
        // Duplicating gives the copy ID -1, a form not yet saved, while the dropdown keeps the
        // source's version 2 selected.
        Assert.Contains("affichageIdFormulaire: -1", ecran);
        Assert.Contains("[choixVersionGraphique v] 2-Été", ecran);

        Hote.Agir("saisiNomModule=Quiz bis");
        Hote.Agir("choixAvecScore=0");
        // Option 1 of the dropdown stores version ID 1, and choixAvecScore=0 stores avecScore
        // false, as the tuple checked on the next step shows.
        Hote.Agir("choixVersionGraphique=1");
        Hote.Agir("clicPasserEtapeSuivante");
        Assert.Equal("Ef_Etape2", Moteur.SceneActive);
        Assert.Equal(("Quiz bis", 1, -1, false), (InfoEF.formulaireEnEdition.nomModule, InfoEF.formulaireEnEdition.idNouvelleVersionGraphique, InfoEF.formulaireEnEdition.ID, InfoEF.formulaireEnEdition.avecScore));

        Hote.Agir("scene:Ef_ChoixFormulaire");
        Hote.Agir("clicEditerLeFormulaire");
        Hote.Agir("dialogue:Modifier");
        Assert.Contains("affichageIdFormulaire: 1", Hote.Ecran());
        Hote.Agir("scene:Ef_ChoixFormulaire");
        Hote.Agir("clicAnnulerChoixFormulaire");
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
    }

    [Fact]
    public void UnNouveauFormulaireSansNomNePassePasALEtapeSuivante()
    {
        Serveur.Table("nouvelle_version_graphique");
        Hote.Charger("Ef_AccueilEditeurJeu");
        Hote.Agir("editerNouveauModule");
        Hote.Agir("saisiDescription=Sans nom");
        Hote.Agir("clicPasserEtapeSuivante");
        Assert.Equal("Ef_Etape1", Moteur.SceneActive);
        Hote.Agir("clicRetour");
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
    }

    [Fact]
    public void BarreDeChargementEnKoOuEnPourcentage()
    {
        Moteur.Reinitialiser();
        var barre = new GameObject("barre") { substitut = true }.AddComponent<BarreDeChargement>();
        barre.positionBarreMax = 100;
        // For an image, the size 250000 shows as 250 Ko and the argument of adapterPourcentage is
        // a fraction: 0.4 × 250 gives the 100 Ko asserted.
        barre.initPositionBarre(250000, "Image");
        Assert.Equal("0/250 Ko", barre.affichePourcentage.text);
        barre.adapterPourcentage(0.4f);
        Assert.Equal("100/250 Ko", barre.affichePourcentage.text);
        // For another type the text is a percentage and the argument is already in percent: 40
        // shows as 40 %.
        barre.initPositionBarre(500, "Petit");
        barre.adapterPourcentage(40);
        Assert.Equal("40 %", barre.affichePourcentage.text);
    }

    [Fact]
    public void FonctionsTexte()
    {
        Assert.Equal("[]", FonctionTexte.listIntToJson(new List<int>()));
        Assert.Equal("[3,5]", FonctionTexte.listIntToJson(new List<int> { 3, 5 }));
        Assert.Equal("2'05", FonctionTexte.recupTempsTexteVsNbSeconde(125));
        Assert.Equal("a-b", FonctionTexte.retirerDerniereOccurence("a-b-", "-"));
        // A space is a forbidden character in an address, so the check returns true.
        Assert.True(FonctionTexte.verifCharInterditEmail("a b@c.fr"));
        CheckPing.maj(1.5f);
        // A fast reading after a slow one still leaves the connection flagged as slow.
        CheckPing.maj(0.2f);
        Assert.True(CheckPing.connexionLente);
    }
}
