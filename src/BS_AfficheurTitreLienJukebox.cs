using Michsky.DreamOS;
using Michsky.UI.Dark;
using OpenAI;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Net.NetworkInformation;




using Michsky.MUIP;
using TMPro;
using ICSharpCode.SharpZipLib;


public class BS_AfficheurTitreLienJukebox : MonoBehaviour {
	/// <summary>
	/// Classe attachée à l'objet instancier et en charge d'afficher le nom d'un Titre de la liste Google Sheet avec le nom des artistes associés
	/// l'objet est aussi clickable pour relier la donnée son en cours à ce titre
	/// </summary>

	public Text affichageNomTitre;
    public Text affichageArtistes;


    //locales
    private QuestionEnLigne localTitre;

   
    private DialogueModaleLauncher dialog;
    BS_lienAvecJukebox scriptLienJukebox;






    // Start is called before the first frame update
    void Start()
    {
	}

	// Update is called once per frame
	void Update()
    {
	}



	#region Methodes publiques


	/// <summary>
	/// Must be called right after instantiation, before any click, to fill the fields and both
	/// labels.
	/// </summary>
	public void init(QuestionEnLigne inTitre, DialogueModaleLauncher inDialog, BS_lienAvecJukebox inScriptLienJukebox) {
		//chargement des élements
		localTitre = inTitre;

		dialog = inDialog;
		scriptLienJukebox = inScriptLienJukebox;

		//affichage Texte

		affichageNomTitre.text = inTitre.recupQuestionTexte();
		affichageArtistes.text = inTitre.recupArtisteTitre();


	}


	/// <summary>
	/// Click handler for the entry. It needs init to have run first, since localTitre, dialog and
	/// scriptLienJukebox are only set there. Only the first element of question is checked.
	/// </summary>
	public void clicTitre() {
		//vérif si le titre est déja associer à une donnée son
		if (localTitre.question[0].idDonneeSon != -1) {
			// An idDonneeSon other than -1 means the track already has a sound, so the entry
			// offers nothing to confirm and the only callback does nothing.
			dialog.Open("Ce titre Jukebox est déjà relié à un son de la bibliothèque." ,
			delegate{ return; } );
		} else {
			// The link coroutine starts on this component only after the user confirms; cancelling
			// leaves the track unlinked.
			dialog.Open("Etes vous sûr de vouloir remplacer le son du titre \"" + localTitre.recupQuestionTexte() + "\" de l'artiste \"" +localTitre.recupArtisteTitre() + "\" par la donnée son actuellement éditée ?" , 
			delegate{ StartCoroutine( scriptLienJukebox.lieTitreJukeBoxAdonnneSon(localTitre));},
			"Enregistrer",
			delegate{ return; }, "Annuler");
		}


	}




	


	#endregion



}
