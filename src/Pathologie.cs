/*
 * Serializable pathology record that links to animation IDs, with a static cache.
 * ajoutPathologiePrecharge adds an entry only when recupPathologiePrecharge finds none with that
 * ID, so the first record loaded for an ID is kept and later ones are ignored. Lookup is a linear
 * scan that returns null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


 [Serializable()]
public class Pathologie {
	public int ID;
	public string nom;
	public string description;
	public string lienIcone;

	public List<int> liensAnimation;

	public bool actif;
	public bool isPublic;
	public int version;

	public int niveauUtilisateur;	
	public int niveauExperience;

	public Pathologie(){
		ID = -1;
		nom = "";
		description = "";
		lienIcone = "";
		liensAnimation = new List<int> ();
		actif = true;
		isPublic=true;
		version = 0;

		niveauUtilisateur=0;
		niveauExperience=0;
	}

	public static List<Pathologie> listPreCharge = new List<Pathologie>();

	public static void ajoutPathologiePrecharge(Pathologie inPathologie){
		if (recupPathologiePrecharge (inPathologie.ID) == null) {
			listPreCharge.Add (inPathologie);
		}
	}

	public static Pathologie recupPathologiePrecharge(int inIdPathologie){
		int sizeList = listPreCharge.Count;
		for(int i=0;i<sizeList;i++){
			if(listPreCharge[i].ID == inIdPathologie){
				return listPreCharge[i];
			}
		}
		return null;
	}
}
