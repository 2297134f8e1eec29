/*
 * Re-sorts the game rows of the activity report by name, hours, uses, participation rate, module
 * name or note. Each clic method gathers the active rows, sets filtreUtilise and calls
 * reorganiserDansBonneOrdre. That method orders the rows, instantiates new copies of afficheurJeu
 * in that order, registers them in Mc_GenererRapportDactivite.listObjetAreset and destroys the old
 * rows.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Mc_classementJeuxRapport : MonoBehaviour
{
    private List<Mc_afficheurJeuRapport> listAfficheurJeux = new List<Mc_afficheurJeuRapport>();
    private bool ordrCroissant = true;
    public GameObject supportAfficheurJeux;
    public GameObject afficheurJeu;
    private const int filtreNomJeu = 0;
    private const int filtreNbHeure = 1;
    private const int filtreNbUtilisation = 2;
    private const int filtreTauxParticipation = 3;
    /// <summary>
    /// filtreTypeJeu sorts on the module name text; clicOrdreNomModule is the method that selects
    /// it.
    /// </summary>
    private const int filtreTypeJeu = 4;
    private const int filtreNote = 5;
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

    void recuperationAfficheurJeux()
    {
        listAfficheurJeux.Clear();
        foreach (Transform child in supportAfficheurJeux.transform)
        {
            // Only active children are gathered. The sorted copies are activated when created, so
            // the next click finds them.
            if (child.gameObject.activeSelf)
            {
                listAfficheurJeux.Add(child.GetComponent<Mc_afficheurJeuRapport>());
            }
        }
    }

    public void clicOrdreNomJeu()
    {
        recuperationAfficheurJeux();
        filtreUtilise = filtreNomJeu;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeure()
    {
        recuperationAfficheurJeux();
        filtreUtilise = filtreNbHeure;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisation()
    {
        recuperationAfficheurJeux();
        filtreUtilise = filtreNbUtilisation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreTauxParticipation()
    {
        recuperationAfficheurJeux();
        filtreUtilise = filtreTauxParticipation;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNomModule()
    {
        recuperationAfficheurJeux();
        filtreUtilise = filtreTypeJeu;
        reorganiserDansBonneOrdre();
    }

    public void clicOrdreNote()
    {
        recuperationAfficheurJeux();
        filtreUtilise = filtreNote;
        reorganiserDansBonneOrdre();
    }

    /// <summary>
    /// Insertion sort with numeric columns largest first and stable on ties. With no row shown
    /// there is nothing to sort.
    /// </summary>
    void reorganiserDansBonneOrdre()
    {

        int i;
        List<Mc_afficheurJeuRapport> listAfficheurTrie = new List<Mc_afficheurJeuRapport>();
        if (listAfficheurJeux.Count == 0)
        {
            return;
        }

        listAfficheurTrie.Add(listAfficheurJeux[0]);

        for (int j = 1; j < listAfficheurJeux.Count; j++)
        {
            for (i = 0; i < listAfficheurTrie.Count; i++)
            {
                // Rows are inserted before the first sorted row they beat. The two text columns
                // negate superieurAlphabetique, and participation compares
                // recupTauxParticipation() values rather than the shown text. Example by note 3.5,
                // 4, 4: [3.5], then [4, 3.5], then the second 4 goes after the first, giving [4,
                // 4, 3.5].
                if ((filtreUtilise == filtreNomJeu && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].nomDuJeu.text, listAfficheurJeux[j].nomDuJeu.text))
                    || (filtreUtilise == filtreNbHeure && listAfficheurTrie[i].tripleStat.nbMinuteUtilisation < listAfficheurJeux[j].tripleStat.nbMinuteUtilisation)
                    || (filtreUtilise == filtreNbUtilisation && listAfficheurTrie[i].tripleStat.nbUtilisation < listAfficheurJeux[j].tripleStat.nbUtilisation)
                    || (filtreUtilise == filtreTauxParticipation && listAfficheurTrie[i].tripleStat.recupTauxParticipation() < listAfficheurJeux[j].tripleStat.recupTauxParticipation())
                    || (filtreUtilise == filtreTypeJeu && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].nomDuModule.text, listAfficheurJeux[j].nomDuModule.text))
                    || (filtreUtilise == filtreNote && listAfficheurTrie[i].note < listAfficheurJeux[j].note))
                {
                    listAfficheurTrie.Insert(i, listAfficheurJeux[j]);
                    break;
                }
            }
            // If no break happened, the new row beat none of the sorted rows, so it goes last.
            if (i >= listAfficheurTrie.Count)
            {
                listAfficheurTrie.Add(listAfficheurJeux[j]);
            }
        }

        for (int j = 0; j < listAfficheurTrie.Count; j++)
        {
            GameObject tempGameObject = Instantiate(afficheurJeu, supportAfficheurJeux.transform);
            tempGameObject.SetActive(true);
            // The date is passed as null because nomDuJeu.text already carries any date suffix
            // from the first init. As a result, dateAnimation is not carried over to the copy.
            tempGameObject.GetComponent<Mc_afficheurJeuRapport>().init(listAfficheurTrie[j].nomDuJeu.text, listAfficheurTrie[j].nomDuModule.text, listAfficheurTrie[j].tripleStat, listAfficheurTrie[j].note, null);
            // init does not touch the fondCreation child, so its hidden state is copied over from
            // the old row by hand.
            if(!listAfficheurTrie[j].transform.Find("fondCreation").gameObject.activeSelf)
            {
                tempGameObject.transform.Find("fondCreation").gameObject.SetActive(false);
            }
            Mc_GenererRapportDactivite.listObjetAreset.Add(tempGameObject);
        }

        for (int j = 0; j < listAfficheurJeux.Count; j++)
        {
            // Destroy takes effect at the end of the frame, which is why the old rows could still
            // be read while the copies were built.
            Destroy(listAfficheurJeux[j].gameObject);
        }
        listAfficheurJeux.Clear();
        listAfficheurTrie.Clear();
    }

}
