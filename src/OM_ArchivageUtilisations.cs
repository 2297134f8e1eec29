/*
 * Admin tool that archives usage records by establishment. init loads the current usages, the
 * archived old usage lists, the light old usage lists and the lists of recent usages. It then
 * groups the current and recent usages by idEtablissement into one dictionary. Two buttons must be
 * used in order. The first merges each establishment's usages into its old usage list and writes
 * that list. Only when no write failed does it reveal the second, which copies chosen usages into
 * a yearly archive table and deletes them from "utilisations". The grouping dictionary and the
 * list of establishments already done are shared by these steps and kept across retries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OM_ArchivageUtilisations : MonoBehaviour
{
    /// <summary>
    /// Set to null by init when the read or the parse fails, which later blocks the grouping step.
    /// </summary>
    private List<UtilisationAnimation> toutesNouvellesUtilisations = new List<UtilisationAnimation>();

    private List<ListAncienneUtilisation> listDeListeAncienneUtilisationArchive= new List<ListAncienneUtilisation>();
    private List<ListAncienneUtilisation> listDeListeAncienneUtilisation = new List<ListAncienneUtilisation>();
    private List<ListDerniereUtilisation> listDeListeObsoleteUtilisationRecente = new List<ListDerniereUtilisation>();

    /// <summary>
    /// Built once by init from the "utilisations" table and from every recent list. Both button
    /// actions walk this same dictionary.
    /// </summary>
    private Dictionary<int,List<UtilisationAnimation>> listUtilisationVsIdEtablissement = new Dictionary<int, List<UtilisationAnimation>>();

    public GameObject boutonMAJarchiveAncienneUtilisation;

    public GameObject boutonDeplacerNouvelleUtilisationVersArchive;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Per-establishment cap used by recupListUtilisationAarchiver. At most 99 real usages are
    /// kept: for example, 120 real usages leave 99 kept and 21 to archive.
    /// </summary>
    private const int NB_UTILISATION_MAX_AVANT_ARCHIVAGE = 100;


    /// <summary>
    /// The OK list is never cleared, so a retry skips establishments already written. The ERREUR
    /// list is cleared at the start of each run.
    /// </summary>
    private List<int> listEtablissementMAJarchiveAncienneUtilisation_OK = new List<int>();
    private List<int> listEtablissementMAJarchiveAncienneUtilisation_ERREUR = new List<int>();

    /// <summary>
    /// Reset and counted by majAncienneUtilisationVsNouvelleUtilisation, and read by the caller
    /// right after each merge to decide whether a write is needed.
    /// </summary>
    private int modifListAncienneUtilisation = 0;

    private UpdateArchiveBDD scriptUpdateArchiveBDD;
    private AjouterObjetJsonBDD scriptArchivageBDD;
    private SupprimerElementBDD scriptSupprimerElementBDD;

    // Start is called before the first frame update
    void Start()
    {
        // Both actions stay hidden until init has loaded everything. Only the first is revealed
        // then.
        boutonMAJarchiveAncienneUtilisation.SetActive(false);
        boutonDeplacerNouvelleUtilisationVersArchive.SetActive(false);
        StartCoroutine(init());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator init(){
        popupChargement.Open("Chargement nouvelle utilisation");
        LectureBDD localScriptLectureToutesUtilisations = gameObject.AddComponent<LectureBDD>();
        // A frame passes after each AddComponent, letting Unity start the new component before its
        // coroutine is used.
        yield return null;
        yield return StartCoroutine(localScriptLectureToutesUtilisations.lancerLecture("utilisations",false,""));
        try{
            toutesNouvellesUtilisations = FonctionGeneral.recupListObjetApartirJson<UtilisationAnimation>(localScriptLectureToutesUtilisations.recupTableauJson());
            // Reading element 0 throws when the list is empty, null or starts with a null entry.
            // Each of those cases lands in the catch and leaves the list null.
            _ = toutesNouvellesUtilisations[0].autresInformations;
        }catch(System.Exception erreur){
            FonctionDebug.Log(erreur.ToString());
            toutesNouvellesUtilisations = null;
        }
        popupChargement.Open("Chargement ancienne utilisation");
        LectureGrosseTableBDD lectureAncienneUtilisationArchive = gameObject.AddComponent<LectureGrosseTableBDD>();
        yield return null;
        yield return StartCoroutine(lectureAncienneUtilisationArchive.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes",listDeListeAncienneUtilisationArchive, 200,"utilisations archivées",popupChargement));
        
        // Any failed load stops init with the buttons still hidden.
        if(listDeListeAncienneUtilisationArchive == null || listDeListeAncienneUtilisationArchive.Count == 0){
            dialog.Open("Impossible de charger anciennes utilisations archives",()=>{},"OK");
            listDeListeAncienneUtilisationArchive = null;
            popupChargement.ClosePanel();
            yield break;
        }
        
        popupChargement.Open("Chargement ancienne utilisation");
        LectureGrosseTableBDD lectureAncienneUtilisation = gameObject.AddComponent<LectureGrosseTableBDD>();
        yield return null;
        yield return StartCoroutine(lectureAncienneUtilisation.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes_new_legere",listDeListeAncienneUtilisation, 200,"utilisations archivées",popupChargement));

        if(listDeListeAncienneUtilisation == null || listDeListeAncienneUtilisation.Count == 0){
            dialog.Open("Impossible de charger anciennes utilisations",()=>{},"OK");
            listDeListeAncienneUtilisation = null;
            popupChargement.ClosePanel();
            yield break;
        }

        popupChargement.Open("Chargement obsolete utilisation recente...");
        yield return null;

        // Reuses the reader that loaded "utilisations". Its earlier result has already been
        // parsed, so it can be overwritten.
        yield return StartCoroutine(localScriptLectureToutesUtilisations.lancerLecture("list_utilisations_recentes",false,""));
        if(!FonctionGeneral.tentativeEnregistrementJSONDansList<ListDerniereUtilisation>("Historique recent",localScriptLectureToutesUtilisations.recupTableauJson(),listDeListeObsoleteUtilisationRecente,dialog,popupChargement)){
            FonctionDebug.Log("erreur chargement des historiques recents");
            dialog.Open("Impossible de charger obsolete utilisation recente",()=>{},"OK");
            listDeListeObsoleteUtilisationRecente = null;
            popupChargement.ClosePanel();
            yield break;
        }

        // A null toutesNouvellesUtilisations reaches the else branch, whose dialog sends the user
        // back to AccueilAdmin.
        if(toutesNouvellesUtilisations != null && listDeListeAncienneUtilisationArchive != null && listDeListeObsoleteUtilisationRecente != null){
            classerUtilisationDansListUtilisationVsEtablissement(toutesNouvellesUtilisations);
            // Recent usages are grouped into the same per-establishment lists as the current
            // usages.
            for(int i=0; i<listDeListeObsoleteUtilisationRecente.Count; i++){
                classerUtilisationDansListUtilisationVsEtablissement(listDeListeObsoleteUtilisationRecente[i].list50derniereUtilisation);
            }
            dialog.Open("Recuperation "+listUtilisationVsIdEtablissement.Count.ToString()+" etablissements avec liste utilisation",()=>{},"OK");
            
            boutonMAJarchiveAncienneUtilisation.SetActive(true);
            
        }else{
            dialog.Open("Impossible de charger les utilisations...",()=>{SceneControllerLauncher.loadByName("AccueilAdmin");});
        }
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Null entries are skipped. The first usage seen for an establishment creates its list, and
    /// later ones are appended.
    /// </summary>
    void classerUtilisationDansListUtilisationVsEtablissement(List<UtilisationAnimation> inListUtilisation){
        for(int i=0; i<inListUtilisation.Count; i++){
            if(inListUtilisation[i] != null){
                if(listUtilisationVsIdEtablissement.ContainsKey(inListUtilisation[i].idEtablissement)){
                    listUtilisationVsIdEtablissement[inListUtilisation[i].idEtablissement].Add(inListUtilisation[i]);
                }else{
                    List<UtilisationAnimation> newListUtilisation = new List<UtilisationAnimation>();
                    newListUtilisation.Add(inListUtilisation[i]);
                    listUtilisationVsIdEtablissement.Add(inListUtilisation[i].idEtablissement, newListUtilisation);
                    FonctionDebug.Log("Creation liste utilisation etablissement "+inListUtilisation[i].idEtablissement.ToString());
                }
            }
        }
    }


    public void clicMAJancienneUtilisationsArchivees(){
        StartCoroutine(majAncienneUtilisationArchive());
    }


    /// <summary>
    /// For each establishment not yet in the OK list, the code finds its archived list, creating an
    /// empty one with the same ID if there is none. It also finds its light list, which may be
    /// null, and merges both with the establishment's usages. A write happens only when the merge
    /// counted a change. Establishments with no change are neither written nor counted as done.
    /// </summary>
    IEnumerator majAncienneUtilisationArchive(){
        listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Clear();
        popupChargement.Open();
        yield return null;
        foreach(KeyValuePair<int,List<UtilisationAnimation>> entry in listUtilisationVsIdEtablissement){
            if(!listEtablissementMAJarchiveAncienneUtilisation_OK.Contains(entry.Key)){
                
                ListAncienneUtilisation tempAncienUtilisationArchive = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(entry.Key,listDeListeAncienneUtilisationArchive);
                if(tempAncienUtilisationArchive == null){
                    tempAncienUtilisationArchive = new ListAncienneUtilisation();
                    tempAncienUtilisationArchive.idEtablissement = entry.Key;
                }
                
                ListAncienneUtilisation tempAncienUtilisation = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(entry.Key,listDeListeAncienneUtilisation);
                ListAncienneUtilisation nouvelleListAncienneUtilisation = majAncienneUtilisationVsNouvelleUtilisation(tempAncienUtilisation,tempAncienUtilisationArchive, entry.Value);
                if(modifListAncienneUtilisation>0){
                    popupChargement.Open("Maj archive anciennes utilisations "+nouvelleListAncienneUtilisation.idEtablissement.ToString());
                    if(scriptUpdateArchiveBDD == null){
                        scriptUpdateArchiveBDD = gameObject.AddComponent<UpdateArchiveBDD>();
                    }
                    yield return null;
                    yield return StartCoroutine(scriptUpdateArchiveBDD.ecrireDansBDD(nouvelleListAncienneUtilisation));
                    if(scriptUpdateArchiveBDD.enregistrementOK()){
                        FonctionDebug.Log("Maj ancienne utilisation "+nouvelleListAncienneUtilisation.idEtablissement.ToString()+ " ok");
                        listEtablissementMAJarchiveAncienneUtilisation_OK.Add(nouvelleListAncienneUtilisation.idEtablissement);
                    }else{
                        // A failed write for establishment -1 is still recorded as OK. It is then
                        // neither reported as an error nor retried.
                        if(nouvelleListAncienneUtilisation.idEtablissement != -1){
                            FonctionDebug.Log("ERREUR archive ancienne utilisation "+nouvelleListAncienneUtilisation.idEtablissement.ToString());
                            listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Add(nouvelleListAncienneUtilisation.idEtablissement);
                        }else{
                            listEtablissementMAJarchiveAncienneUtilisation_OK.Add(nouvelleListAncienneUtilisation.idEtablissement);
                        }
                        
                    }
                }
                
            }
        }
        string messageFinMAJ = listEtablissementMAJarchiveAncienneUtilisation_OK.Count.ToString()+" archives anciennes utilisations etablissement effectuées.";
        if(listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Count>0){
            messageFinMAJ += "\n"+listEtablissementMAJarchiveAncienneUtilisation_ERREUR.Count.ToString()+" erreurs archives.";
            // "Réessayer" reruns the whole coroutine. Establishments already in the OK list are
            // skipped, so only failed or unchanged ones are processed again.
            dialog.Open(messageFinMAJ,()=>{},"OK",()=>{StartCoroutine(majAncienneUtilisationArchive());},"Réessayer");
        }else{
            dialog.Open(messageFinMAJ,()=>{},"OK");
            // The archiving step becomes available only after a run with no write errors.
            boutonMAJarchiveAncienneUtilisation.SetActive(false);
            boutonDeplacerNouvelleUtilisationVersArchive.SetActive(true);
        }
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Builds a new list for one establishment with at most one entry per idAnimation where
    /// possible. It starts from a copy of the light list's entries. Real usages from the archived
    /// list, then from the new usages, are added, or replace the first entry with the same
    /// idAnimation when that entry's date is strictly older. For example, if the copy holds
    /// animation 5 from an earlier date and a new usage of animation 5 is later, that entry becomes
    /// an AncienneUtilisation built from the new usage and the counter goes up by 1.
    /// </summary>
    ListAncienneUtilisation majAncienneUtilisationVsNouvelleUtilisation(ListAncienneUtilisation inAncienneListActuelle,ListAncienneUtilisation inAncienneListArchive, List<UtilisationAnimation> inListNouvelleUtilisation){
        modifListAncienneUtilisation = 0;
        ListAncienneUtilisation tempList = new ListAncienneUtilisation();
        // The ID comes from the archive list, which the caller guarantees is not null.
        tempList.idEtablissement = inAncienneListArchive.idEtablissement;
        

        // Entries copied from the light list are not filtered and do not count as changes. A merge
        // that adds or replaces nothing returns a count of 0, and no write follows.
        if(inAncienneListActuelle != null){            
            for(int i=0; i<inAncienneListActuelle.listAncienneUtilisationAnimation.Count; i++){
                tempList.listAncienneUtilisationAnimation.Add(inAncienneListActuelle.listAncienneUtilisationAnimation[i]);                
            }
        }

        for(int i=0; i<inAncienneListArchive.listAncienneUtilisationAnimation.Count; i++){
            if(inAncienneListArchive.listAncienneUtilisationAnimation[i].vraiUtilisation()){
                bool utilisationProlongationDejaExistante = false;
                for(int j=0;j<tempList.listAncienneUtilisationAnimation.Count; j++){
                    // Only the first entry with the same animation is compared. An older or equal
                    // incoming date leaves the list unchanged for that usage.
                    if(tempList.listAncienneUtilisationAnimation[j].idAnimation == inAncienneListArchive.listAncienneUtilisationAnimation[i].idAnimation){
                        utilisationProlongationDejaExistante = true;
                        if(DateFiltre.date1StrictementPlusAncienne(tempList.listAncienneUtilisationAnimation[j].dateAnimation,inAncienneListArchive.listAncienneUtilisationAnimation[i].dateAnimation)){
                            tempList.listAncienneUtilisationAnimation[j] = inAncienneListArchive.listAncienneUtilisationAnimation[i];
                            modifListAncienneUtilisation++;
                            break;
                        }else{
                            break;
                        }
                    }
                }
                if(!utilisationProlongationDejaExistante){
                    tempList.listAncienneUtilisationAnimation.Add(inAncienneListArchive.listAncienneUtilisationAnimation[i]);
                    modifListAncienneUtilisation++;
                }
            }
        }

        for(int i=0; i<inListNouvelleUtilisation.Count; i++){
            // New usages are checked for null here, while archive entries above are used without
            // that check.
            if(inListNouvelleUtilisation[i] != null && inListNouvelleUtilisation[i].vraiUtilisation()){
                bool utilisationProlongationDejaExistante = false;
                for(int j=0;j<tempList.listAncienneUtilisationAnimation.Count; j++){
                    if(tempList.listAncienneUtilisationAnimation[j].idAnimation == inListNouvelleUtilisation[i].idAnimation){
                        utilisationProlongationDejaExistante = true;
                        if(DateFiltre.date1StrictementPlusAncienne(tempList.listAncienneUtilisationAnimation[j].dateAnimation,inListNouvelleUtilisation[i].dateAnimation)){
                            tempList.listAncienneUtilisationAnimation[j] = new AncienneUtilisation(inListNouvelleUtilisation[i]);
                            modifListAncienneUtilisation++;
                            break;
                        }else{
                            break;
                        }
                    }
                }
                if(!utilisationProlongationDejaExistante){
                    tempList.listAncienneUtilisationAnimation.Add(new AncienneUtilisation(inListNouvelleUtilisation[i]));
                    modifListAncienneUtilisation++;
                }
            }
        }


        return tempList;
    }



    public void clicSuppressionEtArchivageUtilisation(){
        StartCoroutine(suppressionEtArchivageUtilisation());
    }

    /// <summary>
    /// Takes each establishment's usages chosen by recupListUtilisationAarchiver. A usage dated in
    /// year 2024 is written to that year's archive table through the PHP script, and deleted from
    /// "utilisations" only if the write succeeded. Usages from other years, with no date, or null
    /// are only logged. Failures are logged too, with no popup or retry.
    /// </summary>
    IEnumerator suppressionEtArchivageUtilisation(){
        Debug.Log("clic suppression / archivage utilisation");
        foreach(KeyValuePair<int,List<UtilisationAnimation>> entry in listUtilisationVsIdEtablissement){
            List<UtilisationAnimation> listUtilisationArchiver = recupListUtilisationAarchiver(entry.Value);
            if(listUtilisationArchiver.Count > 0){
                for(int i=0; i<listUtilisationArchiver.Count ; i++){
                    if(listUtilisationArchiver[i]!= null && listUtilisationArchiver[i].dateAnimation!= null && listUtilisationArchiver[i].dateAnimation.annee == 2024){

                        string tempNomTableArchive = "archive-utilisation-"+listUtilisationArchiver[i].dateAnimation.annee.ToString();

                        // Both helper components are created together the first time they are
                        // needed and reused for every later usage.
                        if(scriptArchivageBDD== null || scriptSupprimerElementBDD == null){
                            scriptArchivageBDD = gameObject.AddComponent<AjouterObjetJsonBDD>();
                            scriptSupprimerElementBDD = gameObject.AddComponent<SupprimerElementBDD>();
                            yield return null;
                        }

                        yield return StartCoroutine(scriptArchivageBDD.ecrireDansBDD("scriptUtilisationAnimation/archivageUtilisationBDD.php", tempNomTableArchive, JsonUtility.ToJson(listUtilisationArchiver[i])));

                        if(scriptArchivageBDD.enregistrementOK()){
                            yield return StartCoroutine(scriptSupprimerElementBDD.supprimerDansBDD("utilisations",listUtilisationArchiver[i].ID));
                            if(!scriptSupprimerElementBDD.enregistrementOK()){
                                Debug.Log("Echec suppression utilisation "+listUtilisationArchiver[i].ID.ToString());
                            }
                        }else{
                            Debug.Log("Echec archivage utilisation "+listUtilisationArchiver[i].ID.ToString()+" dans "+tempNomTableArchive+" : "+scriptArchivageBDD.retourPhp);
                        }

                    }else{
                        if(listUtilisationArchiver[i]!= null && listUtilisationArchiver[i].dateAnimation!= null){
                            Debug.Log("Utilisation "+listUtilisationArchiver[i].ID.ToString()+" avec annee "+listUtilisationArchiver[i].dateAnimation.annee.ToString());
                        }else if(listUtilisationArchiver[i]!= null){
                            Debug.Log("Utilisation "+listUtilisationArchiver[i].ID.ToString()+" sans date");
                        }else{
                            Debug.Log("Utilisation null detectee");
                        }
                        
                        
                    }
                }
            }
        }
    }



    /// <summary>
    /// Null usages and usages with ID -1 are ignored. Usages that are not real are all archived.
    /// Real usages are kept until the cap is reached, and from then on the oldest kept one is moved
    /// to the archive list each time one more is added.
    /// </summary>
    List<UtilisationAnimation> recupListUtilisationAarchiver(List<UtilisationAnimation> inListUtilisationEtablissement){
        List<UtilisationAnimation> listArchiver = new List<UtilisationAnimation>();

        List<UtilisationAnimation> listUtilisationConserve = new List<UtilisationAnimation>();
        
        for(int i=0; i<inListUtilisationEtablissement.Count; i++){
            if(inListUtilisationEtablissement[i]!= null && inListUtilisationEtablissement[i].ID != -1){
                if(inListUtilisationEtablissement[i].vraiUtilisation()){
                    
                    listUtilisationConserve.Add(inListUtilisationEtablissement[i]);
                    if(listUtilisationConserve.Count >= NB_UTILISATION_MAX_AVANT_ARCHIVAGE){
                        int pointerMin =recupIndexUtilisationPlusAncienne(listUtilisationConserve);
                        listArchiver.Add(listUtilisationConserve[pointerMin]);
                        listUtilisationConserve.RemoveAt(pointerMin);
                    }
                }else{
                    listArchiver.Add(inListUtilisationEtablissement[i]);
                }
            }
        }
        return listArchiver;
    }

    /// <summary>
    /// Returns the index of the oldest usage. Index 0 is the starting candidate. Later entries that
    /// are null or undated are never chosen, and a tie keeps the earlier index because the
    /// comparison is strict.
    /// </summary>
    int recupIndexUtilisationPlusAncienne(List<UtilisationAnimation> inListUtilisation){
        int pointMin = 0;
        for(int i=1; i<inListUtilisation.Count; i++){
            if(inListUtilisation[i]!= null && inListUtilisation[i].dateAnimation != null && DateFiltre.date1StrictementPlusAncienne(inListUtilisation[i].dateAnimation,inListUtilisation[pointMin].dateAnimation)){
                pointMin = i;
            }
        }
        return pointMin;
    }

}
