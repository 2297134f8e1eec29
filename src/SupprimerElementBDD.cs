/*
 * Deletes one row of a database table by posting its table name and ID to a server script, and
 * keeps the server's reply in retourPhp. Run supprimerDansBDD as a coroutine to its end before
 * calling enregistrementOK.
 */
using System.Collections;
using UnityEngine;

/**
*       SupprimerElementBDD
*   Supprime une ligne d'une table de la bdd
*/

public class SupprimerElementBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       supprimerDansBDD(string, int)
    *   retour du serveur "suppression reussie"
    */
    public IEnumerator supprimerDansBDD(string inNomTable, int inId)
    {
        // Cleared first so that a reply left by an earlier call cannot make enregistrementOK true
        // for this one.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inId.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommun/supprimerElementBDD.php", monFormulaire, r => retourPhp = r));
    }

    public bool enregistrementOK()
    {
        // Only this exact reply counts as success.
        return retourPhp == "suppression reussie";
    }
}
