using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The communication banners, through their scenes on the server stand-in.</summary>
public class Communication
{
    static ElementCommunication Bandeau(string nom, bool actif, DateFiltre apparition = null, DateFiltre disparition = null) =>
        new ElementCommunication { nom = nom, description = "d", actif = actif, dateApparation = apparition ?? Date(1, 1, 2020), dateDisparition = disparition };
    static DateFiltre Date(int j, int m, int a) => new DateFiltre { jour = j, mois = m, annee = a };

    [Fact]
    public void ListeLesBandeauxActifsPuisInactifs()
    {
        Serveur.Table("element_communication", Bandeau("Loto de Noël", true, disparition: Date(1, 1, 2099)), Bandeau("Ancien quiz", false), Bandeau("Futur", true, Date(1, 1, 2099)));
        Hote.Charger("Co_ChoixBandeauCommunication");
        string ecran = Hote.Ecran();
        Assert.Contains("nomElementComm: Loto de Noël", ecran);
        Assert.Contains("Actif\n    jusqu'au 01/01/2099", ecran);
        Assert.Contains("Sera actif\n    le 01/01/2099", ecran);
        Assert.DoesNotContain("Ancien quiz", ecran);

        Hote.Agir("choixAfficherInactif=1");
        Hote.Agir("clicAfficherCommunicationDesative");
        ecran = Hote.Ecran();
        Assert.Contains("nomElementComm: Ancien quiz", ecran);
        Assert.Contains("status: Inactif", ecran);
        Assert.DoesNotContain("Loto de Noël", ecran);
    }

