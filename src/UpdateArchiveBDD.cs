using System.Collections;
using UnityEngine;
using UnityEngine.Networking;


/**
*       UpdateArchiveBDD
*   Ajoute ou modifie un objet dans la bdd 
*/

public class UpdateArchiveBDD : MonoBehaviour
{


    public string retourPhp = "";

    // Start is called before the first frame update
    void Start()
    {
        retourPhp = "";
    }

    // Update is called once per frame
    void Update()
    {

    }


    /**
    *       ecrireDansBDD(ListAncienneUtilisation)
    *   envoie la liste des anciennes utilisations d'un etablissement a la bdd
    */
    public IEnumerator ecrireDansBDD(ListAncienneUtilisation inObjetUnity)
    {
        // Cleared before every send, so a failed request leaves an empty reply and
        // enregistrementOK returns false.
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        // Sends the serialized list together with the database connection settings from
        // InfoGeneral.
        monFormulaire.AddField("OBJET_UNITY",JsonUtility.ToJson(inObjetUnity));
        monFormulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        monFormulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        monFormulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        monFormulaire.AddField("nomBdd", InfoGeneral.nomBdd);

        // The using block disposes the request once the reply has been read.
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer+"scriptUtilisationAnimation/AjoutModifListAnciennesUtilisations.php", monFormulaire))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(envoiObjetBDD(www));
        }
    }

    /// <summary>
    /// Called after SendWebRequest has completed. It only records the reply text, or logs the
    /// error.
    /// </summary>
    IEnumerator envoiObjetBDD(UnityWebRequest w){
        yield return w;
        if (w.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("ERREUR PHP: "+w.error);
        }
        else
        {
            if(w.downloadHandler.text == null){
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }else{
                retourPhp = w.downloadHandler.text;
            }
        }
    }

    /// <summary>
    /// Success requires this exact reply text. Any other reply, including an empty one, counts as a
    /// failure.
    /// </summary>
    public bool enregistrementOK(){
        return (retourPhp == "ajout reussi");
    }
}
