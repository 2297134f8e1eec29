/*
 * Counts, per engagement month, the establishments shown in the live list rows. It writes the
 * totals, oldest month first, into a text panel and then shows that panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Nouveaux clients par mois d'engagement, parmi les etablissements affiches dans la liste.
/// </summary>
public class OM_StatNouveauClient : MonoBehaviour
{
    public GameObject ensembleStat;
    public Text texteStat;

    public void clicVoirLesStats()
    {
        SortedDictionary<string, int> nbClientParMois = new SortedDictionary<string, int>();
        int total = 0;
        // Rows with no establishment, and engagement dates shorter than seven characters, are left
        // out of both the per-month counts and the total.
        foreach (OM_AfficheurEtablissement afficheur in FindObjectsOfType<OM_AfficheurEtablissement>())
        {
            // dateEngagement "aaaa/mm/jj" : le mois est "aaaa/mm"
            if (afficheur.localEtablissement != null && afficheur.localEtablissement.facturation.dateEngagement.Length >= 7)
            {
                // A date aaaa/mm/jj gives the key aaaa/mm. The SortedDictionary orders these keys
                // as text, which is chronological for this format.
                string mois = afficheur.localEtablissement.facturation.dateEngagement.Substring(0, 7);
                nbClientParMois[mois] = (nbClientParMois.ContainsKey(mois) ? nbClientParMois[mois] : 0) + 1;
                total++;
            }
        }
        string texte = "Nouveaux clients : " + total;
        foreach (KeyValuePair<string, int> mois in nbClientParMois)
        {
            texte += "\n" + mois.Key + " : " + mois.Value;
        }
        texteStat.text = texte;
        ensembleStat.SetActive(true);
    }
}
