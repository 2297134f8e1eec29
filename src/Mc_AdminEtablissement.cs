/*
 * Lists the users attached to Etablissement.etablissementActuel and lets an admin attach another
 * existing user by email. Awake adds the database helper components and opens the loading popup.
 * Start then launches lireUtilisateurEtAfficher, which reads the users, builds one row per user
 * and prunes the establishment's id list. Inviting goes from clicCommencerInvitation to
 * clicInviterEmail, which starts rechercheEmailEtProposeCreation to look up the address and
 * compare establishment levels. On confirmation, ajoutUtilisateurAetablissement writes the user,
 * then the establishment, and reloads the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class Mc_AdminEtablissement : MonoBehaviour
{
    /// <summary>
    /// Parent transform under which afficheUtilisateur instantiates one row per loaded user.
    /// </summary>
    public GameObject supportUtilisateur;

    private List<Utilisateur> listUtilisateurEtablissement = new List<Utilisateur>();

    private LectureListVsIdEtablissementBDD lectureListUtilisateurEtablissementBDD;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public GameObject formulaireInvitation;
    public InputField entrerEmail;

    public GameObject boutonRapportActivite;

    /// <summary>
    /// Static, so it outlives the scene change. Awake resets it to false, and it is set to true
    /// only just before the invitation flow loads the sign-up scene.
    /// </summary>
    public static bool dansAdminEtablissement = false;

    Mc_RecupUtilisateurVsEmail recupUtilisateurAvecMail;
    Mc_ModifierUtilisateurBDD modifierUtilisateur;
    Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;
    LectureListBDD lireEtablissement;

    /// <summary>
    /// Holds the user found by email in rechercheEmailEtProposeCreation.
    /// ajoutUtilisateurAetablissement later edits and sends this same object, including on each
    /// retry.
    /// </summary>
    Utilisateur utilisateurAajouter;

    void Awake()
    {
        // The activity report button appears only in moderation or while a group admin is
        // browsing. clicRetour branches on the same two flags.
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            boutonRapportActivite.SetActive(true);
        }
        else
        {
            boutonRapportActivite.SetActive(false);
        }
        dansAdminEtablissement = false;

        // Opened here and closed at the end of lireUtilisateurEtAfficher, whether or not the read
        // succeeded.
        popupChargement.Open("Chargement des utilisateurs en cours...");


        // The helpers are added as components at runtime so their coroutines run on this object.
        // Each one exposes its result in its own field, which is read after the yield.
        lectureListUtilisateurEtablissementBDD = gameObject.AddComponent<LectureListVsIdEtablissementBDD>();
        recupUtilisateurAvecMail = gameObject.AddComponent<Mc_RecupUtilisateurVsEmail>();
        modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
        ajoutModifEtablissementBDD = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
        lireEtablissement = gameObject.AddComponent<LectureListBDD>();
    }
    void Start()
    {
        
        formulaireInvitation.SetActive(false);
        // Hides the invitation form first, then starts the read. Awake has already created the
        // reader component this coroutine needs.
        StartCoroutine(lireUtilisateurEtAfficher());
    }


    void Update()
    {
        
    }






    IEnumerator lireUtilisateurEtAfficher()
    {

        bool erreurLectureUtilisateur = false;

        // Waits for the read of the "utilisateur" table filtered on the current establishment's ID
        // before its JSON array is parsed.
        yield return StartCoroutine(lectureListUtilisateurEtablissementBDD.lancerLecture("utilisateur", Etablissement.etablissementActuel.ID));

        try
        {
            listUtilisateurEtablissement = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(lectureListUtilisateurEtablissementBDD.recupTableauJson());
            // Indexing the first entry makes an empty result throw. An establishment with no users
            // therefore takes the same path as a failed parse and gets the retry dialog.
            FonctionDebug.Log(listUtilisateurEtablissement[0].contact.nom);

        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            erreurLectureUtilisateur = true;
        }

        if (!erreurLectureUtilisateur)
        {
            afficheListUtilisateur(listUtilisateurEtablissement);

            // Removes from listIdUtilisateur every id with no matching loaded user. The i--
            // re-checks the index that RemoveAt just shifted the next id into. Example: with ids
            // [4, 7, 9] and no user 7, index 1 is removed and 9 is then checked at index 1.
            for(int i = 0; i < Etablissement.etablissementActuel.listIdUtilisateur.Count; i++)
            {
                if(Utilisateur.recupUtilisateurAvecId(Etablissement.etablissementActuel.listIdUtilisateur[i], listUtilisateurEtablissement) == null)
                {
                    Etablissement.etablissementActuel.listIdUtilisateur.RemoveAt(i);
                    i--;
                }
            }
        }
        else
        {
            // Retry restarts this whole coroutine; Cancel does nothing and leaves the list empty.
            dialog.Open("Aucun utilisateur dans l'établissement.", delegate { StartCoroutine(lireUtilisateurEtAfficher()); }, "Réessayer", delegate {  }, "Annuler");
        }

        popupChargement.ClosePanel();
    }

    

    


    public void clicRetour()
    {
        // Moderators and group admins return to the establishment moderation scene; everyone else
        // returns to their personal space.
        if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
        }
        else
        {
            SceneControllerLauncher.loadByName("Mc_espacepersonnel");
        }
        
    }

    public void clicRapportActivite()
    {
        // Clears any earlier report selection and makes the establishment under moderation current
        // before the report scene loads.
        Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
        Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
        SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
    }
    

    public void clicCommencerInvitation()
    {
        // Establishments at level 10001 or higher are refused unless estDevPelradex() returns true.
        // The same check guards clicInviterEmail.
        if (Etablissement.etablissementActuel.niveauUtilisateur() < 10001 || AccesAppli.estDevPelradex())
        {
            FonctionDebug.Log("clic commencer invitation");
            // InfoMC.ETABLISSEMENT is set here and again by the sign-up delegate before that scene
            // loads.
            InfoMC.ETABLISSEMENT = Etablissement.etablissementActuel;
            formulaireInvitation.SetActive(true);

            // When a sign-up request is being handled and its ID is not -1, the request's email is
            // prefilled into the field.
            if(OM_GestionInscription.demandeInscriptionEnTraitement != null)
            {
                if(OM_GestionInscription.demandeInscriptionEnTraitement.ID != -1)
                {
                    entrerEmail.text = OM_GestionInscription.demandeInscriptionEnTraitement.contact.email;
                }
            }
        }
        else
        {
            dialog.Open("Vous n'avez pas le droit de modifier des etablissements administrateurs de Pelradex", delegate { });
        }
    }
    public void clicInviterEmail()
    {
        if (Etablissement.etablissementActuel.niveauUtilisateur() < 10001 || AccesAppli.estDevPelradex())
        {

            // An empty field stops here with a prompt, and no lookup request is sent.
            if (entrerEmail.text == "")
            {
                dialog.Open("Veuillez entrer l'email de la personne que vous souhaitez inviter.", delegate { });
                return;
            }
            StartCoroutine(rechercheEmailEtProposeCreation());


        }
        else
        {
            dialog.Open("Vous n'avez pas le droit de modifier des etablissements administrateurs de Pelradex", delegate { });
        }
    }

    void afficheListUtilisateur(List<Utilisateur> inListUtilisateur)
    {
        for(int i = 0; i < inListUtilisateur.Count; i++)
        {
            afficheUtilisateur(inListUtilisateur[i]);
        }
    }

    void afficheUtilisateur(Utilisateur inUtilisateur)
    {
        // Loads the row prefab from Resources for every user and parents it under
        // supportUtilisateur. init receives the user plus the shared dialog and loading popup.
        GameObject afficheur = Instantiate(Resources.Load("Mc_AfficheurUtilisateurVisu",typeof(GameObject)), supportUtilisateur.transform)as GameObject;
        afficheur.GetComponent<Mc_AfficheurUtilisateurVisu>().init(inUtilisateur, dialog, popupChargement);
    }

    IEnumerator rechercheEmailEtProposeCreation()
    {
        
        bool utilisateurTrouve = true;
        // Yields the lookup's enumerator directly, so Unity runs it as a nested coroutine and
        // resumes here when it ends. Its reply is then read from retourServer.
        yield return recupUtilisateurAvecMail.envoyerEmailUtilisateur(entrerEmail.text, "utilisateur");

        try
        {
            // A reply that is not a user JSON object makes FromJson throw, and that is handled as
            // "no account with this email".
            utilisateurAajouter = JsonUtility.FromJson<Utilisateur>(recupUtilisateurAvecMail.retourServer);
            FonctionDebug.Log( utilisateurAajouter.ID.ToString());
        }
        catch (Exception)
        {
            utilisateurTrouve = false;

            // Account creation is offered only to moderators, or to group admins whose group has
            // creationComptePossible set. Everyone else is told the person must sign up first.
            if(InfoGeneral.enModeration ||( AG_AccueilAdminGroupement.adminGroupementEnCours && Groupement.groupementActuel.creationComptePossible))
            {
                dialog.Open(entrerEmail.text+ " n'utilise pas encore Pelradex", delegate { dansAdminEtablissement = true; InfoMC.ETABLISSEMENT = Etablissement.etablissementActuel; SceneControllerLauncher.loadByName("Mc_frmInscription"); }, "Créer le compte", delegate { formulaireInvitation.SetActive(false); }, "Annuler");
            }
            else
            {
                dialog.Open(entrerEmail.text + " n'utilise pas encore Pelradex.\nIl faut d'abord que la personne s'inscrive sur l'application Pelradex.", delegate { });
            }

            


        }
        if (utilisateurTrouve)
        {
            // Reads the found user's own establishment so its level can be compared with the
            // current one.
            yield return StartCoroutine(lireEtablissement.lancerLecture("etablissement", utilisateurAajouter.idEtablissement.ToString(), true, ""));
            Etablissement etablissementTemp;
            try
            {
                // Takes the first result row. Reading raisonSocial also makes a null entry throw,
                // so any unreadable result falls back to a new Etablissement.
                etablissementTemp = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lireEtablissement.recupTableauJson())[0];
                string tempRaison = etablissementTemp.raisonSocial;
            }
            catch (Exception)
            {
                etablissementTemp = new Etablissement();
            }

            //Si l'établissement de l'admin est inférieur ou égal à l'établissement de la personne on ne permet pas de la modifier
            if(!InfoGeneral.enModeration && etablissementTemp.ID!= -1 && etablissementTemp.niveauUtilisateur() >= Etablissement.etablissementActuel.niveauUtilisateur())
            {
                dialog.Open(utilisateurAajouter.contact.email + " a déjà un établissement apportant autant ou plus d'avantages que le votre.\n\nVous pouvez demander à Pelradex d'effectuer cette opération.", delegate { Ti_VoirTicketCompte.poserQuestionAwivy = true; SceneControllerLauncher.loadByName("Ti_VoirTicketCompte"); }, "Contacter Pelradex", delegate { formulaireInvitation.SetActive(false); }, "Annuler");
            }
            else if(etablissementTemp.niveauUtilisateur() < 10001 || AccesAppli.estDevPelradex())
            {
                // Reached only when the user's own establishment is below 10001 or
                // estDevPelradex() is true. Confirm starts ajoutUtilisateurAetablissement; Cancel
                // hides the form.
                dialog.Open(utilisateurAajouter.contact.email + " va être ajouté dans votre établissement", delegate { StartCoroutine(ajoutUtilisateurAetablissement()); }, "Confirmer", delegate { formulaireInvitation.SetActive(false); }, "Annuler");
            }
            else
            {
                dialog.Open("Vous n'avez pas le droit de modifier le compte d'un administrateur de Pelradex", delegate { });
            }
            
        }
    }

    IEnumerator ajoutUtilisateurAetablissement()
    {
        bool erreurModifBDD = false;
        // Points the user at the current establishment before sending. A retry repeats this step
        // harmlessly.
        utilisateurAajouter.idEtablissement = Etablissement.etablissementActuel.ID;
        yield return StartCoroutine(modifierUtilisateur.envoyerModifUtilisateurBDD(utilisateurAajouter, "utilisateur"));

        // Success is recognised only by this exact reply string; any other reply counts as a
        // failure.
        if(modifierUtilisateur.retourServer != "modification réussie")
        {
            erreurModifBDD = true;
        }
        else
        {
            // Keeps the preloaded user cache in step with the database: unknown users are added
            // and known ones are updated.
            if (Utilisateur.recupUtilisateurPrecharge(utilisateurAajouter.ID) == null)
            {
                Utilisateur.ajoutNewUtilisateur(utilisateurAajouter);
            }
            else
            {
                Utilisateur.updateUtilisateurPrecharge(utilisateurAajouter);
            }
        }

        if (!erreurModifBDD)
        {
            // The Contains check keeps the id list free of duplicates when the user already
            // belonged here or the step is retried.
            if (!Etablissement.etablissementActuel.listIdUtilisateur.Contains(utilisateurAajouter.ID))
            {
                Etablissement.etablissementActuel.listIdUtilisateur.Add(utilisateurAajouter.ID);
            }
            

            // Saves the establishment with its updated id list. The outcome is then read from
            // InfoMC.retourServer, not from the helper component.
            yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(Etablissement.etablissementActuel, "etablissement"));

            if (InfoMC.retourServer == "modifie")
            {
                if (Utilisateur.recupUtilisateurPrecharge(utilisateurAajouter.ID) == null)
                {
                    Utilisateur.ajoutNewUtilisateur(utilisateurAajouter);
                }

                // Reloading this scene rebuilds the list through the normal read, so the new user
                // shows up.
                SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
            }
            else
            {
                // Retry reruns the whole coroutine, so the user update is sent again before the
                // establishment.
                dialog.Open("Impossible de modifier l'établissement.", delegate { StartCoroutine(ajoutUtilisateurAetablissement()); }, "Réessayer", delegate { popupChargement.ClosePanel(); }, "Annuler");
            }
        }
        else
        {
            dialog.Open("Impossible de modifier l'utilisateur.", delegate { StartCoroutine(ajoutUtilisateurAetablissement()); }, "Réessayer", delegate { popupChargement.ClosePanel(); }, "Annuler");
        }
    }


}
