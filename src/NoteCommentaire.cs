/*
 * Holds user ratings and comments on animations and averages them over a date range. Every average
 * uses the same filter: a cached rating counts only if it is non-null, active, has a note above 0
 * and falls within the range. Form, theme, general-culture and module averages first turn their
 * selection into animation IDs using AnimationAutomate.listPreCharge, then call
 * recupNoteMoyenneListAnimation. Ratings are therefore pooled, not averaged per animation first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;



 [Serializable()]
public class NoteCommentaire{
	public int ID;
	public DateFiltre dateCreation;
	public string commentaire;
	/// <summary>
	/// -1 means not rated; both -1 and 0 are skipped by the averages, which require a note above 0.
	/// </summary>
	public int note = -1;
	public int idEditeur;
	public int idAnimation;
	public int versionAnimation;
	public bool actif;
	public string reponsePelradex="";

	public NoteCommentaire(){
		ID = -1;
		dateCreation = new DateFiltre ();
		commentaire = "";
		note = -1;
		idEditeur = -1;
		idAnimation = -1;
		versionAnimation = 0;
		actif = true;
		reponsePelradex="";
	}

	public static List<NoteCommentaire> listPreCharge = new List<NoteCommentaire> ();

	public static float recupNoteMoyenneAnimation(int inIdAnimation, DateFiltre inDateDebut, DateFiltre inDateFin){
		List<int> tempList = new List<int> ();
		tempList.Add (inIdAnimation);
		return recupNoteMoyenneListAnimation (tempList, inDateDebut, inDateFin);
	}

	public static float recupNoteMoyenneFormulaire(int inIdFormulaire, DateFiltre inDateDebut, DateFiltre inDateFin){
		List<int> tempList = new List<int> ();
		tempList.Add (inIdFormulaire);
		return recupNoteMoyenneListFormulaire (tempList, inDateDebut, inDateFin);
	}

	/// <summary>
	/// A rating is excluded when date1StrictementPlusAncienne holds for its date against the start,
	/// or for the end against its date. The int sum is cast before dividing, so notes 4 and 5 give
	/// 4.5, not 4. With no matching rating the result is 0, the same value as no data.
	/// </summary>
	public static float recupNoteMoyenneListAnimation(List<int> inListIdAnimation, DateFiltre inDateDebut, DateFiltre inDateFin){
		int numberOfNote = 0;
		int noteTotale = 0;
		for (int i = 0; i < listPreCharge.Count; i++) {
			if(listPreCharge[i] != null && listPreCharge[i].actif && listPreCharge[i].note>0 
				&& inListIdAnimation.Contains(listPreCharge[i].idAnimation)
				&& !(DateFiltre.date1StrictementPlusAncienne( listPreCharge[i].dateCreation , inDateDebut )
					|| DateFiltre.date1StrictementPlusAncienne( inDateFin , listPreCharge[i].dateCreation ) )
				){
				noteTotale += listPreCharge[i].note;
				numberOfNote++;
			}
		}
		if (numberOfNote == 0) {
			return 0;
		} else {
			return ((float)noteTotale / (float)numberOfNote);
		}
	}

	/// <summary>
	/// Animations with ID -1 are left out; a form with no cached animation yields an empty list,
	/// and so 0.
	/// </summary>
	public static float recupNoteMoyenneListFormulaire(List<int> inListIdFormulaire, DateFiltre inDateDebut, DateFiltre inDateFin){
		List<int> tempList = new List<int> ();
		for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++) {
			if(AnimationAutomate.listPreCharge[i] != null && AnimationAutomate.listPreCharge[i].ID!=-1 
				&& inListIdFormulaire.Contains(AnimationAutomate.listPreCharge[i].idFormulaire)){
				tempList.Add(AnimationAutomate.listPreCharge[i].ID);
			}
		}

		return recupNoteMoyenneListAnimation (tempList, inDateDebut,  inDateFin);
	}

	public static float recupNoteMoyenneTheme(int inIdTheme, DateFiltre inDateDebut, DateFiltre inDateFin){
		List<int> tempList = new List<int> ();
		for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++) {
			if(AnimationAutomate.listPreCharge[i] != null && AnimationAutomate.listPreCharge[i].ID!=-1 
				&& AnimationAutomate.listPreCharge[i].listThemes.Contains(inIdTheme)){
				tempList.Add(AnimationAutomate.listPreCharge[i].ID);
			}
		}

		return recupNoteMoyenneListAnimation (tempList, inDateDebut,  inDateFin);
	}

	public static float recupNotationAnimationCultureG(DateFiltre inDateDebut, DateFiltre inDateFin){
		List<int> tempList = new List<int> ();
		for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++) {
			if(AnimationAutomate.listPreCharge[i] != null && AnimationAutomate.listPreCharge[i].ID!=-1 && AnimationAutomate.listPreCharge[i].recupEtat()== (int)AnimationAutomate.Etat.CULTURE_G ){
				tempList.Add(AnimationAutomate.listPreCharge[i].ID);
			}
		}

		return recupNoteMoyenneListAnimation (tempList, inDateDebut, inDateFin);
	}


	/// <summary>
	/// Returns 0 when the module is not cached; -1 entries in its form list are skipped.
	/// </summary>
	public static float recupNoteMoyenneModule(int inIdModule, DateFiltre inDateDebut, DateFiltre inDateFin){
		List<int> tempList = new List<int> ();

		ModuleJeu tempModule = ModuleJeu.recupModulePrecharge (inIdModule);

		if (tempModule == null) {
			return 0f;
		}

		for (int i = 0; i < tempModule.listFormulaire.Count; i++) {
			if(tempModule.listFormulaire[i] != -1){
				tempList.Add(tempModule.listFormulaire[i]);
			}
		}
		return recupNoteMoyenneListFormulaire (tempList, inDateDebut, inDateFin);
	}

	/// <summary>
	/// Same filter and average as recupNoteMoyenneListAnimation, minus the animation condition,
	/// taken over every cached rating.
	/// </summary>
	public static float recupNoteTotalMoyenne(DateFiltre inDateDebut, DateFiltre inDateFin){
		int numberOfNote = 0;
		int noteTotale = 0;
		for (int i = 0; i < listPreCharge.Count; i++) {
			if(listPreCharge[i] != null && listPreCharge[i].actif && listPreCharge[i].note>0 
				&& !(DateFiltre.date1StrictementPlusAncienne( listPreCharge[i].dateCreation , inDateDebut )
					|| DateFiltre.date1StrictementPlusAncienne( inDateFin , listPreCharge[i].dateCreation ) )
				){
				noteTotale += listPreCharge[i].note;
				numberOfNote++;
			}
		}
		if (numberOfNote == 0) {
			return 0;
		} else {
			return ((float)noteTotale / (float)numberOfNote);
		}
	}

}
