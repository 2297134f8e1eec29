using System.Collections;
using UnityEngine;

/**
*       ModifierNoteAnimationBDD
*   Met a jour la note moyenne d'une animation quand un utilisateur change sa note (-1 : pas de
*   note); retour du serveur "MAJ reussi!"
*/

public class ModifierNoteAnimationBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator modifierDansBDD(string inNomTable, int inIdAnimation, int inAncienneNote, int inNouvelleNote)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inIdAnimation.ToString());
        monFormulaire.AddField("ancienneNote", inAncienneNote.ToString());
        monFormulaire.AddField("nouvelleNote", inNouvelleNote.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommentaire/modifierNoteAnimationBDD.php", monFormulaire, r => { retourPhp = r; FonctionDebug.Log("Modification note animation : " + retourPhp); }));
    }
}
