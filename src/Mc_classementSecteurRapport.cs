using System.Collections.Generic;
using UnityEngine;

public class Mc_classementSecteurRapport : MonoBehaviour
{
    public GameObject supportAfficheurSecteur;
    public GameObject afficheurSecteur;
    /// <summary>
    /// Rows read before a sort; the list is emptied when the sort ends.
    /// </summary>
    List<Mc_afficheurSecteurRapport> listAfficheurSecteur = new List<Mc_afficheurSecteurRapport>();
    bool ordrCroissant=true;

    //=============FILTRE=============//
    const int filtreNomSecteur = 0;
    const int filtreNbHeure = 1;
    const int filtreNbHeureWeekend = 2;
    const int filtreNbUtilisation = 3;
    const int filtreNbUtilisationWeekend = 4;
    const int filtreParticipation = 5;
    const int filtreParticipationWeekend= 6;
    int filtreUtilise;
    //========FIN=========//

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void recuperationAfficheurSecteur()
    {
        // Cleared so a repeated sort does not keep the rows from the previous one.
        listAfficheurSecteur.Clear();
        foreach (Transform item in supportAfficheurSecteur.transform)
        {
            //On vérifie que l'afficheur n'est pas sélectionné
            if (item.gameObject.activeSelf)
            {
                // Inactive children are left out, so they are neither sorted nor destroyed.
                listAfficheurSecteur.Add(item.GetComponent<Mc_afficheurSecteurRapport>());
            }
        }
    }

    public void clicOrdreNomSecteur()
    {
        recuperationAfficheurSecteur();
        // The filter is set before sorting because the comparison in the while loop reads it.
        filtreUtilise = filtreNomSecteur; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeure()
    {
        recuperationAfficheurSecteur();
        filtreUtilise = filtreNbHeure; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbHeureWeekend()
    {
        recuperationAfficheurSecteur();
        filtreUtilise = filtreNbHeureWeekend; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisation()
    {
        recuperationAfficheurSecteur();
        filtreUtilise = filtreNbUtilisation; reorganiserDansBonneOrdre();
    }

    public void clicOrdreNbUtilisationWeekend()
    {
        recuperationAfficheurSecteur();
        filtreUtilise = filtreNbUtilisationWeekend; reorganiserDansBonneOrdre();
    }

    public void clicOrdreParticipation()
    {
        recuperationAfficheurSecteur();
        filtreUtilise = filtreParticipation; reorganiserDansBonneOrdre();
    }

    public void clicOrdreParticipationWeekend()
    {
        recuperationAfficheurSecteur();
        filtreUtilise = filtreParticipationWeekend; reorganiserDansBonneOrdre();
    }

    /// <summary>
    /// Ascending insertion sort on the chosen filter. The week and weekend columns compare the
    /// stats from tripleStat and tripleStatWE separately. For numbers a new row is placed before
    /// the first row whose value is greater than or equal to its own, so with equal values the
    /// later row ends up first. With no active row there is nothing to sort.
    /// </summary>
    void reorganiserDansBonneOrdre()
    {
        int i = 0;

        //On met la liste de contenu dans les bonnes dates...
        List<Mc_afficheurSecteurRapport> listAfficheurTrie = new List<Mc_afficheurSecteurRapport>();
        if (listAfficheurSecteur.Count == 0)
        {
            return;
        }

        //On ajoute le premier qui ne compte pas bien entendu puisqu'il est le premier...
        listAfficheurTrie.Add(listAfficheurSecteur[0]);

        // Starts at 1 because row 0 seeds the sorted list.
        for (int j = 1; j < listAfficheurSecteur.Count; j++)
        {

            i = 0;

            // Only one clause can be true, the one whose filter matches filtreUtilise. The scan
            // moves on while the sorted row still ranks before the new one.
            while (i < listAfficheurTrie.Count &&

                 ((filtreUtilise == filtreNomSecteur && !FonctionGeneral.superieurAlphabetique(listAfficheurTrie[i].affichageNomDuSecteur.text, listAfficheurSecteur[j].affichageNomDuSecteur.text))
                    || (filtreUtilise == filtreNbHeure && listAfficheurTrie[i].tripleStat.nbMinuteUtilisation < listAfficheurSecteur[j].tripleStat.nbMinuteUtilisation)
                    || (filtreUtilise == filtreNbHeureWeekend && listAfficheurTrie[i].tripleStatWE.nbMinuteUtilisation < listAfficheurSecteur[j].tripleStatWE.nbMinuteUtilisation)
                    || (filtreUtilise == filtreNbUtilisation && listAfficheurTrie[i].tripleStat.nbUtilisation < listAfficheurSecteur[j].tripleStat.nbUtilisation)
                    || (filtreUtilise == filtreNbUtilisationWeekend && listAfficheurTrie[i].tripleStatWE.nbUtilisation < listAfficheurSecteur[j].tripleStatWE.nbUtilisation)
                    || (filtreUtilise == filtreParticipation && listAfficheurTrie[i].tripleStat.recupTauxParticipation() < listAfficheurSecteur[j].tripleStat.recupTauxParticipation())
                    || (filtreUtilise == filtreParticipationWeekend && listAfficheurTrie[i].tripleStatWE.recupTauxParticipation() < listAfficheurSecteur[j].tripleStatWE.recupTauxParticipation()))
                        )
            {
                i = i + 1;
            }

            // The scan passed every sorted row, so the new row is the largest so far and is
            // appended.
            if (i >= listAfficheurTrie.Count)
            {
                //A la fin on ajoute dans le tableau final...
                listAfficheurTrie.Add(listAfficheurSecteur[j]);
            }
            else
            {
                //On vient on cours de route l'ajouter..
                listAfficheurTrie.Insert(i, listAfficheurSecteur[j]);
            }
        }


        //A la fin on va instancier nos articles dans la bonne ordre
        for (int k = 0; k < listAfficheurTrie.Count; k++)
        {
            // Copies are appended under the same parent after the old rows. Once the old rows are
            // destroyed, only the sorted copies remain, in sorted order.
            GameObject tempGameObject = Instantiate(afficheurSecteur, supportAfficheurSecteur.transform);
            tempGameObject.SetActive(true);
            tempGameObject.GetComponent<Mc_afficheurSecteurRapport>().init(
                listAfficheurTrie[k].affichageNomDuSecteur.text,
                listAfficheurTrie[k].tripleStat,
                listAfficheurTrie[k].tripleStatWE);
            // Registered so the report can clear these copies later.
            Mc_GenererRapportDactivite.listObjetAreset.Add(tempGameObject);            
        }

        //A la fin on supprime pour terminer...
        for (int l = 0; l < listAfficheurSecteur.Count; l++)
        {
            // The old rows are destroyed only after the copies have been built from their data.
            Destroy(listAfficheurSecteur[l].gameObject);
        }

        listAfficheurSecteur.Clear();
        listAfficheurTrie.Clear();
    }
}
