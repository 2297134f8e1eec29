/*
 * Serializable description of a tool: name, description, image link and the name of its first
 * scene. Unlike the other records here, it starts inactive and non-public.
 */
using UnityEngine;
using System;

 [Serializable()]
public class OutilPelradex {

	public int ID;
	public string nom;
	public string description;
	public string lienImage;
	public string nomPremiereSceneOutil;
	public bool actif; 
	public bool outilPublic;
	public int version;

	public int niveauUtilisateur;	
	public int niveauExperience;

	public OutilPelradex(){
		ID = -1;
		nom = "";
		description = "";
		lienImage = "";
		nomPremiereSceneOutil = "";
		actif = false;
		outilPublic = false;
		version = 0;

		niveauUtilisateur=0;
		niveauExperience=0;
	}
}
