using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System.Text;
using System;
using System.Reflection;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using System.Linq; 

/// <summary>
/// Static helpers shared by the game scenes; nothing here reads instance state.
/// </summary>
public class FonctionGeneral : MonoBehaviour
{
	public static string lettresAcceptees = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	public static string lettresAccepteesVoyelles = "AEIOUY";
	/// <summary>
	/// Deep copy through a Newtonsoft JSON round trip, so only what Json.NET serializes survives;
	/// the Serializable check only logs and never stops the copy.
	/// </summary>
	public static T Clone<T>(T source)
	{
		if (!typeof(T).IsSerializable) {
			// if the type doesn't have the attribute, we can optionally throw.
			FonctionDebug.Log ("Clone: The type must be serializable.");
		}

		// Don't serialize a null object, simply return the default for that object
		if (object.ReferenceEquals(source, null)) {
			return default(T);
		}	
		string json = Newtonsoft.Json.JsonConvert.SerializeObject(source);
		return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
	}

	/// <summary>
	/// Returns the first non-null item whose public int field "ID" equals inId, or null; a type
	/// without that field never matches.
	/// </summary>
	public static T recupDansListAvecId<T>(int inId, List<T> inList) where T:class {
		for (int i = 0; i < inList.Count; i++) {
			if (inList [i] != null) {
				FieldInfo myField2 = typeof(T).GetField ("ID", BindingFlags.Instance | BindingFlags.Public);

				if(myField2 != null) {
					if ((int)myField2.GetValue (inList [i]) == inId) {
						return inList [i];
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Replaces the first item with the same "ID" in place, otherwise appends; an ID of -1 is never
	/// stored. The type must have a public int field "ID" or the first read throws.
	/// </summary>
	public static void ajoutModifObjetDansListVsId<T>(T inObjet, List<T> inList) where T:class {
		// on recupere l'id du nouvel objet
		FieldInfo myField = typeof(T).GetField ("ID", BindingFlags.Instance | BindingFlags.Public);
		int inId = (int)myField.GetValue (inObjet);

		//on n'ajoute pas si l'id est -1
		if(inId != -1)
		{
			bool isUpdated = false;
			// recuparation des éléments dans les list deja recupéré
			for (int i = 0; i < inList.Count; i++) {
				if (inList [i] != null) {
					FieldInfo myField2 = typeof(T).GetField ("ID", BindingFlags.Instance | BindingFlags.Public);

					if(myField2 != null) {
						if ((int)myField2.GetValue (inList [i]) == inId) {
							inList [i] = inObjet;
							isUpdated = true;
							break;
						}
					}
				}
			}

			// on l'a pas trouvé dans la liste, on l'ajoute
			if(!isUpdated)
			{
				inList.Add (inObjet);
			}
		}
	}

	/// <summary>
	/// Copies element by element; a null array throws.
	/// </summary>
	public static List<T> convertirTableauEnListe<T>(T[] inTableau)
	{
		List<T> maListe = new List<T> ();

		for (int i = 0; i < inTableau.Length; i++) {
			maListe.Add (inTableau[i]);
		}
		return maListe;
	}

	// les entiers en texte, dans le même ordre
	public static List<string> convertirListIntEnListString(List<int> inList)
	{
		return inList.ConvertAll (i => i.ToString ());
	}

	// copie superficielle d'une liste (les éléments ne sont pas copiés)
	public static List<T> copieList<T>(List<T> inList)
	{
		return new List<T> (inList);
	}

	/// <summary>
	/// Reads an encrypted save and parses it with JsonUtility; any failure, including a missing
	/// file or a bad key, is logged and returns default(T).
	/// </summary>
	public static T lireObjetFichierTexte<T>(string inCheminFichier)
	{
		string cheminSauvegarde = inCheminFichier;

		try{
			byte[] xmlBytes = System.IO.File.ReadAllBytes (cheminSauvegarde);
			string inputXml = Cryptage.DecryptStringFromBytes (xmlBytes, Cryptage.Key, Cryptage.IV);
			T mesDataServeur = JsonUtility.FromJson<T> (inputXml);
			return mesDataServeur;

		}
		catch(Exception e) {
			FonctionDebug.Log ("PROBLEME recup JSON PC : " + e.Message);
			return default (T);
		}
	}

	/// <summary>
	/// Order matters: stats and history are saved and the scene state cleared before the next scene
	/// loads.
	/// </summary>
	public static void QuitterJeuEnCours()
	{
		
		ChargementEnJeu.majHeureEtEnregistrementStat ();

		HistoriqueUtilisation.dernierHistorique.majHistoriqueAvecUtilisation (ChargementEnJeu.utilisationAnimation);

		SceneController.actualSceneName = "";

		ChargementEnJeu.nomRepertoirePJ = "";

		DiffuseurSonAppli.nettoyageMemoireClip ();

		// Forces a full collection after clips are released so the next scene starts with their
		// memory freed.
		System.GC.Collect ();
		GC.WaitForPendingFinalizers();
		Debug.Log (string.Format ("Memory used: {0} MB", System.GC.GetTotalMemory (false) / (1024*1024))); // true forces GC to clean collect


		// Return priority: question rework first, then the scene after an animation, then the
		// scene after a question, then the home scene of the navigation mode.
		if(OM_RefonteQuestion.moderationTexteEnCours || OM_RefonteQuestion.refonteQuestionEnCours)
		{
			SceneControllerLauncher.loadByName ("OM_RefonteQuestion");
		}
		else if(ChargementEnJeu.nomSceneRetourApresAnimation != "")
		{
			SceneControllerLauncher.loadByName (ChargementEnJeu.nomSceneRetourApresAnimation);
		}
		else if(ChargementEnJeu.nomSceneRetourApresQuestion != "")
		{
			// In one-shot play the game runs as a second scene, so it is closed instead of loading
			// a return scene.
			if(ChargementEnJeu.playOneShot == false)
			{
				SceneControllerLauncher.loadByName (ChargementEnJeu.nomSceneRetourApresQuestion);
			}
			else
			{
				SceneControllerLauncher.fermerDeuxiemeScene ();
			}
		}
		
		else if(ModeApplication.isNavigation(3))
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene ("DW_EspaceAnimation");
		}
		else if(ModeApplication.isNavigation(4))
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene ("RM_Accueil");
		}
		else if(ModeApplication.isNavigation(ModeNavigationApplication.jukebox))
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene ("JB_Accueil");
		}
		else
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Eu_EspaceAnimation");
		}
	}

	/// <summary>
	/// Only an atlas sprite (rect narrower than its texture) gets a new cropped texture; otherwise
	/// the shared texture itself is returned, so writing to it changes the source.
	/// </summary>
	public static Texture2D textureFromSprite(Sprite sprite)
	{
		if(sprite.rect.width != sprite.texture.width){
			Texture2D newText = new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
			Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
				(int)sprite.textureRect.y, 
				(int)sprite.textureRect.width, 
				(int)sprite.textureRect.height );
			newText.SetPixels(newColors);
			newText.Apply();
			return newText;
		} else
			return sprite.texture;
	}

