using System;
using UnityEngine;

/// <summary>
/// Une date (jour, mois, annee); une date non choisie garde -1.
/// </summary>
[Serializable]
public class DateFiltre
{
    public int jour = -1;
    public int mois = -1;
    public int annee = -1;

    /// <summary>
    /// La date du jour, recalculee a chaque lecture.
    /// </summary>
    public static DateFiltre dateAujourdhui
    {
        get
        {
            DateFiltre aujourdhui = new DateFiltre();
            aujourdhui.jour = DateTime.Today.Day;
            aujourdhui.mois = DateTime.Today.Month;
            aujourdhui.annee = DateTime.Today.Year;
            return aujourdhui;
        }
    }

    /// <summary>
    /// Met la date a aujourd'hui, plus inNbJours jours.
    /// </summary>
    public void mettreAaujourdhui(int inNbJours = 0)
    {
        DateTime date = DateTime.Today.AddDays(inNbJours);
        jour = date.Day;
        mois = date.Month;
        annee = date.Year;
    }

    /// <summary>
    /// Vrai si la date existe et a un jour, un mois et une annee choisis.
    /// </summary>
    public static bool verifDateChoisi(DateFiltre inDate)
    {
        return inDate != null && inDate.jour > 0 && inDate.mois > 0 && inDate.annee > 0;
    }

    /// <summary>
    /// Vrai si inDate1 est strictement avant inDate2; faux si l'une des deux n'est pas choisie.
    /// </summary>
    public static bool date1StrictementPlusAncienne(DateFiltre inDate1, DateFiltre inDate2)
    {
        if (!verifDateChoisi(inDate1) || !verifDateChoisi(inDate2))
        {
            return false;
        }
        if (inDate1.annee != inDate2.annee)
        {
            return inDate1.annee < inDate2.annee;
        }
        if (inDate1.mois != inDate2.mois)
        {
            return inDate1.mois < inDate2.mois;
        }
        return inDate1.jour < inDate2.jour;
    }

    /// <summary>
    /// "jj/mm/aaaa", ou "-" si la date n'est pas choisie.
    /// </summary>
    public string recupDateTexte()
    {
        if (!verifDateChoisi(this))
        {
            return "-";
        }
        return jour.ToString("00") + "/" + mois.ToString("00") + "/" + annee.ToString();
    }
}
