/*
 * Lists every tool read from the "outils" table and opens the edit scene either for a new tool or,
 * through each row, for an existing one. Awake adds the reader component. Start runs the read, and
 * only after the read has finished is the JSON turned into OutilPelradex objects and one row made
 * per object. The edit scene learns which tool to show only through InfoOM.outilEnEdition, so each
 * button sets that field before it loads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GO_ChoixOutil : MonoBehaviour
{
    public GameObject supportOutil;
    public GameObject afficheurOutil;

    LectureBDD lectureOutilBDD;
    
    void Awake()
    {
        lectureOutilBDD = gameObject.AddComponent<LectureBDD>();
    }
    void Start()
    {
        StartCoroutine(LectureOutil());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator LectureOutil()
    {
        // Waits for the whole read before calling recupTableauJson, so the JSON array is complete
        // when it is parsed.
        yield return StartCoroutine(lectureOutilBDD.lancerLecture("outils", false, ""));

        List<OutilPelradex> localOutil = FonctionGeneral.recupListObjetApartirJson<OutilPelradex>(lectureOutilBDD.recupTableauJson());

        afficherToutOutils(localOutil);
    }

    #region CLIC
    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
    public void clicCreer()
    {
        // A fresh OutilPelradex replaces any tool kept from an earlier edit, so the edit scene
        // opens with default values.
        InfoOM.outilEnEdition = new OutilPelradex();
        SceneControllerLauncher.loadByName("GO_EditOutil");
    }

    #endregion
    #region AFFICHAGE_DONNEE
    void afficherToutOutils(List<OutilPelradex> inListOutils)
    {
        for(int i = 0; i < inListOutils.Count; i++)
        {
            afficherOutil(inListOutils[i]);
        }
    }
    void afficherOutil(OutilPelradex inOutil)
    {
        // Each row is a copy of the afficheurOutil template, made as a child of supportOutil so it
        // lands in the list container.
        GameObject localGO = Instantiate(afficheurOutil, supportOutil.transform);
        // A copy keeps the template's active state, so the row is switched on in case the template
        // itself is hidden.
        localGO.SetActive(true);

        localGO.GetComponent<GO_AfficheurOutil>().init(inOutil);
    }
    #endregion
}
