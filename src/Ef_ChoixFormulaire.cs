/*
 * Lists every saved game form for the editor. Awake adds a LectureBDD component, and Start uses it
 * to read the "formulaire_jeu" table. Each returned JSON string is parsed into a FormulaireJeu and
 * shown in its own Ef_AfficheurFormulaire prefab under supportFormulaire. Every row is given the
 * same dialog launcher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_ChoixFormulaire : MonoBehaviour
{
    public GameObject supportFormulaire;

    private LectureBDD lectureFormulaireBDD;

    public DialogueModaleLauncher dialog;

    // Start is called before the first frame update
    void Awake(){
        lectureFormulaireBDD = gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {
        StartCoroutine(LectureFormulaire());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private IEnumerator LectureFormulaire(){
        
        // Waits for the whole read to finish, so recupTableauJson is only called once the reader
        // holds its result.
        yield return StartCoroutine(lectureFormulaireBDD.lancerLecture("formulaire_jeu",false,""));
        afficherToutFormulaire(lectureFormulaireBDD.recupTableauJson());
    }

    public void clicAnnulerChoixFormulaire(){
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    private void afficherToutFormulaire(string[] inTableauJson){
        for(int i=0; i<inTableauJson.Length; i++){
            afficherFormulaire(inTableauJson[i]);
        }
    }

    private void afficherFormulaire(string inJson){
        GameObject tempInstance = Instantiate(Resources.Load("Ef_AfficheurFormulaire", typeof(GameObject)) as GameObject);
        tempInstance.GetComponent<Ef_AfficheurFormulaire>().majFormulaire(JsonUtility.FromJson<FormulaireJeu>(inJson),dialog);
        // SetParent keeps world scale by default, which would change the local scale under a
        // scaled parent. The prefab's local scale is saved before reparenting and put back
        // afterwards.
        Vector3 tempEchelle = tempInstance.transform.localScale;
        tempInstance.transform.SetParent(supportFormulaire.transform);
        tempInstance.transform.localScale = tempEchelle;
    }

    /// <summary>
    /// Returns true as soon as one toggle is on. Returns false when none are on or the array is
    /// empty.
    /// </summary>
    private bool verifTypes(GameObject[] inObjetSaisiType){
        for(int i=0; i<inObjetSaisiType.Length; i++){
            if(inObjetSaisiType[i].GetComponent<Toggle>().isOn){
                return true;
            }
        }
        return false;
    }

    
    
}
