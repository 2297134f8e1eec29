/*
 * Serializable game module that groups form IDs, with a static cache of modules visible to the
 * current user. ajoutNewModule filters what enters the cache. Lookups then find a module by its ID
 * or by a form it contains, and animationDansModule tells whether any given animation uses one of
 * its forms.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

 [Serializable()]
public class ModuleJeu {


	public int ID;
	public string nom;
	public string description;
	public string lienIcone;
	public string descriptionPourSiteInternet = "";

	public List<int> listFormulaire;

	public int version;

	public bool isPublic;
	public bool actif;

    public bool pourEhpad = true;
    public bool pourResidenceService = true;
    public bool pourDefi = true;


	public int niveauUtilisateur;	
	public int niveauExperience;


	public const int idModuleLoto = 15;
	public const int idModuleQuiz = 16;
	public const int idModuleWimap = 17;
	public const int idModuleBoiteAmusique = 18;
	public const int idModuleMeloMots = 19;
	public const int idModuleConference = 20;
	public const int idModuleMotsCroises = 21;
	public const int idModuleAvantApres = 22;
	public const int idModuleLintrus = 27;
	public const int idModuleLesIndices = 28;
	public const int idModuleDevinezLesParoles = 29;
	public const int idModuleRoulettre = 30;
	public const int idModuleMultiJeux = 32;

	public ModuleJeu(){
		ID = -1;
		nom = "";
		description = "";
		lienIcone = "";
		listFormulaire = new List<int>();
		isPublic = true;
		actif = true;
		version = 0;
		niveauUtilisateur=0;
		niveauExperience=0;
	}

	/// <summary>
	/// Duplicates by ID are dropped. Modules at level 1000 or below are always cached; higher ones
	/// only when the user space level reaches theirs, so a 1500 module is skipped for a 1200 user.
	/// InfoEU.espaceUtilisateur is read only in that second case.
	/// </summary>
	public static void ajoutNewModule(ModuleJeu inModule){
		if (recupModulePrecharge (inModule.ID) == null) {
			if (inModule.niveauUtilisateur <= 1000 
				|| InfoEU.espaceUtilisateur.niveauUtilisateur >= inModule.niveauUtilisateur) {
				listPreCharge.Add (inModule);
			}
		}
	}

	public static List<ModuleJeu> listPreCharge = new List<ModuleJeu>();

	public static ModuleJeu recupModulePrecharge(int inIdModule){
		int sizeList = listPreCharge.Count;
		for(int i=0;i<sizeList;i++){
			if(listPreCharge[i].ID == inIdModule){
				return listPreCharge[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first cached module that lists the form, or null; a form that sits in several
	/// modules maps to the earliest one added.
	/// </summary>
	public static ModuleJeu recupModulePrechargeVsIdFormulaire(int inIdFormulaire){
		int sizeList = listPreCharge.Count;
		for(int i=0;i<sizeList;i++){
			if(listPreCharge[i].listFormulaire.Contains(inIdFormulaire)){
				return listPreCharge[i];
			}
		}
		return null;
	}

	public bool animationDansModule(List<AnimationAutomate> inListAnimationAutomate){
		for (int i = 0; i < inListAnimationAutomate.Count; i++) {
			if (listFormulaire.Contains (inListAnimationAutomate [i].idFormulaire)) {
				return true;
			}
		}
		return false;
	}

}
