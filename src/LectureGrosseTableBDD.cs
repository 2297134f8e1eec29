using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

/**
*       LectureGrosseTableBDD
*   Lit une grande table de la bdd par blocs de lignes, dans l'ordre des ID
*/

public class LectureGrosseTableBDD : MonoBehaviour
{
    public string retourPhp = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       recupListObjetJSONDansGrosseTableBDD<T>(...)
    *   ajoute a inList les objets de la table, lus par blocs de inNbLigneParBloc lignes;
    *   si un bloc echoue, la liste est videe
    */
    public IEnumerator recupListObjetJSONDansGrosseTableBDD<T>(string inNomTable, List<T> inList, int inNbLigneParBloc, string inNomDonnees, PopupChargement inPopup)
    {
        int idDepart = 0;
        while (true)
        {
            yield return StartCoroutine(lectureBloc(inNomTable, idDepart, inNbLigneParBloc));
            string[] tableauJson = LectureBDD.decouperTableauJson(retourPhp);
            if (retourPhp == "" || !FonctionGeneral.tentativeEnregistrementJSONDansList<T>(inNomDonnees, tableauJson, inList, null, inPopup))
            {
                FonctionDebug.Log("ERREUR lecture " + inNomTable + " apres l'ID " + idDepart);
                inList.Clear();
                yield break;
            }
            if (inPopup != null)
            {
                inPopup.Open(inNomDonnees + " : " + inList.Count);
            }
            if (tableauJson.Length < inNbLigneParBloc)
            {
                yield break;
            }
            idDepart = (int)JObject.Parse(tableauJson[tableauJson.Length - 1])["ID"];
        }
    }

    IEnumerator lectureBloc(string inNomTable, int inIdDepart, int inNbLigne)
    {
        retourPhp = "";

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("nomTable", inNomTable);
        monFormulaire.AddField("idDepart", inIdDepart.ToString());
        monFormulaire.AddField("nbLigne", inNbLigne.ToString());
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommun/lectureGrosseTableBDD.php", monFormulaire, r => retourPhp = r));
    }
}
