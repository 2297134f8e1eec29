using System.Collections;
using UnityEngine;

/**
*       Mc_CreerNouvelUtilisateurBDD
*   Cree le compte d'un nouvel utilisateur
*/

public class Mc_CreerNouvelUtilisateurBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour (aussi dans InfoMC.retourServer) : le nouvel utilisateur en json {"ID":..., avec son mot de passe provisoire}, ou "mail existe"
    public IEnumerator envoyerUtilisateurBDD(Utilisateur inUtilisateur, string inNomTable)
    {
        retourServer = "";
        InfoMC.retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inUtilisateur));
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("ModuleDeConnexion/scriptPhp/creerNouvelUtilisateurBDD.php", monFormulaire, r => { retourServer = r; InfoMC.retourServer = retourServer; }));
    }
}
