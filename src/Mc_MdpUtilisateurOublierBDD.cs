using System.Collections;
using UnityEngine;

/**
*       Mc_MdpUtilisateurOublierBDD
*   Demande au serveur d'envoyer un nouveau mot de passe par email (script donne par l'appelant)
*/

public class Mc_MdpUtilisateurOublierBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour : "mail envoye", ou "email inconnu"
    public IEnumerator envoyerEmailUtilisateur(Mc_ObjetLogin inLogin, string inAdresseScript)
    {
        retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inLogin));
        yield return StartCoroutine(LectureBDD.posterFormulaireAdresseBDD(inAdresseScript, monFormulaire, r => retourServer = r));
    }
}
