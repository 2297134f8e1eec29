using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Opens a link in the browser, or e-mails it when an address is given.
/// </summary>
public class OuvirOuEnvoyerLien : MonoBehaviour {

	DialogueModaleLauncher dialog;

	void Start () {
	}
	
	void Update () {
	}

	// inlien : le lien a ouvir, inDialogue le dialogueModale, inMail le mail de l'utilisateur pour envoyer un mail,  inSujet le sujet du mail
	public void init(string inLien, DialogueModaleLauncher inDialog, string inMail = "", string inSujet = "")
	{
		dialog = inDialog;
		if (inMail == "") {
			FonctionDebug.Log ("ouverture lien");
			StartCoroutine (ouvrirLienNavigateur (inLien));
		} else {
			FonctionDebug.Log ("Envoi email");
			StartCoroutine (envoyerEmail (inMail, "contact@studio-mail.example", inSujet, inLien));
		}
	}

	// inlien : le lien que l'on envoi
	IEnumerator ouvrirLienNavigateur(string inLien)
	{
		// Each yield lets the dialog render before the next step blocks the main thread.
		yield return null;

		dialog.Open ("Ouverture du document en cours...", delegate {});
		yield return null;
		Application.OpenURL (inLien);
		yield return null;

		dialog.OpenMessageOuvertureNavigateur ();

	}

	IEnumerator envoyerEmail(string inEmailClient, string inEmailPelradex, string inSujet, string inMessage)
	{

		yield return 0;

		dialog.Open ("Envoi de l'email en cours...");
		yield return 0;
		// The mail component is added to this GameObject for this send, then removed.
		envoyerEmailBDD scriptEnvoiMail = gameObject.AddComponent<envoyerEmailBDD> ();

		yield return 0;
		// ENVOI EMAIL
		yield return StartCoroutine (scriptEnvoiMail.envoyerEmailDemandeDocument (inEmailClient, inEmailPelradex, inSujet, inMessage));
		Destroy (scriptEnvoiMail);

		// message d'envoi, ou d'échec
		if (!scriptEnvoiMail.envoiOK) {
			dialog.Open ("L'email n'a pas pu être envoyé sur "+inEmailClient+".", delegate {});
			yield break;
		}
		dialog.Open ("L'email a été envoyé sur "+inEmailClient+"\nCe mail peut mettre quelques minutes à arriver (il peut aussi être bloqué par le parefeu de votre résidence).", delegate {});

	}
}
