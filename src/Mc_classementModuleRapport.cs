using System.Collections.Generic;
using UnityEngine;

public class Mc_classementModuleRapport : MonoBehaviour
{
    /// <summary>
    /// Parent whose active children are the rows being sorted; rebuilt copies are added here too.
    /// </summary>
    public GameObject supportAfficheurModules;
    public GameObject afficheurModule;
    /// <summary>
    /// Working list of the rows read before a sort; it is emptied again once the sort is done.
    /// </summary>
    List<Mc_afficheurModuleRapport> listAfficheurModule = new List<Mc_afficheurModuleRapport>();
    bool ordrCroissant=true;

    //=============FILTRE=============//
    const int filtreNomModule = 0;
    const int filtreNbHeure = 1;
    const int filtreNbUtilisation = 2;
    const int filtreTauxParticipation = 3;
    const int filtreNbCatalogue = 4;
    const int filtreNote = 5;
    int filtreUtilise;
    //========FIN=========//

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //Ordre par module
    void recuperationAfficheurModule()
    {
        // Cleared first so rows from an earlier sort are never counted twice.
        listAfficheurModule.Clear();
        foreach (Transform item in supportAfficheurModules.transform)
        {
            //On vérifie que l'afficheur n'est pas sélectionné
            if (item.gameObject.activeSelf)
            {
                // Only active children are collected, so inactive ones are never sorted, copied or
                // destroyed.
                listAfficheurModule.Add(item.GetComponent<Mc_afficheurModuleRapport>());
            }
        }
    }

    public void clicOrdreNomModule()
    {
        recuperationAfficheurModule();
        // The filter must be set before the sort, because the comparison reads it.
        filtreUtilise = filtreNomModule; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeure()
    {
        recuperationAfficheurModule();
        filtreUtilise = filtreNbHeure; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisation()
    {
        recuperationAfficheurModule();
        filtreUtilise = filtreNbUtilisation; reorganiserDansBonneOrdre();
    }

    public void clicOrdreTauxParticipation()
    {
        recuperationAfficheurModule();
        filtreUtilise = filtreTauxParticipation; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbCatalogue()
    {
        recuperationAfficheurModule();
        filtreUtilise = filtreNbCatalogue; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNote()
    {
        recuperationAfficheurModule();
        filtreUtilise = filtreNote; reorganiserDansBonneOrdre();
    }

    // The participation column as shown: uses per activity run out, "-" (ranked lowest) without any.
    int utilisationParAnimationSortie(Mc_afficheurModuleRapport inAfficheur)
    {
        return inAfficheur.nbAnimationSortie > 0 ? inAfficheur.tripleStat.nbUtilisation / inAfficheur.nbAnimationSortie : -1;
    }

    /// <summary>
    /// Insertion sort: each row moves past every sorted row whose value is smaller, so the result
    /// is ascending. With equal numbers the later row goes first, e.g. hours 5, 3, 5 give 3, 5
    /// (second), 5 (first). With no active row there is nothing to sort.
    /// </summary>
    void reorganiserDansBonneOrdre()
    {
        int i = 0;

        //On met la liste de contenu dans les bonnes dates...
        List<Mc_afficheurModuleRapport> listAfficheurTrie = new List<Mc_afficheurModuleRapport>();
        if (listAfficheurModule.Count == 0)
        {
            return;
        }
        //On ajoute le premier qui ne compte pas bien entendu puisqu'il est le premier...

        listAfficheurTrie.Add(listAfficheurModule[0]);


        // Row 0 is already in the sorted list, so the scan starts at 1.
        for (int j = 1; j < listAfficheurModule.Count; j++)
        {

            // Each row is compared again from the start of the sorted list.
            i = 0;

            while (i < listAfficheurTrie.Count &&

                 ((filtreUtilise== filtreNomModule && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].nomDuModule.text, listAfficheurModule[j].nomDuModule.text)) 
                    || (filtreUtilise == filtreNbHeure && listAfficheurTrie[i].tripleStat.nbMinuteUtilisation < listAfficheurModule[j].tripleStat.nbMinuteUtilisation) 
                    || (filtreUtilise == filtreNbUtilisation && listAfficheurTrie[i].tripleStat.nbUtilisation < listAfficheurModule[j].tripleStat.nbUtilisation)
                    || (filtreUtilise == filtreTauxParticipation && utilisationParAnimationSortie(listAfficheurTrie[i]) < utilisationParAnimationSortie(listAfficheurModule[j]))
                    || (filtreUtilise == filtreNbCatalogue && listAfficheurTrie[i].nbAnimationSortie < listAfficheurModule[j].nbAnimationSortie)
                    || (filtreUtilise == filtreNote && listAfficheurTrie[i].note < listAfficheurModule[j].note )))
            {
                i = i + 1;
            }

            // Reaching the end means no sorted row stopped the scan, so the row is appended.
            if (i >= listAfficheurTrie.Count)
            {
                //A la fin on ajoute dans le tableau final...
                listAfficheurTrie.Add(listAfficheurModule[j]);
            }
            else
            {
                //On vient on cours de route l'ajouter..
                listAfficheurTrie.Insert(i, listAfficheurModule[j]);
            }
        }


        //A la fin on va instancier nos articles dans la bonne ordre
        for (int k = 0; k < listAfficheurTrie.Count; k++)
        {
            // New copies are made instead of moving the old rows, and they go after the old rows
            // under the same parent. They stay in sorted order once the old rows are gone.
            GameObject tempGameObject = Instantiate(afficheurModule, supportAfficheurModules.transform);
            tempGameObject.SetActive(true);
            tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init(
                listAfficheurTrie[k].nomDuModule.text, 
                listAfficheurTrie[k].tripleStat, 
                listAfficheurTrie[k].nbAnimationSortie,
                listAfficheurTrie[k].note,
                true);
            // Each copy is registered so the report can remove it later.
            Mc_GenererRapportDactivite.listObjetAreset.Add(tempGameObject);            
        }

        //A la fin on supprime pour terminer...
        for (int l = 0; l < listAfficheurModule.Count; l++)
        {
            // Destroy is deferred to the end of the frame, so the old rows can still be read by
            // the loop above.
            Destroy(listAfficheurModule[l].gameObject);
        }

        listAfficheurModule.Clear();
        listAfficheurTrie.Clear();
    }
}
