/*
 * Renames one row of a named database table through a server script. modifierDansBDD posts the
 * table, row ID, new name and connection settings from InfoGeneral, then waits on envoiObjetBDD.
 * That coroutine stores the reply for recupRetourPhp, or only logs an error. Callers should wait
 * for the coroutine before reading the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

public class ModifierNomElementBDD : MonoBehaviour {
	private string retourPhp;
	private string localNomTable;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Null until a request succeeds; a failed request leaves the previous reply in place.
	/// </summary>
	public string recupRetourPhp(){
		return retourPhp;
	}

	public IEnumerator modifierDansBDD(string inNomTable, int inIdElementAModifier, string inNouveauNom){

		localNomTable = inNomTable;

		WWWForm formData = new WWWForm();
		formData.AddField("IDaModifier", inIdElementAModifier.ToString());
		formData.AddField("NouveauNom", inNouveauNom);

		formData.AddField("nomServeur", InfoGeneral.nomServerDb);
		formData.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
		formData.AddField("motDePasse", InfoGeneral.mdpBdd);
		formData.AddField("nomBdd", InfoGeneral.nomBdd);

		formData.AddField ("nomTable", inNomTable);

		WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/scriptModifierNomElementBDD.php", formData);
		yield return StartCoroutine(envoiObjetBDD(w));

	}

	private IEnumerator envoiObjetBDD(WWW w){
		yield return w;
		if(w.error != null){
			FonctionDebug.Log("ERREUR PHP: "+w.error);
		}else if(w.text == null){
			FonctionDebug.Log("ERREUR PHP: pas de retour");
		}else{
			try{

				retourPhp = w.text;

				FonctionDebug.Log("modification nom element: "+w.text+" dans table "+localNomTable);

			}catch(Exception e){
				FonctionDebug.Log("ERREUR PHP: retour incoherant: "+e.ToString());
			}
		}
	}





}
