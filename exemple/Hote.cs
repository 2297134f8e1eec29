// The engine's part for a person: starts the server stand-in, runs frames, clicks, types, and prints what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Hote
{
    static readonly string[] hotesExterieurs = { "api.openai.com", "meet.googleapis.com", "portal.example", "question-index.example" };

    /// <summary>Starts the server stand-in over a data folder and points the settings at it.</summary>
    public static string Demarrer(string dossierDonnees, string url = "http://127.0.0.1:0")
    {
        var app = ServeurStandIn.Demarrer(dossierDonnees, url);
        string adresse = ServeurStandIn.Adresse(app);
        InfoGeneral.adresseServer = adresse;
        foreach (string hote in hotesExterieurs) Moteur.RedirectionHotes[hote] = adresse;
        return adresse;
    }

    /// <summary>Signs in the user of that e-mail: he and his establishment are read through the project's own readers and kept as
    /// the signed-in ones, with the rights copied from the establishment's billing; moderation follows from them, unless the team member
    /// stays outside it (MODERATION=0: the admin home not entered).</summary>
    public static void Connecter(string email, bool moderation = true)
    {
        Moteur.Reinitialiser();
        var connexion = new GameObject("connexion");
        var recupUtilisateur = connexion.AddComponent<Mc_RecupUtilisateurVsEmail>();
        recupUtilisateur.StartCoroutine(recupUtilisateur.envoyerEmailUtilisateur(email, "utilisateur"));
        Moteur.TournerJusquauRepos();
        Utilisateur utilisateur;
        try { utilisateur = JsonUtility.FromJson<Utilisateur>(recupUtilisateur.retourServer); }
        catch (Exception) { throw new InvalidOperationException("utilisateur inconnu: " + email); }
        Etablissement etablissement = Lire<Etablissement>("etablissement", utilisateur.idEtablissement.ToString()).FirstOrDefault() ?? new Etablissement();
        Utilisateur.utilisateurActuel = utilisateur;
        Etablissement.etablissementActuel = etablissement;
        InfoEU.espaceUtilisateur = new EspaceUtilisateurHorsLigne { utilisateurActuel = utilisateur, etablissementActuel = etablissement };
        InfoEU.espaceUtilisateur.majEspaceUtilisateurAvecEtablissement(etablissement);
        InfoGeneral.enModeration = moderation && AccesAppli.membreEquipePelradex();
        Moteur.Reinitialiser();
    }

    /// <summary>"Scene+Script+...": the unshipped scene also holds those scripts (a menu bar, a panel), each on a placeholder object.</summary>
    public static void Charger(string scene)
    {
        Moteur.Reinitialiser();
        string[] noms = scene.Split('+');
        SceneManager.LoadScene(noms[0]);
        if (noms.Length > 1) Moteur.Frame();
        foreach (string nom in noms.Skip(1)) new GameObject(nom) { substitut = true }.AddComponent(typeof(InfoGeneral).Assembly.GetType(nom));
        Tourner();
    }

    /// <summary>One action of a person: "methode" or "methode#N" clicks (a public method of the scene's N-th script that has it; "methode(2)" passes 2),
    /// "champ=texte" or "champ#N=texte" types into a field (the N-th of that name; a toggle takes 1 or 0, a list the option's index), "dialogue:Libellé"
    /// presses a button of the open dialog, "scene:Nom" goes to that scene as the unshipped screens would (the catalogue after a game, say),
    /// "actif:nom=1" or "=0" presses a scene button that shows or hides that panel.
    /// A script's exception is logged as the engine logs it, and the frames go on.</summary>
    public static void Agir(string action)
    {
        try { Faire(action); }
        catch (Exception e) when (e is not InvalidOperationException) { Moteur.Journaliser(e); }
        Tourner();
    }

    static void Faire(string action)
    {
        if (action.StartsWith("scene:"))
            Charger(action.Substring(6));
        else if (action.StartsWith("dialogue:"))
        {
            DialogueModaleLauncher dialogue = Dialogue() ?? throw new InvalidOperationException("aucun dialogue ouvert");
            int index = dialogue.libellesBoutons.IndexOf(action.Substring(9));
            dialogue.clicBouton(index < 0 ? int.Parse(action.Substring(9)) : index);
        }
        else if (action.StartsWith("actif:") && action.Contains('='))
            (Trouver(action[6..action.IndexOf('=')], g => true, true) ?? throw new InvalidOperationException("objet introuvable: " + action)).SetActive(action.EndsWith("=1"));
        else if (action.Contains('='))
        {
            string champ = action.Substring(0, action.IndexOf('=')), texte = action.Substring(action.IndexOf('=') + 1);
            GameObject cible = Trouver(champ, g => g.GetComponents<Selectable>().Length > 0) ?? throw new InvalidOperationException("champ introuvable: " + champ);
            switch (cible.GetComponents<Selectable>()[0])
            {
                case InputField i: i.text = texte; break;
                case TMP_InputField i: i.text = texte; break;
                case Toggle t: t.isOn = texte == "1"; break;
                case Dropdown d: d.value = int.Parse(texte); break;
                case TMP_Dropdown d: d.value = int.Parse(texte); break;
            }
        }
        else
        {
            string[] parties = action.Split('#');
            int rang = parties.Length > 1 ? int.Parse(parties[1]) : 1;
            string nom = parties[0];
            object[] arguments = null; // "methode(N)": a button that passes the number N
            if (nom.EndsWith(")")) { arguments = new object[] { int.Parse(nom[(nom.IndexOf('(') + 1)..^1]) }; nom = nom[..nom.IndexOf('(')]; }
            var cibles = Objets().SelectMany(g => g.GetComponents<MonoBehaviour>())
                .Select(m => (m, methode: m.GetType().GetMethod(nom, BindingFlags.Public | BindingFlags.Instance, arguments == null ? Type.EmptyTypes : new[] { typeof(int) })))
                .Where(x => x.methode != null).ToList();
            if (cibles.Count < rang) throw new InvalidOperationException("aucun script n'a la méthode " + action);
            var (script, methode) = cibles[rang - 1];
            object r = methode.Invoke(script, arguments);
            if (r is System.Collections.IEnumerator e) script.StartCoroutine(e);
        }
    }

    /// <summary>Runs frames until nothing is pending. There is no physics: a ball dropped in the loto tube (awake, with gravity)
    /// falls onto the detector at the tube's bottom, which gets the trigger callback.</summary>
    static void Tourner()
    {
        Moteur.TournerJusquauRepos();
        foreach (BoulierLoto boulier in Objets().SelectMany(g => g.GetComponents<BoulierLoto>()).ToList())
            foreach (Transform balle in boulier.tubeBouleSelectionne.transform)
                if (balle.GetComponent<Rigidbody2D>() is Rigidbody2D corps && !corps.IsSleeping() && corps.gravityScale > 0)
                {
                    Moteur.Envoyer(boulier.tubeBouleSelectionne.GetComponent<DetectionBouleDescendue>().gameObject, "OnTriggerEnter2D", balle.GetComponent<Collider2D>());
                    Moteur.TournerJusquauRepos();
                    return;
                }
    }

    /// <summary>What the catalogue and the team screen (not in this repository) do before the sequence picker: the animation
    /// and its questions read from the server, the teams named, a new game (no usage yet).</summary>
    public static void Jouer(int idAnimation, params string[] equipes)
    {
        AnimationAutomate animation = Lire<AnimationAutomate>("anim_automate", idAnimation.ToString()).Single();
        AnimationAutomate.animationActuellementUtilisee = animation;
        AnimationAutomate.listPreCharge.RemoveAll(a => a.ID == animation.ID);
        AnimationAutomate.listPreCharge.Add(animation);
        QuestionEnLigne.listPreCharge = Lire<QuestionEnLigne>("questions", string.Join(",", animation.listSequences.SelectMany(s => s.listQuestions)));
        // the modules and forms that the catalogue has at hand: whole tables, as a later screen that finds them loaded reads no more
        ModuleJeu.listPreCharge = LireTout<ModuleJeu>("module_jeu");
        FormulaireJeu.listPreCharge = LireTout<FormulaireJeu>("formulaire_jeu");
        Equipe.listEquipe = equipes.Select(nom => new Equipe { nom = nom }).ToList();
        ChargementEnJeu.utilisationAnimation = new UtilisationAnimation();
    }

    /// <summary>What the module picker (not in this repository) does before the activity editor: the form read from the server,
    /// its tile (locked when its level is above the signed-in user's), then the user's click on the tile; false when the locked tile refuses it.</summary>
    public static bool ChoisirFormulaire(int idFormulaire)
    {
        FormulaireJeu formulaire = Lire<FormulaireJeu>("formulaire_jeu", idFormulaire.ToString()).Single();
        var tuile = new GameObject("tuile") { substitut = true }.AddComponent<PCA_AfficheurFormulaireChoixModule>();
        tuile.init(formulaire, formulaire.niveauUtilisateur <= InfoEU.espaceUtilisateur.niveauUtilisateur);
        Agir("clicSurFormulaire");
        return !tuile.verrou.activeSelf;
    }

    /// <summary>What the terms list (not in this repository) does before the terms editor: the chosen terms read from the server.</summary>
    public static void ChoisirCGS(int idCGS) => ECGS_EditeurCGS.cgsEnCoursEdition = Lire<CGS>("cgs_pelradex", idCGS.ToString()).Single();

    /// <summary>What the group administration home (not in this repository) does for the signed-in user: his establishment's group
    /// read from the server and kept as the current one, the group administration entered, and his establishment picked in the group's list
    /// as its row does (OM_AfficheurEtablissement.clicModifierEtablissement): the establishment under moderation.</summary>
    public static void AdministrerGroupement()
    {
        Groupement.groupementActuel = Lire<Groupement>("groupement", Etablissement.etablissementActuel.idGroupementJuridique.ToString()).Single();
        AG_AccueilAdminGroupement.adminGroupementEnCours = true;
        InfoOM.etablissementEnModeration = Etablissement.etablissementActuel;
    }

    /// <summary>What the challenge editor (DW_EditionDefi, not in this repository) does before it opens the establishment choice: a challenge is being edited.</summary>
    public static void EditerDefi() => DW_EditionDefi.enCoursDeditionDeDefi = true;

    /// <summary>What the group moderation screen (OM_ModerationGroupement, not in this repository) does before it opens the establishment choice
    /// to define the group's members: that group read from the server as the group under moderation, its moderation and the members' definition on.</summary>
    public static void ModererGroupement(int idGroupement)
    {
        InfoOM.groupementEnModeration = Lire<Groupement>("groupement", idGroupement.ToString()).Single();
        InfoOM.moderationGroupement = OM_ModerationGroupement.definitionModGroupe = true;
    }

    /// <summary>What the sign-up requests screen (OM_GestionInscription, not in this repository) does when a request is handled:
    /// the person who signed up read from the server as the request being handled.</summary>
    public static void TraiterDemandeInscription(int idUtilisateur) =>
        OM_GestionInscription.demandeInscriptionEnTraitement = Lire<Utilisateur>("utilisateur", idUtilisateur.ToString()).Single();

    /// <summary>What the problem list (not in this repository, beside the report's panel in OM_EditerSignalerProbleme) does when a report is picked:
    /// the reports, activities, users, establishments, forms, modules, usage types and themes that the panel and its "go to" buttons look up,
    /// read in the loaded scene through the project's reader, then the panel's init with the report, its activity and module, and its user.</summary>
    public static void OuvrirProbleme(int idProbleme)
    {
        SignalerProblemeEnJeu probleme = LireTout<SignalerProblemeEnJeu>("probleme_animation").FirstOrDefault(p => p.ID == idProbleme);
        AnimationAutomate animation = LireTout<AnimationAutomate>("anim_automate").FirstOrDefault(a => a.ID == probleme?.idAnimation);
        Utilisateur.listPreCharge = LireTout<Utilisateur>("utilisateur");
        Etablissement.listPreCharge = LireTout<Etablissement>("etablissement");
        FormulaireJeu.listPreCharge = LireTout<FormulaireJeu>("formulaire_jeu");
        ModuleJeu.listPreCharge = LireTout<ModuleJeu>("module_jeu");
        InfoPCA.listTypeUsage = TypeUsage.listPrecharge = LireTout<TypeUsage>("type_usage");
        FiltrerTheme.ListToutThemeBDD = LireTout<ThemeEnLigne>("themes");
        UnityEngine.Object.FindObjectOfType<OM_EditerSignalerProbleme>().init(probleme, animation,
            animation == null ? null : ModuleJeu.recupModulePrechargeVsIdFormulaire(animation.idFormulaire), Utilisateur.recupUtilisateurPrecharge(probleme?.idUtilisateur ?? -1));
        Tourner();
    }

    /// <summary>What the sign-up form (Mc_frmInscription, not in this repository) does before the terms (Mc_SignerCGS): the new user (no ID yet)
    /// with the first name, name and e-mail typed.</summary>
    public static void RemplirInscription(string prenom, string nom, string email) =>
        Utilisateur.utilisateurActuel = new Utilisateur { contact = new ContactUtilisateur { prenom = prenom, nom = nom, email = email } };

    /// <summary>What the sign-in screen's offline choice (not in this repository) does: no network, and the session begins offline.</summary>
    public static void HorsLigne()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        InfoMC.sessionHorsLigne = true;
    }

    /// <summary>Rows of a table read by id through the project's reader, as the screens that are not shipped read them.</summary>
    static System.Collections.Generic.List<T> Lire<T>(string table, string listId)
    {
        Moteur.Reinitialiser();
        LectureListBDD lecture = new GameObject("lecture").AddComponent<LectureListBDD>();
        lecture.StartCoroutine(lecture.lancerLecture(table, listId));
        Moteur.TournerJusquauRepos();
        return FonctionGeneral.recupListObjetApartirJson<T>(lecture.recupTableauJson());
    }

    /// <summary>A whole table read through the project's reader, beside the scene loaded if any.</summary>
    static System.Collections.Generic.List<T> LireTout<T>(string table)
    {
        LectureBDD lecture = new GameObject("lecture").AddComponent<LectureBDD>();
        lecture.StartCoroutine(lecture.lancerLecture(table));
        Moteur.TournerJusquauRepos();
        UnityEngine.Object.Destroy(lecture.gameObject);
        return FonctionGeneral.recupListObjetApartirJson<T>(lecture.recupTableauJson());
    }

    /// <summary>The N-th object ("nom#N", the first by default) named nom or ending its path in "/nom" ("parent/nom") that passes the test; inactive ones too when asked.</summary>
    static GameObject Trouver(string nom, Func<GameObject, bool> test, bool inactifs = false)
    {
        string[] parties = nom.Split('#');
        return Objets(inactifs).Where(g => (Chemin(g) == parties[0] || Chemin(g).EndsWith("/" + parties[0])) && test(g))
            .Skip(parties.Length > 1 ? int.Parse(parties[1]) - 1 : 0).FirstOrDefault();
    }

    static string Chemin(GameObject g) => g.transform.parent == null ? g.name : Chemin(g.transform.parent.gameObject) + "/" + g.name;

    public static DialogueModaleLauncher Dialogue() =>
        Objets().SelectMany(g => g.GetComponents<DialogueModaleLauncher>()).FirstOrDefault(d => d.estOuvert);

    static System.Collections.Generic.IEnumerable<GameObject> Objets(bool inactifs = false)
    {
        foreach (GameObject racine in Moteur.Racines)
            foreach (Transform t in racine.GetComponentsInChildren<Transform>(inactifs)) yield return t.gameObject;
    }

    /// <summary>What the screen shows: texts and fields of the active objects, and the open dialog.</summary>
    public static string Ecran()
    {
        var sb = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject g in Objets())
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                string ligne = c switch
                {
                    InputField i => "[" + g.name + "] " + i.text,
                    TMP_InputField i => "[" + g.name + "] " + i.text,
                    Toggle t => "[" + (t.isOn ? "x" : " ") + "] " + g.name,
                    Dropdown d => "[" + g.name + " v] " + (d.value < d.options.Count ? d.options[d.value].text : ""),
                    Text t when t.text != "" => g.name + ": " + t.text,
                    TMP_Text t when t.text != "" => g.name + ": " + t.text,
                    _ => null
                };
                if (ligne != null) sb.Append("  ").Append(ligne.Replace("\n", "\n    ")).Append('\n');
            }
        }
        DialogueModaleLauncher dialogue = Dialogue();
        if (dialogue != null)
            sb.Append("== Dialogue: ").Append(dialogue.message).Append("  ")
              .Append(string.Join(" ", dialogue.libellesBoutons.Select(l => "<" + l + ">"))).Append('\n');
        return sb.ToString();
    }

    static Hote() => Moteur.SceneChargee = Cabler;

    /// <summary>The wiring that the unshipped scene file holds and blank placeholders can't give, supplied when the scene loads. The classic loto's
    /// card screen: its script, named otherwise than the scene. The activity report:
    /// its title, its three stat buttons, its module toggle template ticked, and the five column sorters wired to their table's rows and row template.</summary>
    static void Cabler(GameObject racine)
    {
        if (racine.name == "LotoChoixParticipants") racine.AddComponent<ChoixCartonLotoClas>(); // the classic loto's card screen
        if (racine.GetComponents<Mc_GenererRapportDactivite>().FirstOrDefault() is not Mc_GenererRapportDactivite rapport) return;
        T Objet<T>(string nom, bool substitut = true) where T : Component
        {
            var g = new GameObject(nom) { substitut = substitut };
            g.transform.SetParent(racine.transform);
            return g.AddComponent<T>();
        }
        void Trieur<T>(Action<T> cablage) where T : Component => cablage(Objet<T>(typeof(T).Name, false));
        rapport.titreRapportActivite = new[] { Objet<Text>("titreRapportActivite") };
        rapport.boutonPourFiltrerStat = new[] { Objet<Button>("boutonPourFiltrerStat"), Objet<Button>("boutonPourFiltrerStat"), Objet<Button>("boutonPourFiltrerStat") };
        rapport.templateCheckModule.GetComponent<Toggle>().isOn = true;
        Trieur<Mc_classementEtablissementRapport>(t => { t.supportAfficheurEtablissement = rapport.supportStatParEtablissement; t.afficheurEtablissement = rapport.afficheurEtablissement; });
        Trieur<Mc_classementJeuxRapport>(t => { t.supportAfficheurJeux = rapport.supportStatParJeux; t.afficheurJeu = rapport.afficheurJeu; });
        Trieur<Mc_classementModuleRapport>(t => { t.supportAfficheurModules = rapport.supportStatParModule; t.afficheurModule = rapport.afficheurModule; });
        Trieur<Mc_classementSecteurRapport>(t => { t.supportAfficheurSecteur = rapport.supportStatParSecteur; t.afficheurSecteur = rapport.afficheurSecteur; });
        Trieur<Mc_classementUtilisationHistoriqueRapport>(t =>
            { t.supportAfficheurUtilisation = rapport.supportUilisationHistorique; t.afficheurUtilisation = rapport.afficheurUtilisationHistorique; });
    }
}
