using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/**
*       AjoutModifierCommentaireNoteBDD
*   Ajoute un commentaire (ID -1) ou enregistre ses modifications; retour : l'ID du commentaire
*/

public class AjoutModifierCommentaireNoteBDD : MonoBehaviour
{
    public string retourPhp = "";

    public IEnumerator ecrireDansBDD(string inNomTable, int inId, string inObjetJson, int inIdEditeur, int inNote, int inIdAnimation, int inVersionAnimation, bool inActif)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inId.ToString());
        monFormulaire.AddField("OBJET_UNITY", inObjetJson);
        monFormulaire.AddField("idEditeur", inIdEditeur.ToString());
        monFormulaire.AddField("note", inNote.ToString());
        monFormulaire.AddField("idAnimation", inIdAnimation.ToString());
        monFormulaire.AddField("versionAnimation", inVersionAnimation.ToString());
        monFormulaire.AddField("actif", inActif ? "1" : "0");
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommentaire/ajoutModifierCommentaireNoteBDD.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourPhp = www.downloadHandler.text;
            }
        }
    }

    public string recupRetourPhp()
    {
        return retourPhp;
    }
}
