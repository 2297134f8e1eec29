/*
 * Holds one client establishment and derives its client status from its FacturationEtablissement.
 * estClient delegates to the billing record, and the formula checks combine its access flags on
 * top of it, so a non-client fits no formula. The current establishment and a cache of loaded ones
 * are static and shared, with lookup by ID.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Un etablissement client (table etablissement).
/// </summary>
[Serializable]
public class Etablissement
{
    public int ID = -1;
    public string raisonSocial = "";
    public FacturationEtablissement facturation = new FacturationEtablissement();
    public List<int> listIdUtilisateur = new List<int>();
    public string secteur = "";
    /// <summary>0 EHPAD, 1 residence services.</summary>
    public int typeEtablissement = 0;
    public int idGroupementJuridique = -1;
    public int numeroDepartement;
    public string nomDepartement = "";
    public string nomRegion = "";
    public long numSiret;
    public string adresse = "";
    public int codePostal;
    public string ville = "";
    public string telephone = "";
    public string url = "";
    public string email = "";
    public int nombreLits;
    public int nombreLitsFactures;
    public float prixNegocieParMois;
    public int nbUtilisateurSupplementaire;
    public int idReferentPelradex = -1;
    public string latitude = "";
    public string longitude = "";

    /// <summary>
    /// Niveau d'acces donne par la facturation (1000 client, 1500 partenaire, 10001 et plus equipe
    /// Pelradex).
    /// </summary>
    public int niveauUtilisateur()
    {
        return facturation.nouveauNiveauUtilisateur;
    }

    public bool estClient()
    {
        return facturation.estClient();
    }

    public bool estClientForfaitHeure()
    {
        // The hourly package only counts for a current client: forfaitHeure set with an engagement
        // already ended gives false.
        return estClient() && facturation.forfaitHeure;
    }

    /// <summary>
    /// Les formules : animation et/ou remue-meninges seuls, jukebox seul, gazette seule, ou tout.
    /// Un client dont les acces ne forment aucune de ces formules est "anormal".
    /// </summary>
    public bool estClientSeulementAnimationRemueMeninge()
    {
        FacturationEtablissement f = facturation;
        return estClient() && (f.accesAnimation || f.accesRemueMeninge) && !f.accesJukeBox && !f.accesGazette && !f.accesGazetteEditable;
    }

    public bool estClientSeulementJukebox()
    {
        FacturationEtablissement f = facturation;
        return estClient() && f.accesJukeBox && !f.accesAnimation && !f.accesRemueMeninge && !f.accesGazette && !f.accesGazetteEditable;
    }

    public bool estClientSeulementGazette()
    {
        FacturationEtablissement f = facturation;
        // Either gazette flag is enough, so a client whose only access is accesGazetteEditable
        // fits this formula.
        return estClient() && (f.accesGazette || f.accesGazetteEditable) && !f.accesAnimation && !f.accesRemueMeninge && !f.accesJukeBox;
    }

    public bool estClientPackageComplet()
    {
        FacturationEtablissement f = facturation;
        // accesGazetteEditable is neither required nor excluded, so a client with the four main
        // accesses is complete whether or not it has it.
        return estClient() && f.accesAnimation && f.accesRemueMeninge && f.accesJukeBox && f.accesGazette;
    }

    public bool estClientAnormale()
    {
        // Example: a client with animation and jukebox only fails all four formula checks, since
        // each one excludes the other access, so it counts as abnormal.
        return estClient() && !estClientSeulementAnimationRemueMeninge() && !estClientSeulementJukebox() && !estClientSeulementGazette() && !estClientPackageComplet();
    }

    /// <summary>
    /// Etablissement de l'utilisateur connecte.
    /// </summary>
    public static Etablissement etablissementActuel = null;
    public static List<Etablissement> listPreCharge = new List<Etablissement>();

    public static Etablissement recupEtablissementPrecharge(int inIdEtablissement)
    {
        // Linear search that returns the first entry with the ID, or null when none matches or the
        // cache is empty.
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdEtablissement)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }
}
