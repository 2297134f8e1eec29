using System.Collections;
using UnityEngine;

/**
*       AjouterObjetJsonBDD
*   Envoie un objet json a un script de la bdd qui l'ajoute dans une table
*/

public class AjouterObjetJsonBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       ecrireDansBDD(string, string, string)
    *   poste nomTable et OBJET_UNITY au script; retour du serveur "ajout reussi"
    */
    public IEnumerator ecrireDansBDD(string inScriptPhp, string inNomTable, string inObjetJson)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("OBJET_UNITY", inObjetJson);
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD(inScriptPhp, monFormulaire, r => retourPhp = r));
    }

    public bool enregistrementOK()
    {
        return retourPhp == "ajout reussi";
    }
}