	/// <summary>
	/// Fits the sprite aspect ratio inside the RectTransform size and adds the margin to both
	/// sides. Example: box 200x100, sprite 100x100 gives 100+m by 100+m.
	/// </summary>
	public static Vector2 tailleCadre(Image inImage, float inTailleMarge)
	{
		Vector2 maTaille = new Vector2 ();

		Vector2 tailleMax = inImage.GetComponent<RectTransform>().sizeDelta;

		float ratioSpriteX = inImage.sprite.rect.width / inImage.sprite.rect.height;
		float ratioSpriteY = inImage.sprite.rect.height / inImage.sprite.rect.width;

		float ratioMaxX = tailleMax.x / tailleMax.y;

		if(ratioMaxX > ratioSpriteX)
		{
			maTaille.y = tailleMax.y + inTailleMarge;
			maTaille.x = tailleMax.y * ratioSpriteX +inTailleMarge;
		}
		else
		{
			maTaille.x = tailleMax.x +inTailleMarge;
			maTaille.y = tailleMax.x * ratioSpriteY + inTailleMarge;
		}

		return maTaille;
	}

	/// <summary>
	/// Uppercases, splits accents off with FormD and drops the marks, so "é" becomes "E".
	/// </summary>
	public static string majusculeSansAccents(string text)
	{
		string normalizedString = text.ToUpper ().Normalize (System.Text.NormalizationForm.FormD);
		StringBuilder stringBuilder = new StringBuilder ();

		for (int i = 0; i < normalizedString.Length; i++)
		{
			char c = normalizedString[i];
			if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
				stringBuilder.Append(c);
		}

		return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
	}