    [Fact]
    public void CreeUnBandeauActifApresConfirmationEtVerifieSesChamps()
    {
        Serveur.Table("element_communication");
        Hote.Charger("Co_ChoixBandeauCommunication");
        Hote.Agir("clicCreationNouvelleCommunication");
        Assert.Equal("Co_EditionElementCommunication", Moteur.SceneActive);
        Hote.Agir("clicValiderCreationElementCommunication");
        Assert.Equal("Veuillez entrer un nom", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        foreach (string saisie in new[] { "entreeNom=Fête", "description=Repas", "choixDateApparition/saisiJour=20",
                                          "choixDateApparition/saisiMois=12", "choixDateApparition/saisiAnnee=2026", "choixActif=1", "versionLogicielMin=v2" })
            Hote.Agir(saisie);
        Hote.Agir("clicValiderCreationElementCommunication");
        Assert.StartsWith("Veuillez choisir les versions", Hote.Dialogue().message);
        Hote.Agir("dialogue:OK");
        Hote.Agir("versionLogicielMin=2");
        Hote.Agir("clicValiderCreationElementCommunication");
        Assert.StartsWith("Attention !", Hote.Dialogue().message);
        Hote.Agir("dialogue:Valider");

        Assert.Equal("Co_ChoixBandeauCommunication", Moteur.SceneActive);
        Assert.Contains("nomElementComm: Fête", Hote.Ecran());
        var ligne = Serveur.Lire("element_communication").Single();
        Assert.Equal("Fête", (string)ligne["OBJET_UNITY"]["nom"]);
        Assert.True((bool)ligne["actif"]);
        Assert.Equal((20, 2), ((int)ligne["OBJET_UNITY"]["dateApparation"]["jour"], (int)ligne["OBJET_UNITY"]["versionLogicielMinimumInclus"]));
    }

    [Fact]
    public void ModifieUnBandeauEtRetireUnSiteCible()
    {
        var bandeau = Bandeau("Gym douce", false);
        bandeau.listIdEtablissementCible.AddRange(new[] { 1, 2 });
        Serveur.Table("element_communication", bandeau);
        Serveur.Table("etablissement", new Etablissement { raisonSocial = "Les Tilleuls" }, new Etablissement { raisonSocial = "Le Parc" });
        Etablissement.listPreCharge.Clear();
        Hote.Charger("Co_ChoixBandeauCommunication");
        Hote.Agir("choixAfficherInactif=1");
        Hote.Agir("clicAfficherCommunicationDesative");
        Hote.Agir("clicEditionElementCommuncation");
        string ecran = Hote.Ecran();
        Assert.Contains("[entreeNom] Gym douce", ecran);
        Assert.Contains("nomEtablissement: Les Tilleuls", ecran);
        Assert.Contains("nomEtablissement: Le Parc", ecran);

        Hote.Agir("clicSupprimerEtablissement#1");
        Hote.Agir("entreeNom=Gym du mardi");
        Hote.Agir("clicValiderCreationElementCommunication");
        var objet = Serveur.Lire("element_communication").Single()["OBJET_UNITY"];
        Assert.Equal("Gym du mardi", (string)objet["nom"]);
        Assert.Equal(new[] { 2 }, objet["listIdEtablissementCible"].Select(i => (int)i));
    }

    [Fact]
    public void LImageChoisieDuBandeauDevientUneImageDeLaBibliotheque()
    {
        Serveur.Table("element_communication");
        Serveur.Table("bibliotheque_image", new DonneeImage { nomServeur = "accordeon.png" });
        Jeu.Png("affiche.png", 40, 20);
        ElementCommunication.elementCommEnEdition = Bandeau("Fête", false);
        Hote.Charger("Co_EditionElementCommunication");
        Hote.Agir("saisiCheminImage=" + Path.Combine(Serveur.Donnees, "affiche.png"));
        Hote.Agir("clicValiderCreationElementCommunication");

        var image = Serveur.Lire("bibliotheque_image")[1]["OBJET_UNITY"];
        string nom = Path.GetFileName((string)image["nomServeur"]);
        Assert.True(File.Exists(Path.Combine(Serveur.Donnees, "upload/Image/Notifications", nom)));
        Assert.Equal(2, (int)Serveur.Lire("element_communication").Single()["OBJET_UNITY"]["idImage"]);
        DonneeImage.listPreCharge.Clear();
        var chargement = new GameObject("chargement").AddComponent<ChargementImage>();
        var apercu = new GameObject("apercu").AddComponent<UnityEngine.UI.Image>();
        chargement.StartCoroutine(chargement.chargementImage(2, "", "upload/Image/Notifications/", apercu));
        Moteur.TournerJusquauRepos();
        Assert.Equal(40, apercu.sprite.rect.width);

        Hote.Agir("choixAfficherInactif=1");
        Hote.Agir("clicAfficherCommunicationDesative");
        Hote.Agir("clicEditionElementCommuncation");
        Hote.Agir("saisiCheminImage=/absente.png");
        Hote.Agir("clicValiderCreationElementCommunication");
        Assert.Equal(2, (int)Serveur.Lire("element_communication").Single()["OBJET_UNITY"]["idImage"]);
        Assert.Equal(2, Serveur.Lire("bibliotheque_image").Count);
    }

    [Fact]
    public void UnEnregistrementEchoueProposeDeReessayer()
    {
        Serveur.Table("element_communication");
        ElementCommunication.elementCommEnEdition = Bandeau("Chorale", false);
        Hote.Charger("Co_EditionElementCommunication");
        Serveur.Injoignable(() => Hote.Agir("clicValiderCreationElementCommunication"));
        Assert.Equal("Echec de l'enregistrement de l'element de communication...", Hote.Dialogue().message);
        Hote.Agir("dialogue:Réessayer");
        Assert.Equal("Co_ChoixBandeauCommunication", Moteur.SceneActive);
        Assert.Equal("Chorale", (string)Serveur.Lire("element_communication").Single()["OBJET_UNITY"]["nom"]);
    }

    [Fact]
    public void AnnulerEtRetourRamenentALaListeOuALAccueil()
    {
        Serveur.Table("etablissement", new Etablissement { facturation = new FacturationEtablissement { nouveauNiveauUtilisateur = 10001 } });
        Serveur.Table("utilisateur", new Utilisateur { idEtablissement = 1, contact = new ContactUtilisateur { email = "marie@pelradex.example" } });
        Hote.Connecter("marie@pelradex.example");
        ElementCommunication.elementCommEnEdition = Bandeau("X", false);
        Hote.Charger("Co_EditionElementCommunication");
        Hote.Agir("clicAnnuler");
        Hote.Agir("dialogue:Non");
        Assert.Equal("Co_EditionElementCommunication", Moteur.SceneActive);
        Hote.Agir("clicAnnuler");
        Hote.Agir("dialogue:Oui");
        Assert.Equal("Co_ChoixBandeauCommunication", Moteur.SceneActive);
        Hote.Agir("clicRetour");
        InfoGeneral.enModeration = false;
        Assert.Equal("AccueilAdmin", Moteur.SceneActive);
    }

    [Fact]
    public void UnBandeauConcerneMonEtablissementSelonCiblesDatesEtVersion()
    {
        Etablissement.etablissementActuel = new Etablissement { ID = 3 };
        var bandeau = Bandeau("B", true);
        Assert.True(bandeau.concerneEtablissementActuel());
        bandeau.listIdEtablissementCible.Add(5);
        Assert.False(bandeau.concerneEtablissementActuel());
        bandeau.listIdEtablissementCible.Add(3);
        Assert.True(bandeau.concerneEtablissementActuel());
        bandeau.dateDisparition = Date(1, 1, 2021);
        Assert.False(bandeau.concerneEtablissementActuel());
        bandeau.dateDisparition = null;
        bandeau.dateApparation = Date(1, 1, 2099);
        Assert.False(bandeau.concerneEtablissementActuel());
        bandeau.actif = false;
        bandeau.dateApparation = Date(1, 1, 2020);
        Assert.False(bandeau.concerneEtablissementActuel());

        Application.version = "5";
        try
        {
            Assert.True(bandeau.concerneVersionLogiciel());
            bandeau.versionLogicielMinimumInclus = 6;
            Assert.False(bandeau.concerneVersionLogiciel());
            bandeau.versionLogicielMinimumInclus = 5;
            bandeau.versionLogicielMaximumInclus = 5;
            Assert.True(bandeau.concerneVersionLogiciel());
            bandeau.versionLogicielMaximumInclus = 4;
            Assert.False(bandeau.concerneVersionLogiciel());
        }
        finally { Application.version = "100"; }
    }

    [Fact]
    public void CompteUneFoisLeClicDeChaqueEtablissement()
    {
        Serveur.Table("utilisation_comm_pelradex");
        var bandeau = new ElementCommunication { ID = 9 };
        Moteur.Reinitialiser();
        var stat = new GameObject("stat").AddComponent<EnregistrementStatCommPelradex>();
        foreach (int id in new[] { 1, 1, 2 })
        {
            Etablissement.etablissementActuel = new Etablissement { ID = id };
            stat.StartCoroutine(stat.enregistrementClicUrlCommunication(bandeau));
            Moteur.TournerJusquauRepos();
        }
        var ligne = Serveur.Lire("utilisation_comm_pelradex").Single();
        Assert.Equal(9, (int)ligne["version"]);
        Assert.Equal(new[] { 1, 2 }, ligne["OBJET_UNITY"]["listIdEtablissementClicUrl"].Select(i => (int)i));
    }
}
