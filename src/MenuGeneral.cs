/*
 * Drives the main navigation menu. Start hides the detail panels, then either hides the whole menu
 * in moderation or group-admin sessions, or shows the user name and locks the section whose scene
 * is open. Scene changes pass through verifELancerScene, which blocks most scenes when offline and
 * offers to save first while a creation scene is open. Saving uses the PCA_EnregistrementAnimation
 * component that Start adds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;  
using UnityEngine.Events;

  
public class MenuGeneral : MonoBehaviour {
	public Text afficheNomUser;
	public GameObject ensembleBaseMenu;
	public GameObject[] ensembleDetailMenu;
	public GameObject espaceUtilisateur;
	public GameObject jouer;
	public GameObject choisir;
	public GameObject creer;
	public GameObject aide;
	/// <summary>
	/// Section locked by rendreTableauBoutonInactif. The detail toggles dereference it, so it must
	/// be set first, and that only happens when one of the listed scenes is open.
	/// </summary>
	private GameObject etapeActuel = null;
	/// <summary>
	/// When true the base menu stays visible; when false it shows only while the details are open.
	/// </summary>
	public  bool menuNormalPasReduit = false;
	public DialogueModaleLauncher Dialog;
	public GameObject tutoImage;

	private PCA_EnregistrementAnimation enregistrerProjetAnimation;
	

	// Use this for initialization
	void Start () {
		// Falls back to the scene object tagged DialogModale when no dialog was assigned.
		if (Dialog == null) {
			Dialog = GameObject.FindGameObjectWithTag ("DialogModale").GetComponent<DialogueModaleLauncher>();
		}
		
		enregistrerProjetAnimation = this.gameObject.AddComponent<PCA_EnregistrementAnimation>();

		for (int i = 0; i < ensembleDetailMenu.Length; i++) {
			ensembleDetailMenu [i].gameObject.SetActive (false);


		}

		if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours){

			this.gameObject.SetActive (false);

		} else {
		
			// With no tutorial image, clicAide has nothing to show, so its button is hidden.
			if (tutoImage == null) {
				aide.gameObject.SetActive (false);
			}
			if (menuNormalPasReduit) {
				ensembleBaseMenu.SetActive (true);
			} else {
				ensembleBaseMenu.SetActive (false);
			}

			if (InfoMC.sessionHorsLigne) {
				afficheNomUser.text = "Hors ligne";
			} else {
				afficheNomUser.text = Utilisateur.utilisateurActuel.contact.recupNomTexte ();
			}


			afficherEtapeActuel ();


		}
	}

	/// <summary>
	/// Checks scenes in this order and locks only the first matching section; with PCA_Finalisation
	/// open, for example, the create section is locked.
	/// </summary>
	private void afficherEtapeActuel(){
		if (SceneControllerLauncher.isSceneOpen ("Eu_EspaceAnimation")) {
			rendreTableauBoutonInactif (jouer);
		}else if (SceneControllerLauncher.isSceneOpen ("Ca_Catalogue")) {
			rendreTableauBoutonInactif (choisir);
		}else if (SceneControllerLauncher.isSceneOpen ("PCA_EspaceProjet") || 
			SceneControllerLauncher.isSceneOpen ("PCA_ChoixModule")|| 
			SceneControllerLauncher.isSceneOpen ("PCA_CreationAnimation")|| 
			SceneControllerLauncher.isSceneOpen ("PCA_CreationQuestion")|| 
			SceneControllerLauncher.isSceneOpen ("PCA_Finalisation")) {
			rendreTableauBoutonInactif (creer);
		}else if (SceneControllerLauncher.isSceneOpen ("Mc_espacepersonnel") || 
			SceneControllerLauncher.isSceneOpen ("Mc_AdminEtablissement") || 
			SceneControllerLauncher.isSceneOpen ("Mc_ModifierMDP")) {
			rendreTableauBoutonInactif (espaceUtilisateur);
		}
	}

	/// <summary>
	/// Expects children named BtnBase, which holds a selection child, and BtnDetail; the selection
	/// mark shows which section is current.
	/// </summary>
	private void rendreTableauBoutonInactif(GameObject inGameObject){
		etapeActuel = inGameObject;
		inGameObject.transform.Find ("BtnBase").GetComponent<Button> ().interactable = false;
		inGameObject.transform.Find ("BtnBase").Find ("selection").gameObject.SetActive (true);
		inGameObject.transform.Find ("BtnDetail").GetComponent<Button> ().interactable = false;
	}

	// Update is called once per frame
	void Update () {
	}

	public void clicChoisir(){
		InfoCA.dansHistorique = false;
		EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
		verifELancerScene ("Ca_Catalogue");
	}

	/// <summary>
	/// Same path as clicChoisir, but sets afficherAnimationDejaTelechargee to true.
	/// Eu_EspaceAnimation is the one scene verifELancerScene lets through offline.
	/// </summary>
	public void clicJouer(){
		InfoCA.dansHistorique = false;
		EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = true;
		verifELancerScene ("Eu_EspaceAnimation");
	}

	/// <summary>
	/// Starts a fresh project owned by the current user. It is tied to the current group only when
	/// that group has exclusive contents; otherwise the group ID is -1.
	/// </summary>
	public void clicCreer(){
		InfoPCA.animationEnCoursDeCreation = new AnimationAutomate ();
		InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;
		if (Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus == true) {
			InfoPCA.animationEnCoursDeCreation.idGroupement = Groupement.groupementActuel.ID;
		} else {
			InfoPCA.animationEnCoursDeCreation.idGroupement = -1;
		}
		verifELancerScene ("PCA_EspaceProjet");
	}

	public void clicIconeUtilisateur(){
		verifELancerScene ("ABO_AccueilBoiteOutil",true);
	}

	public void clicAide(){
		if (tutoImage != null) {
			tutoImage.SetActive (true);
		}
	}

	public void clicEnvelop(){
		verifELancerScene ("Ti_Aide");
	}

	public void clicQuitter(){
		Dialog.Open ("Etes-vous certain de vouloir quitter l'application?", () => {
			Application.Quit();
		},"Oui", () => {

		},"Non");
	}

	/// <summary>
	/// Shows every detail panel and hides the current section's selection mark; clicCacherDetail
	/// reverses both.
	/// </summary>
	public void clicAfficherDetail(){
		for (int i = 0; i < ensembleDetailMenu.Length; i++) {
			ensembleDetailMenu [i].gameObject.SetActive (true);
		}
		etapeActuel.transform.Find ("BtnBase").Find ("selection").gameObject.SetActive (false);
		if (!menuNormalPasReduit) {
			ensembleBaseMenu.gameObject.SetActive (true);
		}
	}

	public void clicCacherDetail(){
		for (int i = 0; i < ensembleDetailMenu.Length; i++) {
			ensembleDetailMenu [i].gameObject.SetActive (false);
		}
		etapeActuel.transform.Find ("BtnBase").Find ("selection").gameObject.SetActive (true);
		if (!menuNormalPasReduit) {
			ensembleBaseMenu.SetActive (false);
		}
	}

	/// <summary>
	/// Passing true skips the offline check. Otherwise, in an offline session or with no
	/// connection, any scene except Eu_EspaceAnimation is replaced by a prompt to open Mc_Login.
	/// Then, outside moderation and group-admin sessions, leaving a creation, question or
	/// finalisation scene asks the user: Yes saves and then goes, No goes without saving, Cancel
	/// stays.
	/// </summary>
	public void verifELancerScene(string inNomScene, bool inLancerMemeHorsLigne = false){
		if (!inLancerMemeHorsLigne) {
			if (InfoMC.sessionHorsLigne || !FonctionGeneral.CheckForInternetConnection ()) {
				if (inNomScene != "Eu_EspaceAnimation") {
					Dialog.Open ("Impossible d'accéder à cette fonctionnalité hors-ligne. Souhaitez-vous vous connecter ?", () => {
						SceneControllerLauncher.loadByName ("Mc_Login");
					},"Oui", () => {
		
					},"Non");
					return;
				}
			}
		}

		if( !InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours ){
			if (SceneControllerLauncher.isSceneOpen ("PCA_CreationAnimation") || 
				SceneControllerLauncher.isSceneOpen ("PCA_CreationQuestion") || 
				SceneControllerLauncher.isSceneOpen ("PCA_Finalisation")) {
				Dialog.Open ("Voulez-vous sauvegarder votre projet avant de quitter?", () => {
					StartCoroutine (saveProjetAnimation (inNomScene));
				},"Oui", () => {
					SceneControllerLauncher.loadByName (inNomScene);
				},"Non", () => {
		
				},"Annuler",false);
				return;

			}
		}

		SceneControllerLauncher.loadByName (inNomScene);



 	}

	/// <summary>
	/// Shows a progress message, sets the project's moderation state, clears its moderator and
	/// raises enregistrementProjet, then waits on the upload, which receives both the target scene
	/// and the dialog.
	/// </summary>
	public IEnumerator saveProjetAnimation(string inNomScene){

		Dialog.Open ("Sauvegarde de l'animation en cours...");

		InfoPCA.animationEnCoursDeCreation.setEtatModeration (14);

		InfoPCA.animationEnCoursDeCreation.idModerateur = -1;

		InfoPCA.enregistrementProjet = true;
		yield return StartCoroutine (enregistrerProjetAnimation.uploadAnimationAutomate (inNomScene,Dialog));
	}
}
