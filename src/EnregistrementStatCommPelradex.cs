/*
 * Records, once per establishment, that the current establishment clicked a communication's URL.
 * The coroutine reads the existing stat row for that communication, falls back to a fresh record
 * when none can be read, and adds the current establishment's ID if it is missing. It writes the
 * record back only when it has added an ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class EnregistrementStatCommPelradex : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public IEnumerator enregistrementClicUrlCommunication(ElementCommunication inCommPelradex)
    {
        StatCommunicationPelradex statExistante = new StatCommunicationPelradex();
        LectureListVsVersionBDD lectureStat = gameObject.AddComponent<LectureListVsVersionBDD>();
        yield return StartCoroutine(lectureStat.lancerLecture("utilisation_comm_pelradex", inCommPelradex.ID.ToString()));
        // An empty result makes [0] throw, and a null element makes the ID access throw; both
        // cases fall back to a fresh record with ID -1.
        try
        {
            statExistante = FonctionGeneral.recupListObjetApartirJson<StatCommunicationPelradex>(lectureStat.recupTableauJson())[0];
            statExistante.ID.ToString();
        }catch(Exception)
        {
            statExistante = new StatCommunicationPelradex();
        }
        // With no current establishment nothing is recorded.
        if (Etablissement.etablissementActuel != null)
        {
            // An establishment already listed causes no write, so repeated clicks count once.
            if (!statExistante.listIdEtablissementClicUrl.Contains(Etablissement.etablissementActuel.ID))
            {
                statExistante.listIdEtablissementClicUrl.Add(Etablissement.etablissementActuel.ID);
                statExistante.idCommPelradex = inCommPelradex.ID;
                AjouterCaseBDD ajout = gameObject.AddComponent<AjouterCaseBDD>();
                yield return StartCoroutine(ajout.ecrireDansBDD("utilisation_comm_pelradex", statExistante.ID, JsonUtility.ToJson(statExistante), inCommPelradex.ID, true, true, statExistante.listIdEtablissementClicUrl.Count, 0));
            }
        }
    }
}
/// <summary>
/// Serialized through JsonUtility, so the fields must stay public and the class must stay marked
/// serializable.
/// </summary>
[System.Serializable]
public class StatCommunicationPelradex{
    public int ID = -1;
    public int idCommPelradex = -1;
    public List<int> listIdEtablissementClicUrl = new List<int>();
}
