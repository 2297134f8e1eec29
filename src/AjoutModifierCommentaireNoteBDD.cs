/*
 * Sends a comment with its editor, note, activity and activity version to the comment script as a
 * form, and keeps the script's raw reply as text. A caller starts ecrireDansBDD as a coroutine,
 * waits for it to end, then reads recupRetourPhp.
 */
using System.Collections;
using UnityEngine;

/**
*       AjoutModifierCommentaireNoteBDD
*   Ajoute un commentaire (ID -1) ou enregistre ses modifications; retour : l'ID du commentaire
*/

public class AjoutModifierCommentaireNoteBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator ecrireDansBDD(string inNomTable, int inId, string inObjetJson, int inIdEditeur, int inNote, int inIdAnimation, int inVersionAnimation, bool inActif)
    {
        // Emptied first, so that a reply left by an earlier call is not taken for this one's.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inId.ToString());
        monFormulaire.AddField("OBJET_UNITY", inObjetJson);
        monFormulaire.AddField("idEditeur", inIdEditeur.ToString());
        monFormulaire.AddField("note", inNote.ToString());
        monFormulaire.AddField("idAnimation", inIdAnimation.ToString());
        monFormulaire.AddField("versionAnimation", inVersionAnimation.ToString());
        // The flag goes as "1" or "0" because the form only carries text.
        monFormulaire.AddField("actif", inActif ? "1" : "0");
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommentaire/ajoutModifierCommentaireNoteBDD.php", monFormulaire, r => retourPhp = r));
    }

    public string recupRetourPhp()
    {
        return retourPhp;
    }
}
