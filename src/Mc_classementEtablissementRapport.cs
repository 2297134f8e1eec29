/*
 * Re-sorts the establishment rows of the activity report by a chosen column. Each clic method
 * gathers the active rows under supportAfficheurEtablissement, stores the column code in
 * filtreUtilise and calls reorganiserDansBonneOrdre. That method orders the rows, instantiates
 * fresh copies of the template in that order and registers them in
 * Mc_GenererRapportDactivite.listObjetAreset. It then destroys the old rows, so the on-screen
 * order follows creation order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Mc_classementEtablissementRapport : MonoBehaviour
{
    /// <summary>
    /// Filled by recuperationAfficheurEtablissement on every click and emptied again after each
    /// sort.
    /// </summary>
    private List<Mc_afficheurEtablissementRapport> listAfficheurEtablissement = new List<Mc_afficheurEtablissementRapport>();
    private bool ordrCroissant = true;
    public GameObject supportAfficheurEtablissement;
    public GameObject afficheurEtablissement;
    /// <summary>
    /// Column codes stored in filtreUtilise. Each code enables exactly one branch of the comparison
    /// in reorganiserDansBonneOrdre.
    /// </summary>
    private const int filtreNomEtablissement = 0;
    private const int filtreCreationAnimation = 1;
    private const int filtreCreationQuestion = 2;
    private const int filtreNbHeureUtilisation = 3;
    private const int filtreNbHeureWeekend = 4;
    private int filtreUtilise;

    #region VariablesPourClasser

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void recuperationAfficheurEtablissement()
    {
        listAfficheurEtablissement.Clear();
        foreach (Transform child in supportAfficheurEtablissement.transform)
        {
            // Only active children are gathered. The sorted copies are set active when created, so
            // the next click finds them.
            if(child.gameObject.activeSelf)
            {
                listAfficheurEtablissement.Add(child.GetComponent<Mc_afficheurEtablissementRapport>());
            }
        }
    }

    public void clicOrdreNomEtablissement()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNomEtablissement;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbCreationAnimation()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreCreationAnimation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreCreationQuestion()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreCreationQuestion;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeureUtilisation()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbHeureUtilisation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeureWeekend()
    {
        recuperationAfficheurEtablissement();
        filtreUtilise = filtreNbHeureWeekend;
        reorganiserDansBonneOrdre();
    }

    

    /// <summary>
    /// Insertion sort into a new list. Each row goes in front of the first row it beats, so numeric
    /// columns come out largest first. With no row shown there is nothing to sort.
    /// </summary>
    void reorganiserDansBonneOrdre()
    {

        int i;
        List<Mc_afficheurEtablissementRapport> listAfficheurTrie = new List<Mc_afficheurEtablissementRapport>();
        if (listAfficheurEtablissement.Count == 0)
        {
            return;
        }

        // The first row seeds the sorted list. Example by animations 5, 9, 7: the list starts as
        // [5], then 9 goes before 5 giving [9, 5], then 7 goes before 5 giving [9, 7, 5].
        listAfficheurTrie.Add(listAfficheurEtablissement[0]);

        for(int j = 1; j < listAfficheurEtablissement.Count; j++)
        {
            for(i=0; i < listAfficheurTrie.Count; i++)
            {
                // Numeric columns use a strict <, so a row equal to a sorted one lands after it.
                // The name column negates the result of superieurAlphabetique.
                if((filtreUtilise == filtreNomEtablissement && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].nomEtablissement.text,listAfficheurEtablissement[j].nomEtablissement.text ))
                    || (filtreUtilise == filtreCreationAnimation && listAfficheurTrie[i].localNbCreationAnimation< listAfficheurEtablissement[j].localNbCreationAnimation)
                    || (filtreUtilise == filtreCreationQuestion && listAfficheurTrie[i].localNbCreationQuestion < listAfficheurEtablissement[j].localNbCreationQuestion)
                    || (filtreUtilise == filtreNbHeureUtilisation && listAfficheurTrie[i].localTripleStatRapportTotal.nbMinuteUtilisation < listAfficheurEtablissement[j].localTripleStatRapportTotal.nbMinuteUtilisation)
                    || (filtreUtilise == filtreNbHeureWeekend && listAfficheurTrie[i].localTripleStatRapportWeekend.nbMinuteUtilisation < listAfficheurEtablissement[j].localTripleStatRapportWeekend.nbMinuteUtilisation))
                {
                    listAfficheurTrie.Insert(i, listAfficheurEtablissement[j]);
                    break;
                }
            }
            // i is declared outside the loop so it tells whether a break happened. If i reached
            // Count, the row beat none of the sorted rows and is appended.
            if(i >= listAfficheurTrie.Count)
            {
                listAfficheurTrie.Add(listAfficheurEtablissement[j]);
            }
        }

        for (int j = 0; j < listAfficheurTrie.Count; j++)
        {
            GameObject tempGameObject = Instantiate(afficheurEtablissement, supportAfficheurEtablissement.transform);
            tempGameObject.SetActive(true);
            // Copies are rebuilt from the stored local fields, not from the texts, so the numeric
            // sort keys carry over into the new rows.
            tempGameObject.GetComponent<Mc_afficheurEtablissementRapport>().init(listAfficheurTrie[j].localEtablissement, listAfficheurTrie[j].localNbCreationAnimation, listAfficheurTrie[j].localNbCreationQuestion, listAfficheurTrie[j].localTripleStatRapportWeekend, listAfficheurTrie[j].localTripleStatRapportTotal);
            Mc_GenererRapportDactivite.listObjetAreset.Add(tempGameObject);
        }

        for (int j = 0; j < listAfficheurEtablissement.Count; j++)
        {
            // Destroy takes effect at the end of the frame, so the old rows could still be read
            // while the copies were built above.
            Destroy(listAfficheurEtablissement[j].gameObject);
        }
        listAfficheurEtablissement.Clear();
        listAfficheurTrie.Clear();
    }

}
