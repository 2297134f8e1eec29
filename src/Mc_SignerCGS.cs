/*
 * Shows the latest active terms and records the user's acceptance. At start, it adds its database
 * helper components. It then displays CGS.dernierActif, first reading it from the server and
 * caching it if it is still null. Validating requires the terms toggle. A user whose ID is -1 goes
 * through sign-up: the account is created, then an open ticket is written. An existing user has
 * the signed version saved, then a closed signature ticket is written. In moderation or
 * group-admin mode, sign-up instead attaches the new user to the moderated establishment and fills
 * mailAenvoyer with a welcome text. State passes through the statics
 * Utilisateur.utilisateurActuel, CGS.dernierActif, InfoMC.retourServer and
 * InfoOM.etablissementEnModeration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mc_SignerCGS : MonoBehaviour
{
	public Text afficheNomCGS;
	public GameObject afficheurTextePage;
	public GameObject supportAfficheurTextePage;
	public Toggle tgAccepteCGS;
	public Toggle tgAccepteOffrePelradex;

	public GameObject objetBoutonValider;
	public GameObject objetBoutonRetour;
	public RectTransform rectViewPort;
	public DialogueModaleLauncher dialog;
	public PopupChargement popupChargement;
	public InputField mailAenvoyer;

	Mc_ModifierUtilisateurBDD modifUtilisateurBDD;

	private AjoutModifierTicketBDD ajouterTicketInscription;

	private Mc_ModifierUtilisateurBDD modifierUtilisateur;
	private Mc_ModifierMdpUtilisateurBDD modifierMdpUtilisateur;
	private Mc_MdpUtilisateurOublierBDD reinitMdpUtilisateurOublie;
	private Mc_CreerNouvelUtilisateurBDD inscrireUtilisateur;
	private Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;
	private void Awake()
	{
		// Template for one page of text; afficherCGSactif clones it once per page.
		afficheurTextePage.SetActive(false);
	}

	void Start()
	{
		// The welcome-text field stays hidden until an establishment update succeeds during a
		// moderation sign-up.
		mailAenvoyer.gameObject.SetActive(false);
		modifUtilisateurBDD = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();

		ajouterTicketInscription = gameObject.AddComponent<AjoutModifierTicketBDD>();

		modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
		modifierMdpUtilisateur = gameObject.AddComponent<Mc_ModifierMdpUtilisateurBDD>();
		reinitMdpUtilisateurOublie = gameObject.AddComponent<Mc_MdpUtilisateurOublierBDD>();
		ajoutModifEtablissementBDD = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
		inscrireUtilisateur = gameObject.AddComponent<Mc_CreerNouvelUtilisateurBDD>();

		tgAccepteCGS.isOn = false;
		// The terms toggle always starts unchecked, while the offer toggle is prefilled from the
		// user's stored choice.
		tgAccepteOffrePelradex.isOn = Utilisateur.utilisateurActuel.propoComPelradex;//pré rentré si la personne a déjà accepter les conditions 

		if (CGS.dernierActif != null)//il peut ne pas avoir récupérer les CGS côté serveur
		{ 
			StartCoroutine(afficherCGSactif());
		}
		else
		{
			StartCoroutine(lireCGSactif());
		}
	
		rectViewPort.sizeDelta = new Vector2(1, 1);
	}

	// Nothing has read the terms yet: the active ones of highest version are read here.
	IEnumerator lireCGSactif()
	{
		LectureBDD lectureCGS = gameObject.AddComponent<LectureBDD>();
		yield return StartCoroutine(lectureCGS.lancerLecture("cgs_pelradex", true));
		// The whole table is parsed into a list, and recupDernierActif picks one record from it;
		// if that gives null, nothing is displayed.
		CGS.dernierActif = CGS.recupDernierActif(FonctionGeneral.recupListObjetApartirJson<CGS>(lectureCGS.recupTableauJson()));
		if (CGS.dernierActif != null)
		{
			yield return StartCoroutine(afficherCGSactif());
		}
	}

	IEnumerator afficherCGSactif()
	{
		popupChargement.Open("Chargement CGS...");
		
		yield return null;
		afficheNomCGS.text = CGS.dernierActif.nom;

		// offsetPageTexte collects negative shifts, so each page moves down by the heights of all
		// earlier pages plus 25 for each of them.
		float offsetPageTexte = 0;
		float margeEntrePage = 25;
		for (int p = 0; p < CGS.dernierActif.listPages.Count; p ++)
		{
			GameObject tempAfficheurTextePage = Instantiate(afficheurTextePage, supportAfficheurTextePage.transform);
			tempAfficheurTextePage.SetActive(true);
			tempAfficheurTextePage.GetComponent<Text>().text = CGS.dernierActif.listPages[p];

			Vector3 posTemp = tempAfficheurTextePage.GetComponent<RectTransform>().localPosition;
			tempAfficheurTextePage.GetComponent<RectTransform>().localPosition = new Vector3(posTemp.x, posTemp.y + offsetPageTexte, posTemp.z);
			
			// The frame wait comes before sizeDelta.y is read, so any layout resizing of the new
			// text is reflected in the next offset.
			yield return null;
			// With pages 100 and 200 high, the first sits at offset 0 and the offset becomes -125;
			// the second sits at -125 and the offset becomes -350.
			offsetPageTexte += -(tempAfficheurTextePage.GetComponent<RectTransform>().sizeDelta.y + margeEntrePage);
		}

		Vector2 sizeDeltaTemp = supportAfficheurTextePage.GetComponent<RectTransform>().sizeDelta;
		// Subtracting the negative total makes the container taller: with -350, a height of 400
		// becomes 750.
		supportAfficheurTextePage.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDeltaTemp.x, sizeDeltaTemp.y - offsetPageTexte);

		popupChargement.ClosePanel();
	}

	// Update is called once per frame
	void Update()
	{
	}

	//clic le bouton "valider" initial , qui va modifier l'utilisateur puis enregistrer le ticket pour les admins
	public void clicValider()
	{
		if (tgAccepteCGS.isOn)
		{
			// ID -1 marks a user who has no database record yet.
			if (Utilisateur.utilisateurActuel.ID == -1)
			{
				StartCoroutine(gererInscription());
			} 
			else
			{
				StartCoroutine(enregistrementSignatureUtilisateur());
			} 

		}
		else
		{
			dialog.Open("Vous devez d'abord accepter les conditions générales de services.", delegate { ;});
		}
	}

	//clic le bouton "retour" du popup signer, amène à login
	public void clicRetour()
	{
		// A user who is not yet registered returns to the sign-up form; any other user goes to
		// login.
		if (Utilisateur.utilisateurActuel.ID == -1)
		{
			SceneControllerLauncher.loadByName ("Mc_frmInscription");
		}
		else
		{
			SceneControllerLauncher.loadByName ("Mc_Login");
		}
	}

	public void clicRetourModeration()
	{
		// Does nothing outside moderation and group-admin mode.
		if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
		{
			SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
		}
	}

	public void clicVoirCgsPDF()
	{
		if (CGS.dernierActif != null)
		{
			Application.OpenURL(CGS.dernierActif.lienPDF);
			dialog.OpenMessageOuvertureNavigateur();
		} 
		else
		{
			dialog.Open("Problème de récupération des CGS. Veuillez redémarrer Pelradex.", delegate { ; });
		}  
	}

	IEnumerator enregistrementSignatureUtilisateur()
	{
		popupChargement.Open();
		if (CGS.dernierActif != null)
		{
			// The signed version is the active terms' version; the partner offer is always set to
			// false.
			Utilisateur.utilisateurActuel.versionCgsSigne = CGS.dernierActif.version;
			Utilisateur.utilisateurActuel.propoComPelradex = tgAccepteOffrePelradex.isOn;
			Utilisateur.utilisateurActuel.propoComPartenaire = false;	// temporaire ? car on ne peux pas dire non 

			// The ticket and the scene change follow only when the server saved the signature.
			yield return modifUtilisateurBDD.envoyerModifUtilisateurBDD(Utilisateur.utilisateurActuel, "utilisateur");
			// Any reply other than this exact success text is a failure; this path closes the
			// popup itself because no scene change follows.
			if (modifUtilisateurBDD.retourServer != "modification réussie")
			{
				popupChargement.ClosePanel();
				dialog.Open("Problème d'enregistrement de la signature. Veuillez réessayer.", delegate { ; });
				yield break;
			}
			yield return StartCoroutine(genererTicketSignatureCGS());
			// The scene loads once the ticket coroutine ends; its reply is not checked.
			SceneControllerLauncher.loadByName ("ABO_AccueilBoiteOutil");
		} 
		else
		{
			popupChargement.ClosePanel();
			dialog.Open("Problème de récupération des CGS. Veuillez redémarrer Pelradex.", delegate { ; });
		}
		
	}

	IEnumerator genererTicketSignatureCGS()
	{
		//création de la note à laquelle répondre (en haut du tread)
		Ticket ticketSignatureCGS = new Ticket();
		// The note is the first entry of the ticket thread and carries the user's name, email and
		// establishment ID.
		NoteTicket noteTicket = new NoteTicket();
		noteTicket.date.mettreAaujourdhui();
		noteTicket.note = "Signature CGS '" + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + Utilisateur.utilisateurActuel.contact.email + ") '  (" + Utilisateur.utilisateurActuel.idEtablissement.ToString() + ")";
		noteTicket.idEmmetteur = Utilisateur.utilisateurActuel.ID;
		noteTicket.modeDeContact = "Appli Pelradex";
		noteTicket.privePelradex = true;
		ticketSignatureCGS.listNotes.Add(noteTicket);

		ticketSignatureCGS.idEtablissement = Utilisateur.utilisateurActuel.idEtablissement;
		ticketSignatureCGS.sujet = "Signature CGS: " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom;
		// Unlike the sign-up ticket, the signature ticket is created already closed.
		ticketSignatureCGS.ferme = true;
		ticketSignatureCGS.idUtilisateur = Utilisateur.utilisateurActuel.ID;
		ticketSignatureCGS.privePelradex = true;
		ticketSignatureCGS.idTypeTicket = 3;    //remonte tous niveaux + refus paiement
		ticketSignatureCGS.idContactPelradex = 8;
		ticketSignatureCGS.datePremiereEmission.mettreAaujourdhui();
		ticketSignatureCGS.dateDerniereEmission.mettreAaujourdhui();
		ticketSignatureCGS.dateEcheance.mettreAaujourdhui(1);  //échéance dans un jour

		yield return StartCoroutine(ajouterTicketInscription.ecrireDansBDD("tickets", ticketSignatureCGS, 0));
	}

	////////////////////////////// GERER INSCRIPTION DANS BDD ///////////////////////

	//le bouton "valider"
	IEnumerator gererInscription()
	{
		popupChargement.Open();
		yield return null;
		// In moderation, the new user joins the moderated establishment when that establishment
		// has a real ID.
		if (InfoOM.etablissementEnModeration != null && InfoOM.etablissementEnModeration.ID != -1)
		{
			Utilisateur.utilisateurActuel.idEtablissement = InfoOM.etablissementEnModeration.ID;
		}

		// The ticket is built while the user ID is still -1; the IDs are filled in once sign-up
		// has returned.
		Ticket ticketInscription = new Ticket();
		//création de la note à laquelle répondre (en haut du tread)
		NoteTicket noteTicket = new NoteTicket();
		noteTicket.date.mettreAaujourdhui();
		noteTicket.note = "Inscription : '" + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + Utilisateur.utilisateurActuel.contact.email +
			" / " + Utilisateur.utilisateurActuel.contact.telephone + ") ' " + Utilisateur.utilisateurActuel.contact.fonction + " (etablissement : " + Utilisateur.utilisateurActuel.idEtablissement.ToString() + ")";
		noteTicket.idEmmetteur = Utilisateur.utilisateurActuel.ID;
		noteTicket.modeDeContact = "Appli Pelradex";
		noteTicket.privePelradex = true;
		ticketInscription.listNotes.Add(noteTicket);

		ticketInscription.idEtablissement = Utilisateur.utilisateurActuel.idEtablissement;
		ticketInscription.sujet = "Inscription: " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom;
		ticketInscription.ferme = false;
		ticketInscription.idUtilisateur = Utilisateur.utilisateurActuel.ID;
		ticketInscription.privePelradex = true;
		ticketInscription.idTypeTicket = 3;    //remonte tous niveaux + refus paiement
		ticketInscription.idContactPelradex = 8;
		ticketInscription.datePremiereEmission.mettreAaujourdhui();
		ticketInscription.dateDerniereEmission.mettreAaujourdhui();
		ticketInscription.dateEcheance.mettreAaujourdhui(1);  //échéance dans un jour

		yield return StartCoroutine(InscriptionDansBdd());
		// The ticket is written only once the account exists, under its new ID.
		if (Utilisateur.utilisateurActuel.ID != -1)
		{
			// The chained assignment sets both the note's sender and the ticket's user; the note
			// is the same object already held in listNotes, so the ticket sees the change.
			noteTicket.idEmmetteur = ticketInscription.idUtilisateur = Utilisateur.utilisateurActuel.ID;
			yield return StartCoroutine(ajouterTicketInscription.ecrireDansBDD("tickets", ticketInscription, 0));
		}
		// Closed whatever the outcome; any dialog opened by InscriptionDansBdd stays open.
		popupChargement.ClosePanel();
	}

	//ne fonctionne pas en tant que prestataire qui abonne l'établissement car trop de changement les uns après les autres
	public IEnumerator InscriptionDansBdd()
	{
		// Both branches reset the signed version to 0 and the partner offer to false; they differ
		// only in the commercial offer, which comes from the toggle normally and is forced to
		// false in moderation.
		if (!InfoGeneral.enModeration)
		{
			Utilisateur.utilisateurActuel.versionCgsSigne = 0; //remise à 0 car on attends validation donc celle ci ou il se réconnecte plus tard avant d'être valider sera la version entrante 
			Utilisateur.utilisateurActuel.propoComPartenaire = false; // temporaire ? car on ne peux pas dire non 
			Utilisateur.utilisateurActuel.propoComPelradex = tgAccepteOffrePelradex.isOn;
		} else
		{
			Utilisateur.utilisateurActuel.versionCgsSigne = 0; //remise à 0 car on attends validation donc celle ci ou il se réconnecte plus tard avant d'être valider sera la version entrante 
			Utilisateur.utilisateurActuel.propoComPartenaire = false; // temporaire ? car on ne peux pas dire non 
			Utilisateur.utilisateurActuel.propoComPelradex = false;
		}
		yield return StartCoroutine(inscrireUtilisateur.envoyerUtilisateurBDD(Utilisateur.utilisateurActuel, "utilisateur"));
		// Cleared before the reply is checked, so that only a "mail existe" reply leaves a
		// message.
		InfoMC.emailExistDeja = "";
		// Success is recognised by "ID" at index 2 of the reply, as in a reply that starts {"ID":.
		// The reply is then parsed and replaces the current user, which gives it its new ID.
		if (InfoMC.retourServer.IndexOf("ID") == 2)
		{
			Utilisateur.utilisateurActuel = JsonUtility.FromJson<Utilisateur>(InfoMC.retourServer);
			if (!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours)
			{
				// send login
				Mc_ObjetLogin loginActuel = new Mc_ObjetLogin(Utilisateur.utilisateurActuel.contact.email, "", "");
				// Asks the server script to send the first-password email for this address, then
				// shows a dialog whose button opens the admin scene or the login scene.
				yield return StartCoroutine(reinitMdpUtilisateurOublie.envoyerEmailUtilisateur(loginActuel, InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/premierMdpBienvenueBDD.php"));
				if (Mc_AdminEtablissement.dansAdminEtablissement)
				{
					dialog.Open("Le nouveau compte a été créé, le mot de passe a été envoyé par email. Ce message peut mettre plusieurs minutes à arriver, pensez à vérifier les courriers indésirables.", delegate { SceneControllerLauncher.loadByName("Mc_AdminEtablissement"); }); ;
				}
				else
				{
					dialog.Open("Votre compte a été créé, vous pouvez maintenant vous connecter avec le mot de passe que vous avez reçu dans votre boîte email. Ce message peut mettre plusieurs minutes à arriver, pensez à vérifier vos courriers indésirables.", delegate { SceneControllerLauncher.loadByName("Mc_Login"); }); ;
				} 
			} 
			else 
			{
				// Started but not awaited, so gererInscription goes on to write the ticket and
				// close the popup while the establishment update runs.
				StartCoroutine(modifEtablissementEtAfficheMDP());
			}
		}
		else if (InfoMC.retourServer == "mail existe")
		{
			InfoMC.emailExistDeja = "Cet email est associé à un compte qui existe déjà.";
			dialog.Open("Cet email est associé à un compte qui existe déjà.", delegate { ;});
		}
		else
		{
			// The retry reruns the whole sign-up, so the ticket follows the account.
			dialog.Open("Nous avons rencontré un problème lors du traitement de votre demande.", delegate { StartCoroutine(gererInscription()); }, "Réessayer",delegate { ; }, "Annuler");
		}
	}

	IEnumerator modifEtablissementEtAfficheMDP()
	{
		// The new ID is added before sending the establishment, once only across retries.
		if (!InfoOM.etablissementEnModeration.listIdUtilisateur.Contains(Utilisateur.utilisateurActuel.ID))
			InfoOM.etablissementEnModeration.listIdUtilisateur.Add(Utilisateur.utilisateurActuel.ID);
		// Sends the whole establishment; on the reply "modifie" the welcome text, including the
		// temporary password, is shown for copying, and the open dialog is closed.
		yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(InfoOM.etablissementEnModeration, "etablissement"));
		if(InfoMC.retourServer == "modifie")
		{
			FonctionDebug.Log("etablissement modifie");
			mailAenvoyer.gameObject.SetActive(true);
			mailAenvoyer.text = "Bonjour "+ Utilisateur.utilisateurActuel.contact.prenom + " "+ Utilisateur.utilisateurActuel.contact.nom+ ",\n"
			+ "\n"
			+ "Suite à notre conversation, votre compte a bien été créé sur la plateforme Pelradex. Vous bénéficiez dès aujourd'hui d'une période d'essai de 30 jours sans engagement.\n"
			+ "Pour cela, téléchargez Pelradex sur : http://www.appli-animation.example/telecharger-application/\n"
			+ "\n"
			+ "Une fois téléchargé vous pourrez vous connecter avec votre email et votre mot de passe provisoire :\n"
			+ "- email : " + Utilisateur.utilisateurActuel.contact.email + "\n"
			+ "- mot de passe : " + Utilisateur.utilisateurActuel.contact.motDePasse + "\n"
			+ "À la première connexion vous serez amené à modifier votre mot de passe et à accepter les conditions générales d'utilisation.\n"
			+ "\n"
			+ "Si vous désirez plus d'information, vous pouvez visiter notre site internet http://www.appli-animation.example ou répondre directement à cet e-mail.\n"
			+ "\n"
			+ "Bien cordialement,";
			dialog.ClosePanel();
		}
		else
		{
			// A retry reruns only the establishment update, not the account creation.
			dialog.Open("Impossible de modifier l'établissement...", delegate { StartCoroutine(modifEtablissementEtAfficheMDP()); }, "Réessayer", delegate { ; }, "Annuler");
		}
	}
}
