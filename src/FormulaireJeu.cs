/*
 * Serializable description of a game form: display texts, default and allowed values for time,
 * difficulty, date and sensory filters, a sequence list, audience flags and access levels. A
 * static cache, listPreCharge, holds loaded forms keyed by ID. ajoutNewFormulaire fills the cache.
 * recupFormulairePrecharge reads it, and so does recupFormulaireActuel, through the animation
 * currently in use. The ID constants name specific forms, and estAnimationMusicaleVsIdFormulaire
 * uses them to group the music-based ones.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


 [Serializable()]
public class FormulaireJeu  {

	public int ID;
	public string nomModule;
	public string description;
	public string lienIcone;

	public string nomJeuDefaut;
	public bool nomEditable;

	public List<int> listExeGraphique;
	
	public int tempsDefaut;
	public int tempsMin;
	public int tempsMax;

	public bool choixTemps;

	public int difficulteDefaut;
	public bool choixDifficulte;

	public DateFiltre dateDefaut;
	public bool offrirChoixDate;

	public List<int> filtreSensorielForcer;

	public List<int> filtreSensorielLaisserChoix;
	
	public bool offrirChoixFiltreSensoriel;

	public List<int> listSequence;

	public bool formulairePublic;

	public int version;

	public bool actif;

    public bool pourEhpad = true;
    public bool pourResidenceService = true;

    public int idVgDefautEhpad=-1;
    public int idVgDefautResidenceService=-1;

    public int niveauUtilisateur;	
	public int niveauExperience;

    public int idNouvelleVersionGraphique = -1;

	public string nomRegleJeu = "";
	
	public bool avecScore = true;

	public string sceneAppliALancerOverride = "";

	/// <summary>
	/// Fixed form IDs compared against the ID field, grouped by kind of game, as
	/// estAnimationMusicaleVsIdFormulaire does for the musical ones.
	/// </summary>
	public const int ID_FORMULAIRE_QUIZZ_EQUIPE_PELRADEX = 1;

	public const int ID_FORMULAIRE_BOITE_A_MUSIQUE = 11;
	public const int ID_FORMULAIRE_LOTO_MUSICALE = 12;
	public const int ID_FORMULAIRE_CONFERENCE_ATELIER = 15;
	public const int ID_FORMULAIRE_CONFERENCE_ATELIER_MIX = 57;
	public const int ID_FORMULAIRE_JUKEBOX = 29;
	public const int ID_FORMULAIRE_DEVINEZ_LES_PAROLES = 35;
	public const int ID_FORMULAIRE_BOITE_A_SONS = 38;
	public const int ID_FORMULAIRE_BOITE_A_SONS2 = 53;
	public const int ID_FORMULAIRE_QUIZZ_BOITE_A_MUSIQUE = 68;

	public const int ID_FORMULAIRE_BON_MOT = 23;
	public const int ID_FORMULAIRE_MOT_PLUS_LONG = 25;
	public const int ID_FORMULAIRE_MEMORY = 26;
	public const int ID_FORMULAIRE_SYLLABE = 50;
	public const int ID_FORMULAIRE_CAZHOU = 52;

	public const int ID_FORMULAIRE_PUZZLE = 64;
	public const int ID_FORMULAIRE_CASSE_TETE_CHIFFRE = 76;
	public const int ID_FORMULAIRE_SUDOKU = 77;

	public const int ID_FORMULAIRE_MOTS_CACHES = 78;

	public const int ID_FORMULAIRE_INDICE = 30;

	public const int ID_FORMULAIRE_MOTS_CROISES_PELRADEX = 17;
	public const int ID_FORMULAIRE_MOTS_CROISES_CLIENT = 18;

	public const int ID_FORMULAIRE_WIMAP_FRANCE = 4;
	public const int ID_FORMULAIRE_WIMAP_EUROPE = 9;
	public const int ID_FORMULAIRE_WIMAP_MONDE = 20;

	public const int ID_FORMULAIRE_MELO_MOTS = 10;

	public const int ID_FORMULAIRE_QUIZZ_ACTU = 51;

	/// <summary>
	/// Defaults give a 60 second game inside a 30 to 120 range. Time, difficulty, date and sensory
	/// choices are all closed to the user, and the form starts public and active.
	/// </summary>
	public FormulaireJeu(){
		ID = -1;
		nomModule = "";
		description = "";
		lienIcone = "";
		nomJeuDefaut = "";
		nomEditable = true;
		listExeGraphique = new List<int>();
		tempsDefaut = 60;
		choixTemps = false;
		difficulteDefaut=0;
		choixDifficulte = false;
		dateDefaut = new DateFiltre();
		offrirChoixDate = false;
		filtreSensorielForcer = new List<int>();
		offrirChoixFiltreSensoriel=false;
		listSequence=new List<int>();
		formulairePublic = true;
		actif = true;
		version = 0;
		niveauUtilisateur=0;
		niveauExperience=0;

		tempsMin = 30;
		tempsMax = 120;

        pourEhpad = true;
        pourResidenceService = true;

		idVgDefautEhpad=-1;
		idVgDefautResidenceService=-1;

		idNouvelleVersionGraphique = -1;

		nomRegleJeu="";

		avecScore = true;
	}

	/// <summary>
	/// Adds an access-level label only in moderation sessions or for team members; everyone else
	/// sees the bare module name. Thresholds are tested in order: 0 gives free, 1 to 1000 and any
	/// negative value give client, 1001 to 1500 give partner, and anything higher gets the team
	/// label. For example, 1200 fails the 1000 test and stops at the 1500 one.
	/// </summary>
	public string afficherNomFormulaire(){
		if (InfoGeneral.enModeration || AccesAppli.membreEquipePelradex()) {
			if(niveauUtilisateur==0){
				return nomModule+" (gratuit)";
			}

			if(niveauUtilisateur<=1000){
				return nomModule+" (client)";
			}
			if(niveauUtilisateur<=1500){
				return nomModule+" (partenaire)";
			}

			return nomModule+" (équipe pelradex)";
		}
		else{
			return nomModule;
		}
	}

	public static List<FormulaireJeu> listPreCharge = new List<FormulaireJeu>();

	/// <summary>
	/// Keeps the first form loaded for each ID, so a later form with the same ID, even a newer
	/// version, is dropped without notice.
	/// </summary>
	public static void ajoutNewFormulaire(FormulaireJeu inFormulaire){
		if (recupFormulairePrecharge (inFormulaire.ID) == null) {
			listPreCharge.Add (inFormulaire);
		}
	}

	/// <summary>
	/// Linear scan that returns the first match, or null when the ID is not cached.
	/// </summary>
	public static FormulaireJeu recupFormulairePrecharge(int inIdFormulaire){
		int sizeList = listPreCharge.Count;
		for(int i=0;i<sizeList;i++){
			if(listPreCharge[i].ID == inIdFormulaire){
				return listPreCharge[i];
			}
		}
		return null;
	}

	/// <summary>
	/// True for exactly the seven musical form IDs listed here; the conference forms and all others
	/// return false.
	/// </summary>
	public static bool estAnimationMusicaleVsIdFormulaire(int inIdFormulaire){
		if (inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_BOITE_A_MUSIQUE || 
			inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_LOTO_MUSICALE || 
			inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_JUKEBOX || 
			inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_DEVINEZ_LES_PAROLES || 
			inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_BOITE_A_SONS || 
			inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_BOITE_A_SONS2 || 
			inIdFormulaire == FormulaireJeu.ID_FORMULAIRE_QUIZZ_BOITE_A_MUSIQUE) { 
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Null when no animation is in use, or when that animation's form has not been cached yet.
	/// </summary>
	public static FormulaireJeu recupFormulaireActuel(){
		if (AnimationAutomate.animationActuellementUtilisee != null) {
			return recupFormulairePrecharge(AnimationAutomate.animationActuellementUtilisee.idFormulaire);
		} else {
			return null;
		}
	}

}
