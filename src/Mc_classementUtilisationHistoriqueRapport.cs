using System.Collections.Generic;
using UnityEngine;

public class Mc_classementUtilisationHistoriqueRapport : MonoBehaviour
{
    public GameObject supportAfficheurUtilisation;
    public GameObject afficheurUtilisation;
    /// <summary>
    /// Rows read before a sort; the list is emptied when the sort ends.
    /// </summary>
    List<Mc_afficheurUtilisationHistorique> listAfficheurUtilisation = new List<Mc_afficheurUtilisationHistorique>();
    bool ordrCroissant=true;

    //=============FILTRE=============//
    const int filtreNomAnimaton                 = 0;
    const int filtreDateAnimation               = 1;
    const int filtreHeureDebut                  = 2;
    const int filtreHeureFin                    = 3;
    const int filtreDuree                       = 4;

    int filtreUtilise;
    //========FIN=========//

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void recuperationAfficheurUtilisation()
    {
        // Cleared so rows from an earlier sort are not sorted again.
        listAfficheurUtilisation.Clear();
        foreach (Transform item in supportAfficheurUtilisation.transform)
        {
            //On vérifie que l'afficheur n'est pas sélectionné
            if (item.gameObject.activeSelf)
            {
                // Only active children take part, so inactive ones are never sorted, copied or
                // destroyed.
                listAfficheurUtilisation.Add(item.GetComponent<Mc_afficheurUtilisationHistorique>());
            }
        }
    }

    /// <summary>
    /// Each click reads the rows, sets the filter, then sorts; the filter must be set before the
    /// sort.
    /// </summary>
    public void clicOrdreNomAnimation()         {   recuperationAfficheurUtilisation(); filtreUtilise = filtreNomAnimaton; reorganiserDansBonneOrdre(); }
    public void clicOrdreDateAnimation()        {   recuperationAfficheurUtilisation(); filtreUtilise = filtreDateAnimation; reorganiserDansBonneOrdre(); }
    public void clicOrdreHeureDebut()           {   recuperationAfficheurUtilisation(); filtreUtilise = filtreHeureDebut; reorganiserDansBonneOrdre();  }
    public void clicOrdreHeureFin()             {   recuperationAfficheurUtilisation(); filtreUtilise = filtreHeureFin; reorganiserDansBonneOrdre(); }
    public void clicOrdreDuree()                {   recuperationAfficheurUtilisation(); filtreUtilise = filtreDuree; reorganiserDansBonneOrdre(); }

    int duree(Mc_afficheurUtilisationHistorique inAfficheur)
    {
        return HeureFiltre.nbMinutesEntreHeures(inAfficheur.localUtilisationAnimation.heureDebutAnimation, inAfficheur.localUtilisationAnimation.heureFinAnimation);
    }

    /// <summary>
    /// Ascending insertion sort. Start and end times are compared as text ("hh:mm") through the
    /// same alphabetical test as the name, the duration in minutes. With no active row there is
    /// nothing to sort.
    /// </summary>
    void reorganiserDansBonneOrdre()
    {
        int i = 0;

        //On met la liste de contenu dans les bonnes dates...
        List<Mc_afficheurUtilisationHistorique> listAfficheurTrie = new List<Mc_afficheurUtilisationHistorique>();
        if (listAfficheurUtilisation.Count == 0)
        {
            return;
        }
        //On ajoute le premier qui ne compte pas bien entendu puisqu'il est le premier...

        listAfficheurTrie.Add(listAfficheurUtilisation[0]);

        // Row 0 already seeds the sorted list.
        for (int j = 1; j < listAfficheurUtilisation.Count; j++)
        {
            i = 0;

            // Date order uses date1StrictementPlusAncienne, so the scan passes sorted rows dated
            // strictly earlier than the new row.
            while (i < listAfficheurTrie.Count &&

                 ((filtreUtilise == filtreNomAnimaton && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].nomDuJeu.text, listAfficheurUtilisation[j].nomDuJeu.text)) 
                    || (filtreUtilise == filtreDateAnimation && DateFiltre.date1StrictementPlusAncienne(
                    listAfficheurTrie[i].localUtilisationAnimation.dateAnimation,
                    listAfficheurUtilisation[j].localUtilisationAnimation.dateAnimation))
                    || (filtreUtilise == filtreHeureDebut && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].heureDebut.text, listAfficheurUtilisation[j].heureDebut.text))
                    || (filtreUtilise == filtreHeureFin && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].heureFin.text, listAfficheurUtilisation[j].heureFin.text))
                    || (filtreUtilise == filtreDuree && duree(listAfficheurTrie[i]) <= duree(listAfficheurUtilisation[j]))
                    ))
            {
                i = i + 1;
            }

            // Reaching the end means the new row ranks after every sorted row, so it is appended.
            if (i >= listAfficheurTrie.Count)
            {
                //A la fin on ajoute dans le tableau final...
                listAfficheurTrie.Add(listAfficheurUtilisation[j]);
            }
            else
            {
                //On vient on cours de route l'ajouter..
                listAfficheurTrie.Insert(i, listAfficheurUtilisation[j]);
            }
        }


        //A la fin on va instancier nos articles dans la bonne ordre
        for (int k = 0; k < listAfficheurTrie.Count; k++)
        {
            // Copies are appended after the old rows under the same parent, so the order is right
            // once the old rows are destroyed.
            GameObject tempGameObject = Instantiate(afficheurUtilisation, supportAfficheurUtilisation.transform);
            tempGameObject.SetActive(true);
            // Each copy is rebuilt from the stored usage record, not from the text shown in the
            // old row.
            tempGameObject.GetComponent<Mc_afficheurUtilisationHistorique>().affichageUtilisationComplete(listAfficheurTrie[k].localUtilisationAnimation);
            Mc_GenererRapportDactivite.listObjetAreset.Add(tempGameObject);            
        }

        //A la fin on supprime pour terminer...
        for (int l = 0; l < listAfficheurUtilisation.Count; l++)
        {
            // Destroy is deferred, so all copies are built before any old row disappears.
            Destroy(listAfficheurUtilisation[l].gameObject);
        }

        listAfficheurUtilisation.Clear();
        listAfficheurTrie.Clear();
    }
}