	/// <summary>
	/// Comme majusculeSansAccents, en minuscules : "Saint-Étienne" donne "saint-etienne".
	/// </summary>
	public static string minusculeSansAccents(string text)
	{
		return majusculeSansAccents(text).ToLower();
	}

	/// <summary>
	/// Plain UTF-8 JSON read with no catch: a missing file or bad JSON throws to the caller.
	/// </summary>
	public static T lireObjetFichierTexteSansCryptage<T>(string inCheminFichier)
	{
		byte[] xmlBytes = File.ReadAllBytes (inCheminFichier);
		T mesDataServeur = JsonUtility.FromJson<T>(Encoding.UTF8.GetString(xmlBytes));

		return mesDataServeur;
	}

	/// <summary>
	/// In-place Fisher-Yates shuffle; the list passed in is changed and returned.
	/// </summary>
	public static List<T> melangeList<T>(List<T> listToShuffle)
	{
		System.Random rng = new System.Random();
		int totalLength = listToShuffle.Count;
		while (totalLength > 1)
		{
			totalLength--;
			int k = rng.Next(totalLength + 1);
			T value = listToShuffle[k];
			listToShuffle[k] = listToShuffle[totalLength];
			listToShuffle[totalLength] = value;
		}

		return listToShuffle;
	}

