using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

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
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommentaire/modifierNoteAnimationBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourPhp = www.downloadHandler.text;
                FonctionDebug.Log("Modification note animation : " + retourPhp);
            }
        }
    }
}
