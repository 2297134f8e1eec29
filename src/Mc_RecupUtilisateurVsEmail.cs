using System.Collections;
using UnityEngine;

/**
*       Mc_RecupUtilisateurVsEmail
*   Lit l'utilisateur qui a cet email
*/

public class Mc_RecupUtilisateurVsEmail : MonoBehaviour
{
    public string retourServer = "";

    // retour : l'utilisateur en json, ou "email inconnu"
    public IEnumerator envoyerEmailUtilisateur(string inEmail, string inNomTable)
    {
        retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("email", inEmail);
        monFormulaire.AddField("nomTable", inNomTable);
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("ModuleDeConnexion/scriptPhp/recupUtilisateurVsEmailBDD.php", monFormulaire, r => retourServer = r));
    }
}
