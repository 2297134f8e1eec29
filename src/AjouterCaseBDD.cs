using System.Collections;
using UnityEngine;

/**
*       AjouterCaseBDD
*   Ajoute un objet dans une table de la bdd, ou le remplace si son ID existe deja
*/

public class AjouterCaseBDD : MonoBehaviour
{
    public string retourPhp = "";
    /// <summary>
    /// Le script appele (AjouterCaseBDDretourObjet en appelle un autre).
    /// </summary>
    protected string nomScript = "scriptCommun/ajouterCaseBDD.php";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       ecrireDansBDD(...)
    *   retour du serveur : "Ajout reussi" pour un nouvel objet, "MAJ reussi!" pour une mise a jour
    */
    public IEnumerator ecrireDansBDD(string inNomTable, int inId, string inObjetJson, int inVersion, bool inActif, bool inPublic, int inNiveauUtilisateur, int inNiveauExperience)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("ID", inId.ToString());
        monFormulaire.AddField("OBJET_UNITY", inObjetJson);
        monFormulaire.AddField("version", inVersion.ToString());
        monFormulaire.AddField("actif", inActif ? "1" : "0");
        monFormulaire.AddField("public", inPublic ? "1" : "0");
        monFormulaire.AddField("niveauUtilisateur", inNiveauUtilisateur.ToString());
        monFormulaire.AddField("niveauExperience", inNiveauExperience.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD(nomScript, monFormulaire, r => { retourPhp = r; FonctionDebug.Log("retour ajout BDD : " + retourPhp); }));
    }

    public string recupRetourPhp()
    {
        return retourPhp;
    }
}
