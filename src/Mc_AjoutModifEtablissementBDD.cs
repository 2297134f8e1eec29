/*
 * Posts an establishment as JSON, with the target table name, to a server script. The raw reply is
 * kept both in this component and in InfoMC.retourServer, so a caller can read it after yielding
 * on the coroutine.
 */
using System.Collections;
using UnityEngine;

/**
*       Mc_AjoutModifEtablissementBDD
*   Ajoute un etablissement (ID -1) ou enregistre ses modifications
*/

public class Mc_AjoutModifEtablissementBDD : MonoBehaviour
{
    public string retourServer = "";

    // retour (aussi dans InfoMC.retourServer) : "modifie"
    public IEnumerator envoyerAjoutModifEtablissementBDD(Etablissement inEtablissement, string inNomTable)
    {
        // Both reply slots are cleared before posting, so a reply from an earlier request is not
        // taken for this one's before the callback runs.
        retourServer = "";
        InfoMC.retourServer = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", JsonUtility.ToJson(inEtablissement));
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("ModuleDeConnexion/scriptPhp/ajoutModifEtablissementBDD.php", monFormulaire, r => { retourServer = r; InfoMC.retourServer = retourServer; }));
    }
}
