// The start: server stand-in, then a scene, then each further argument as a person's action; prints the screen each time.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string donnees = Environment.GetEnvironmentVariable("DONNEES_SERVEUR") ?? Path.Combine(Path.GetTempPath(), "donnees-serveur");
        Directory.CreateDirectory(donnees);
        Hote.Demarrer(donnees);
        // HORS_RESEAU=1: no network, an offline session as the sign-in screen's offline choice
        if (Environment.GetEnvironmentVariable("HORS_RESEAU") == "1") Hote.HorsLigne();
        int i = 0;
        if (args.Length > 1 && args[0] == "--utilisateur")
        {
            Hote.Connecter(args[1], Environment.GetEnvironmentVariable("MODERATION") != "0"); // MODERATION=0: a team member outside moderation
            Console.WriteLine("-- connecté : " + args[1] + (InfoGeneral.enModeration ? " (moderation)" : ""));
            i = 2;
        }
        if (args.Length <= i) { Console.WriteLine("usage: exemple [--utilisateur EMAIL] SCENE [action ...]"); return; }
        // ANIMATION (an id in anim_automate) and EQUIPES ("A,B"): the animation to play, as chosen in the catalogue
        string animation = Environment.GetEnvironmentVariable("ANIMATION");
        if (!string.IsNullOrEmpty(animation))
            Hote.Jouer(int.Parse(animation), (Environment.GetEnvironmentVariable("EQUIPES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
        // FORMULAIRE (an id in formulaire_jeu): the form whose tile is clicked in the module picker, before the activity editor (PCA_CreationAnimation)
        string formulaire = Environment.GetEnvironmentVariable("FORMULAIRE");
        if (!string.IsNullOrEmpty(formulaire) && !Hote.ChoisirFormulaire(int.Parse(formulaire)))
        {
            Console.Write(Hote.Ecran());
            Console.WriteLine("-- la tuile du formulaire " + formulaire + " est verrouillée : le clic est refusé");
            Environment.Exit(0);
        }
        // CGS (an id in cgs_pelradex): the terms chosen in the terms list, before their editor (ECGS_EditeurCGS)
        string cgs = Environment.GetEnvironmentVariable("CGS");
        if (!string.IsNullOrEmpty(cgs))
            Hote.ChoisirCGS(int.Parse(cgs));
        // ADMIN_GROUPEMENT=1: the signed-in user administers his establishment's group, as entered from the group administration home, his establishment picked there
        if (Environment.GetEnvironmentVariable("ADMIN_GROUPEMENT") == "1")
            Hote.AdministrerGroupement();
        // DEFI=1: a challenge is being edited, as its editor (DW_EditionDefi) marks it before it opens the establishment choice
        if (Environment.GetEnvironmentVariable("DEFI") == "1")
            Hote.EditerDefi();
        // GROUPEMENT_MODERE (an id in groupement): the group whose members the group moderation screen (OM_ModerationGroupement) defines in the establishment choice
        string groupementModere = Environment.GetEnvironmentVariable("GROUPEMENT_MODERE");
        if (!string.IsNullOrEmpty(groupementModere))
            Hote.ModererGroupement(int.Parse(groupementModere));
        // DEMANDE_INSCRIPTION (an id in utilisateur): the person whose sign-up request is being handled (OM_GestionInscription)
        string demande = Environment.GetEnvironmentVariable("DEMANDE_INSCRIPTION");
        if (!string.IsNullOrEmpty(demande))
            Hote.TraiterDemandeInscription(int.Parse(demande));
        // SON (the ID of a sound of the sound library): the sound being edited there, before its link to a jukebox title (BS_lienAvecJukebox)
        string son = Environment.GetEnvironmentVariable("SON");
        if (!string.IsNullOrEmpty(son))
            BS_lienAvecJukebox.idDonneeSonEnEdition = int.Parse(son);
        // INSCRIPTION ("Prénom,Nom,email"): the new user filled by the sign-up form, before the terms to sign (Mc_SignerCGS)
        string[] inscription = (Environment.GetEnvironmentVariable("INSCRIPTION") ?? "").Split(',');
        if (inscription.Length == 3)
            Hote.RemplirInscription(inscription[0], inscription[1], inscription[2]);
        Hote.Charger(args[i]);
        // PROBLEME (an id in probleme_animation): the report picked in the problem list, opened in its panel (OM_EditerSignalerProbleme)
        string probleme = Environment.GetEnvironmentVariable("PROBLEME");
        if (!string.IsNullOrEmpty(probleme))
            Hote.OuvrirProbleme(int.Parse(probleme));
        Console.Write(Hote.Ecran());
        foreach (string action in args[(i + 1)..])
        {
            Console.WriteLine("-- " + action);
            try { Hote.Agir(action); }
            catch (InvalidOperationException e) { Console.WriteLine("-- " + e.Message); }
            Console.Write(Hote.Ecran());
            if (UnityEngine.Application.QuitDemande) { Console.WriteLine("-- l'application se ferme"); break; }
        }
        Environment.Exit(0);
    }
}
