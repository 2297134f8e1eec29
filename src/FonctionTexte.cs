/*
 * Gives shared text helpers for display and for validating input. They format numbers and times,
 * add non-breaking spaces before and after French punctuation, test strings against
 * forbidden-character tables, strip or replace unwanted characters, and cut text to a character
 * budget. One helper matches font sizes across UI Text components. Most functions are pure string
 * transforms; mettreListeTextAlaMemeTaille changes the components it is given.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Globalization;
using System.Linq;

public class FonctionTexte :  MonoBehaviour{

	/// <summary>
	/// A normal space before any of these becomes non-breaking; the straight double quote appears
	/// in both lists.
	/// </summary>
	static List<string> charApresEspaceInsecable = new List<string>{":",";","!","?","»","\"","”"};
	static List<string> charAvantEspaceInsecable = new List<string>{"«","“","\"","1","2","3","4","5","6","7","8","9","0"};
	public const string espaceInsecable = "\u00A0";

	static string[] charInterditNomFichier = {" ", "é", "'", "è","#","@","à","ç","/","§","?",",",";",":","!","ù","%","*","µ","$","£","€","ï","ö","ë","+","=","\\"};
	/// <summary>
	/// Same as the file-name table except that "@" is allowed.
	/// </summary>
	static string[] charInterditDansEmail = {" ", "é", "'", "è","#","à","ç","/","§","?",",",";",":","!","ù","%","*","µ","$","£","€","ï","ö","ë","+","=","\\"};

	// fonction generique -------------------------------------------
	public static string listIntToJson(List<int> inListInt)
	{
		string tri = "[";
		// Example: [1,2,3] gives "[1,2,3]".
		if (inListInt.Count == 0) { return "[]"; }
		for (int i = 0; i < inListInt.Count; i++) {
			tri = tri + inListInt [i].ToString ();

			if (i == inListInt.Count - 1) {
				tri = tri + "]";
			} else {
				tri = tri + ",";
			}
		}

		return tri;
	}

	public static bool isTexteVide(string inTexte)
	{
		// Only "" and strings of one to three ASCII spaces count as empty.
		return inTexte == "" || inTexte == " " || inTexte == "  " || inTexte == "   ";
	}

	public static string convertirListeElementEnString<T>(List<T> inListElement, string inSeparationElement = "/")
	{
		string tri = "";

		for (int i = 0; i < inListElement.Count; i++) {
			tri = tri + inListElement [i].ToString ();

			// Example with the default separator: [1,2,3] gives "1/2/3".
			if (i < inListElement.Count-1) {
				tri = tri + inSeparationElement;
			}
		}

		return tri;
	}

	public static string retirerDerniereOccurence(string inTexteAmodifier, string inTexteAretirer)
	{
		string text = inTexteAmodifier; 
		int indexs = inTexteAmodifier.LastIndexOf(inTexteAretirer); 

		if (indexs != -1)
		{ 
			// Example: "a-b-c" with "-" gives "a-bc".
			text = inTexteAmodifier.Remove(indexs, inTexteAretirer.Length); 
		}

		return text;
	}

	public static string recupTempsTexteVsNbSeconde(int inNbSecondes)
	{
		// Example: 125 gives "2'05"; the format pads seconds to two digits.
		return (inNbSecondes/60) + "\'" + (inNbSecondes % 60).ToString("#,00"); 
	}

	// permet de mettre la meme taille de police arpès la generation du plus petit champs trop grand
	public static void mettreListeTextAlaMemeTaille(List<Text> inListText, int inMiniumum = 0)
	{
		// Starts high so the first measured best-fit size always replaces it.
		int tailleMini = 1000;

		for(int i = 0; i <inListText.Count;i++)
		{
			if (inListText [i] != null) {
				if (inListText [i].text != "") {
					inListText [i].cachedTextGenerator.Invalidate ();

					Vector2 roomSize = (inListText[i].transform as RectTransform).rect.size;
					TextGenerationSettings a =  inListText[i].GetGenerationSettings(roomSize);
					// Scale factor 1 measures in unscaled font units, the same units
					// resizeTextMaxSize uses.
					a.scaleFactor = 1;
					if(!inListText[i].cachedTextGenerator.Populate(inListText[i].text, a))
					{
						Debug.LogError("Failed to generate fit size");
					}

					if(tailleMini > inListText[i].cachedTextGenerator.fontSizeUsedForBestFit)
					{
						tailleMini = inListText[i].cachedTextGenerator.fontSizeUsedForBestFit;
					}

				}
			}
		}

		// The minimum raises the shared size but never lowers it.
		if (tailleMini < inMiniumum) {
			tailleMini = inMiniumum;
		}

		for (int i = 0; i < inListText.Count; i++) {
			if (inListText [i] != null) {

				// Empty texts are skipped when measuring but still receive the shared maximum.
				inListText [i].resizeTextMaxSize = tailleMini;
			}
		}
	}

	public static string recupTexteAvecDecompositionChar(string inString)
	{
		string resultat = "";

		for (int i = 0; i < inString.Length; i++) {
			// Each character is followed by its hash code in parentheses.
			resultat = resultat + inString[i].ToString() + "(" + inString [i].GetHashCode ().ToString () + ")";
		}

		return resultat;
	}

	public static string recupTexteSansEspaceALaFin(string inString)
	{
		string maChaineCopy = inString;

		// Only trailing ASCII spaces are removed, not tabs or newlines.
		while (maChaineCopy.Length > 0 && maChaineCopy [maChaineCopy.Length - 1].ToString() == " ") {
			maChaineCopy = maChaineCopy.Remove (maChaineCopy.Length - 1);
		}

		return maChaineCopy;
	}

	public static string recupTexteAvecEspaceInsecable(string inString)
	{
		string inStringInsecable = inString;

		for (int i = 0; i < charApresEspaceInsecable.Count; i++) {
			inStringInsecable = inStringInsecable.Replace (" " + charApresEspaceInsecable [i], espaceInsecable + charApresEspaceInsecable [i]);
		}

		for (int i = 0; i < charAvantEspaceInsecable.Count; i++) {
			// Example: "Prix : 10 €" becomes "Prix" + nbsp + ": 10" + nbsp + "€".
			inStringInsecable = inStringInsecable.Replace (charAvantEspaceInsecable [i]+" ", charAvantEspaceInsecable [i]+espaceInsecable);
		}

		return inStringInsecable;
	}


	private static bool verifSiCharInterditDansString(string inString, string[] inListCharInterdit)
	{
		for (int i = 0; i < inListCharInterdit.Length; i++) {
			// Stops at the first forbidden entry found anywhere in the string.
			if (inString.Contains (inListCharInterdit[i])) {
				return true;
			}
		}

		return false;
	}

	public static bool verifCharInterditNomFichier(string inString)
	{
		return verifSiCharInterditDansString(inString, charInterditNomFichier);
	}

	public static bool verifCharInterditEmail(string inString)
	{
		return verifSiCharInterditDansString(inString, charInterditDansEmail);
	}

	public static int calculNbCharAvecSautLigne(string inString, int inNbCharParSautDeLigne)
	{
		int nbSautLigne = inString.Split('\n').Length - 1;
		// Each newline costs inNbCharParSautDeLigne extra; "ab\ncd" with 10 gives 5 + 10 = 15.
		return inString.Length + nbSautLigne * inNbCharParSautDeLigne;
	}

	public static string couperTexteVsLimitChar(string inTexteAcouper, int inLimitChar, int inNbCharParSautDeLigne)
	{
		// test du nb de caractere
		string texteCoupe = inTexteAcouper;
		while (calculNbCharAvecSautLigne (texteCoupe, inNbCharParSautDeLigne) > inLimitChar) {
			// Drops one character from the end per pass until the weighted count fits the limit.
			texteCoupe = inTexteAcouper.Substring (0, texteCoupe.Length-1);
		}

		return texteCoupe;
	}

	public static string filtreMauvaisCharPourExportCSV(string inString)
	{
		// Removes commas, newlines and tabs so the value stays inside one CSV cell.
		return inString.Replace (",", "").Replace ("\n", "").Replace ("\r", "").Replace ("\t", "");
	}

	public static string filtreMauvaisCharNomFichierServeur(string inString)
	{
		// Example: "mon fichier.png" gives "mon_fichier_png"; tabs are dropped, not replaced.
		return inString.Replace (",", "_").Replace ("\n", "_").Replace ("\r", "_").Replace ("\t", "").Replace(" ", "_").Replace(".", "_");
	}

	public static string recupFloat2ChiffresApresVirgule(float inFloat)
	{
		// "#" drops a zero integer part, so 0.5 gives ".50" while 3.5 gives "3.50".
		return inFloat.ToString ("#.00", CultureInfo.InvariantCulture);
	}

	public static string afficherTextePourcentage(float inPourcentage)
	{
		return recupFloat2ChiffresApresVirgule(inPourcentage) + "%";
	}

	// permet de faire une substring entre deux char et de la retourner, permet aussi d'enlever des eléments a la fin
	public static string recupTexteDansTexte(string inTexteComplet, List<string> inDebutTexteAprelever, List<string> inFinTexteAprelever, List<string> inElementARetirerALaFin)
	{
		// on parcours les cararteres de l'urlcomplete

		for (int i = 0; i < inTexteComplet.Length; i++) {
			// The slice begins at the start marker itself, so the marker stays in the result.
			string textePartiel = inTexteComplet.Substring (i);

			// on valide si l'on est au debut du texte
			bool isDebut = false;
			for (int j = 0; j < inDebutTexteAprelever.Count; j++) {
				if (textePartiel.StartsWith (inDebutTexteAprelever [j])) {
					isDebut = true;
				}
			}

			if (isDebut) {
				// on recuperer le point de fin
				for (int j = 0; j < textePartiel.Length; j++) {
					bool isFin = false;

					// on verifie si l'on est a la fin
					for(int k = 0; k < inFinTexteAprelever.Count;k++)
					{
						// The end search starts at offset 0, so an end marker that is also a
						// prefix of the slice yields "".
						if (textePartiel.Substring (j).StartsWith (inFinTexteAprelever [k])) {
							isFin = true;
						}
					}

					if (isFin) {
						
						// on retourne le slash sur le fin du texte avec tous les caracteres inutiles
						return suppressionFinCaracteres(textePartiel.Substring (0, j),inElementARetirerALaFin);
					}
				}
				// si on a pasetrouvé de caractere de fin, on retourne tout le caractere
				return  suppressionFinCaracteres(textePartiel,inElementARetirerALaFin);
			}
		}

		// Returns "" when no start marker occurs.
		return "";
	}

	public static string suppressionFinCaracteres(string inChaineATraiter, List<string> inElementARetirerALaFin)
	{
		// on supprime toutes les lettres dispo
		bool estCompletElementARetirer = true;
		// Repeats until no listed suffix matches, so "abc//" with "/" gives "abc".
		while (estCompletElementARetirer == true) {
			estCompletElementARetirer = false;
			for (int i = 0; i < inElementARetirerALaFin.Count; i++) {
				if (inChaineATraiter.EndsWith (inElementARetirerALaFin [i])) {
					inChaineATraiter = inChaineATraiter.Remove (inChaineATraiter.Length - inElementARetirerALaFin [i].Length);
					estCompletElementARetirer = true;
					break;
				}
			}
		}

		return inChaineATraiter;
	}

	public static List<string> decomposerTexteEnListMots(string inTexte)
	{
		// Splits on spaces only and drops empties: "  a  b " gives ["a","b"].
		return inTexte.Split (new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
	}
}
