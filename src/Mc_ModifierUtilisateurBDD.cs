/*
 * Posts an edited user as JSON, with its table name, to a server script. The raw reply lands in
 * retourServer once the coroutine has finished.
 */
using System.Collections;
using UnityEngine;

/**
*       Mc_ModifierUtilisateurBDD
*   Enregistre les modifications d'un utilisateur existant
*/

public class Mc_ModifierUtilisateurBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour : "modification réussie"
    public IEnumerator envoyerModifUtilisateurBDD(Utilisateur inUtilisateur, string inNomTable)
    {
        // Cleared before posting. Unlike the establishment sender, this one leaves
        // InfoMC.retourServer untouched, so callers must read this field.
        retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inUtilisateur));
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("ModuleDeConnexion/scriptPhp/modifierUtilisateurBDD.php", monFormulaire, r => retourServer = r));
    }
}
