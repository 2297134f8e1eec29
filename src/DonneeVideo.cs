using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


[Serializable]
public class DonneeVideo {
    /// <summary>
    /// -1 means the record has no identifier yet; the lookups below and idDonneeVideo on a
    /// DataBlock use -1 as "no video".
    /// </summary>
    public int ID=-1;
    public int type;    // Type de la vidéo ( Actualité, Documentaire, Extrait de films .. etc )
    public const int TYPE_ACTUALITE = 0;
    public const int TYPE_MAGAZINE = 1;
    public const int TYPE_DOCUMENTAIRE = 2;
    public const int TYPE_DIVERTISSEMENT = 3;
    public const int TYPE_INTERPRETATION = 4;
    public const int TYPE_PRODUCTION_PELRADEX = 5;
    public const int TYPE_EXTRAIT_FILM = 6;
    public const int TYPE_PUBLICITE = 7;
    /// <summary>
    /// nomTypeVideo is indexed by the TYPE_ constants, so its order must match them: index 5 must
    /// stay at position 5, and a new type needs both a constant and a name at the same index.
    /// </summary>
    public static string[] nomTypeVideo = { "Actualité", "Magazines", "Documentaires", "Divertissement", "Interprétation", "Production Pelradex", "Extrait de film", "Publicité" };

    public bool desactive;
    public string nom = "";
    public string legende = "";
    public DateFiltre dateDeLaVideo = new DateFiltre();
    public string auteur = "";
    public string editeur = "";
    public List<ExtraitVideo> listExtrait = new List<ExtraitVideo>();
    public List<int> listIdTheme = new List<int>();     

    public const string repertoireVideoBibliothequeServeur = "upload/Video/BibliothequeVideo/";     // Le répertoire où se trouve la video dans le serveur.
    public const string repertoireImagePreviewVideo = "upload/Video/ImagePreview/";     // Le répertoire où se trouvent les images d'aperçu dans le serveur.

    // SECTION LIST DES DONNÉES PRÉCHARGÉES POUR GAGNER DU TEMPS :
    public static List<DonneeVideo> listPreCharge = new List<DonneeVideo>();     // contient toute la liste des donnée Video chargé au démarrage. 
    /// <summary>
    /// Linear search of the list loaded at startup; returns the first match or null if the ID is
    /// absent, and skips null entries rather than throwing.
    /// </summary>
    public static DonneeVideo recupDonneeVideoPrecharge( int inIdDonneVideo ) {
        for ( int i = 0; i < listPreCharge.Count; i++ ) {
            if (listPreCharge[i] != null ) if ( listPreCharge[i].ID == inIdDonneVideo ) {
                    return listPreCharge[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Same search as recupDonneeVideoPrecharge but over a given list; the list itself must not be
    /// null, and on duplicate IDs the first one wins.
    /// </summary>
    public static DonneeVideo recupDonneeDansList( int inIdDonnee , List<DonneeVideo> inListDonnee ) {
        for (int i = 0; i < inListDonnee.Count; i++){
            if (inListDonnee[i] != null) if (inListDonnee[i].ID == inIdDonnee) {
                    return inListDonnee[i];
            }
        }
        return null;
    }
    
    // Vérification s'il y a une différence entre 2 donnée (enligne et local) lors d'un export en mode famille. 
    public static bool differenceEntre2DonneePourExportModeFamille(DonneeVideo inDonnee1 , DonneeVideo inDonnee2) {
        // Any differing field returns true at once, so the order only affects speed. listIdTheme
        // and desactive are not compared, so changes to them alone do not count as a difference
        // for export.
        if (inDonnee1.ID != inDonnee2.ID) { return true; }
        if (inDonnee1.legende != inDonnee2.legende) { return true; }
        if (inDonnee1.nom != inDonnee2.nom ) { return true; }
        if (DateFiltre.differenceDate(inDonnee1.dateDeLaVideo, inDonnee2.dateDeLaVideo) ) { return true; }
        if ( inDonnee1.auteur != inDonnee2.auteur ) { return true; }
        if (inDonnee1.editeur != inDonnee2.editeur) { return true; }
        // Vérification des extraits de la donnée.
        if (inDonnee1.listExtrait.Count != inDonnee2.listExtrait.Count) { return true; }
        for ( int i = 0; i < inDonnee1.listExtrait.Count; i++ ) {
            if ( ExtraitVideo.differenceEntre2extrait(inDonnee1.listExtrait[i], inDonnee2.listExtrait[i]) ) {
                return true;
            }
        }
        return false;
    }

    // Vérification si une question utilise cette donnée
    // return true si l'une des list utilise la donnée.
    public static bool questionContientDonnee(int inIdDonneeVideo, QuestionEnLigne inQuestion) {
        // The four lists are checked in turn and the first hit returns; none of them may be null.
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.question)) { return true; }
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.reponses)) { return true; }
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.astuce)) { return true; }
        if (listDataBlockContientDonnee(inIdDonneeVideo, inQuestion.indices)) { return true; }
        return false;
    }

    // return true si au moins l'un des dataBlock contient la donnée.
    public static bool listDataBlockContientDonnee( int inIdDonneeVideo , List<DataBlock> inListDataBlock ) {
        // An empty list returns false. Passing -1 matches every block that has no video.
        for(int i = 0; i < inListDataBlock.Count;i++ ) {
            if ( inListDataBlock[i].idDonneeVideo == inIdDonneeVideo ) {
                return true;
            }
        }
        return false;
    }
}


/// <summary>
/// Extrait vidéo
/// </summary>
[Serializable]
public class ExtraitVideo {
    // LES DONNÉES MODÈLES : (valeur par défaut)
    public static DateFiltre dateAchatParDefaut;

    public string nom = "";
    // CHAMP POUR L'APERCU :
    public string lienServeurApercu = "";  // Le lien du fichier sur le serveur.
    public string tailleApercu = "";
    public int idBibliImage = -1; // le numeroIdentification de l'image qui servira d'apercu

    // CHAMP POUR LA VIDEO :    
    public string lienServeurVideo="";  // Le lien du fichier sur le serveur.
    public string tailleVideo = "";

    // Information supplémentaire :
    public DateFiltre dateAchatParPelradex = new DateFiltre();
    public string numeroIdentification = "";    
    
    /// <summary>
    /// Both clips must be non-null. Strings are compared by value and sizes as text, so "10" and
    /// "10.0" differ.
    /// </summary>
    public static bool differenceEntre2extrait(ExtraitVideo inExtrait1 , ExtraitVideo inExtrait2) {
        if ( inExtrait1.nom != inExtrait2.nom ) { return true; }
        if ( inExtrait1.lienServeurApercu != inExtrait2.lienServeurApercu ) { return true; }
        if ( inExtrait1.tailleApercu != inExtrait2.tailleApercu ) { return true; }
        if ( inExtrait1.idBibliImage != inExtrait2.idBibliImage ) { return true; }
        if ( inExtrait1.lienServeurVideo != inExtrait2.lienServeurVideo ) { return true; }
        if ( inExtrait1.tailleVideo != inExtrait2.tailleVideo ) { return true; }
        if ( DateFiltre.differenceDate(inExtrait1.dateAchatParPelradex , inExtrait2.dateAchatParPelradex ) ) { return true; }
        if ( inExtrait1.numeroIdentification != inExtrait2.numeroIdentification ) { return true; }
        return false;
    }
}