	/// <summary>
	/// True only when every character is A-Z after accents are removed; spaces, digits, apostrophes
	/// and hyphens all fail, and an empty word passes.
	/// </summary>
	public static bool motValide(string inMot)
	{
		string majSansAccent = majusculeSansAccents (inMot);

		for (int i = 0; i < majSansAccent.Length; i++) {
			if (lettresAcceptees.Contains (majSansAccent [i].ToString ()) == false) {
				// presence d'un caractere interdit
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Picks a break for two lines: the last non-letter (not an apostrophe) before half of
	/// inNbMaxLettre, as long as the rest fits in a half; otherwise inNbMaxLettre. Example: "LE
	/// CHAT NOIR", max 16: the space at 7 is kept and 12-1-7=4 &lt;= 8, so 7 is returned.
	/// </summary>
	public static int calculPointPassageLigne(string inReponse, int inNbMaxLettre)
	{
		int index = inNbMaxLettre;

		// calcul pointPassageLigne

		// si la moitie est trop petite
		int lastPassagePossible = 0;
		if (inReponse.Length > inNbMaxLettre/2) {

			// on recupere le dernier passage ligne du premier morceau
			for (int i = 0; i < inReponse.Length; i++) {
				// on sauvegarde le dernier caractere possible
				if (i >= inNbMaxLettre / 2) {
					// si le deuxieme morceau est trop grand, on renvoie le max
					if (inReponse.Length - 1 - lastPassagePossible > inNbMaxLettre / 2) {
						FonctionDebug.Log ("Deuxieme partie de reponse trop grande");
						return inNbMaxLettre;
					} else {
						return lastPassagePossible;
					}
				}

				if (lettresAcceptees.Contains (inReponse [i].ToString ()) == false) {
					if (inReponse [i].ToString () != "\'") {
						lastPassagePossible = i;
					}
				}
			}
		}

		return index;
	}

	// calcul d'un nouveau retour a la ligne et le passage a la ligne suivant si possible, 
	public static int[] calculPointPassageXLigne(string inReponse, int inNbMaxLettreParLigne, int inNbMaxLigne)
	{
		// Both slots start at lines*perLine, which means "no break found"; slot 0 is the first
		// break and slot 1 the second.
		int[] arrayPointRetourLigne = {inNbMaxLigne*inNbMaxLettreParLigne, inNbMaxLigne*inNbMaxLettreParLigne};

		// calcul pointPassageLigne

		// si la moitie est trop petite
		int lastPassagePossible = 0;
		int lastPassageSecour = 0;

		int calculFaitLigneActuelle = 0;

		// Text that fits on one line keeps both sentinels.
		if (inReponse.Length > inNbMaxLettreParLigne) {


			// on recupere le dernier passage ligne du premier morceau
			for (int i = 0; i < inReponse.Length; calculFaitLigneActuelle ++,i++) {

				// on sauvegarde le dernier caractere possible
				if (calculFaitLigneActuelle >= inNbMaxLettreParLigne ) {
					// si on a deja calculé un passage a la ligne
					if(arrayPointRetourLigne[0] != inNbMaxLigne*inNbMaxLettreParLigne)
					{
						// si le deuxieme morceau peut rentrer on valide le passage d'une ligne supplementaire
						if (inReponse.Length - (lastPassagePossible+1) <= inNbMaxLettreParLigne ) {
							
							// The rest after the second break fits on one line, so two breaks are
							// kept.
							arrayPointRetourLigne [1] = lastPassagePossible;
							return arrayPointRetourLigne;
						}
						// s'il passe plus on teste avec le point de secour
						else
						{
							// The apostrophe position is tried as a fallback break when no space
							// lets the rest fit.
							if(inReponse.Length - (lastPassageSecour+1) <= inNbMaxLettreParLigne )
							{
								arrayPointRetourLigne [1] = lastPassageSecour;
								return arrayPointRetourLigne;
							}
							else
							{
								FonctionDebug.Log ("impossible de tout rentrer sur 3 lignes");
								// No layout fits: slot 0 is set back to the sentinel while slot 1
								// stays as it was.
								arrayPointRetourLigne[0] = inNbMaxLigne*inNbMaxLettreParLigne;
								return arrayPointRetourLigne;
							}
						}
					}
					// si on n'a pas trouvé de premier passage a la la ligne
					else
					{
						arrayPointRetourLigne[0] = lastPassagePossible;
						// The counter restarts from the break so the next line is measured from
						// that point.
						calculFaitLigneActuelle = i - lastPassagePossible;
						lastPassagePossible = 0;
					}
				}

				if (lettresAcceptees.Contains (inReponse [i].ToString ()) == false) {
					if (inReponse [i].ToString () != "\'") {
						lastPassagePossible = i;
						continue;
					}
				}

				if (inReponse [i].ToString () == "\'" ){
					FonctionDebug.Log ("Point de secours : "+(i.ToString()));
					lastPassageSecour = i;
				}
			}
		}



		return arrayPointRetourLigne;
	}

	public static string recupTempsMinuteApartirSeconde(int inNbSeconde)
	{
		// Minutes, an apostrophe, then two-digit seconds. Example: 125 gives "2'05".
		return (inNbSeconde / 60) + "\'" + (inNbSeconde%60).ToString("#,00"); 
	}

	/// <summary>
	/// Lit chaque objet JSON du tableau (recupTableauJson d'un lecteur BDD) avec JsonUtility.
	/// </summary>
	public static List<T> recupListObjetApartirJson<T>(string[] inTableauJson)
	{
		List<T> maListe = new List<T> ();
		for (int i = 0; i < inTableauJson.Length; i++) {
			maListe.Add (JsonUtility.FromJson<T> (inTableauJson [i]));
		}
		return maListe;
	}

	/// <summary>
	/// Ajoute a inList chaque objet JSON lu; au premier objet illisible, ferme le popup, previent
	/// l'utilisateur et renvoie false (ce qui a deja ete ajoute reste dans la liste).
	/// </summary>
	public static bool tentativeEnregistrementJSONDansList<T>(string inNomDonnees, string[] inTableauJson, List<T> inList, DialogueModaleLauncher inDialog, PopupChargement inPopup)
	{
		for (int i = 0; i < inTableauJson.Length; i++) {
			try {
				inList.Add (JsonUtility.FromJson<T> (inTableauJson [i]));
			} catch (Exception e) {
				FonctionDebug.Log ("ERREUR JSON " + inNomDonnees + " : " + e.Message);
				if (inPopup != null) {
					inPopup.ClosePanel ();
				}
				if (inDialog != null) {
					inDialog.Open ("Erreur lors du chargement des données : " + inNomDonnees);
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Vrai si inTexte1 vient apres inTexte2 dans l'ordre alphabetique (sans casse ni accents).
	/// </summary>
	public static bool superieurAlphabetique(string inTexte1, string inTexte2)
	{
		return string.CompareOrdinal(majusculeSansAccents(inTexte1), majusculeSansAccents(inTexte2)) > 0;
	}

	/// <summary>
	/// Texte saisi sans les espaces autour, "" si le champ est vide ou absent.
	/// </summary>
	public static string obtenirSaisiText(InputField inChampSaisi)
	{
		if (inChampSaisi == null) {
			return "";
		}
		return inChampSaisi.text.Trim ();
	}

	/// <summary>
	/// Only checks Unity's reachability flag; it does not prove a server answers.
	/// </summary>
	public static bool CheckForInternetConnection()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			FonctionDebug.Log ("CHECK INTERNET: OK");
			return true;
		} else {
			FonctionDebug.Log ("CHECK INTERNET: NOT OK");
			return false;
		}
	}
}
