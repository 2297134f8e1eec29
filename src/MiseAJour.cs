/*
 * Serializable record of an application update: version numbers, date, name and description texts,
 * an image link and an application archive link, with ID -1 by default.
 */
using UnityEngine;
using System;

 [Serializable()]
public class MiseAJour{
	public int ID;
	public int version;
	public int versionObsolete;
	public int versionModeration;
	public string date;
	public string nom;
	public string description;
	public string lienImage;
	public string lienZipAppli;

	public MiseAJour(){
		ID = -1;
		version=0;
		versionObsolete=0;
		versionModeration=0;
		date="";
		nom="mise à jour";
		description="";
		lienImage ="";
		lienZipAppli="";
	}

}
