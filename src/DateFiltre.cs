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

    /// <summary>
    /// Jour de la semaine, de 0 (lundi) a 6 (dimanche); 0 si la date n'est pas choisie.
    /// </summary>
    public int recupJourSemaine()
    {
        if (!verifDateChoisi(this))
        {
            return 0;
        }
        return ((int)new DateTime(annee, mois, jour).DayOfWeek + 6) % 7;
    }

    /// <summary>
    /// "mm/aaaa", ou "-" si la date n'est pas choisie.
    /// </summary>
    public string recupDateTexteMoisAnnee()
    {
        if (!verifDateChoisi(this))
        {
            return "-";
        }
        return mois.ToString("00") + "/" + annee.ToString();
    }

    public static bool verifDateEgale(DateFiltre inDate1, DateFiltre inDate2)
    {
        return verifDateChoisi(inDate1) && verifDateChoisi(inDate2) && inDate1.jour == inDate2.jour && inDate1.mois == inDate2.mois && inDate1.annee == inDate2.annee;
    }

    /// <summary>
    /// Nombre de jours de inDate2 a inDate1 (negatif si inDate1 est avant); 0 si l'une n'est pas choisie.
    /// </summary>
    public static int jourDate1MoinDate2(DateFiltre inDate1, DateFiltre inDate2)
    {
        if (!verifDateChoisi(inDate1) || !verifDateChoisi(inDate2))
        {
            return 0;
        }
        return (int)(new DateTime(inDate1.annee, inDate1.mois, inDate1.jour) - new DateTime(inDate2.annee, inDate2.mois, inDate2.jour)).TotalDays;
    }

    /// <summary>
    /// Vrai si les deux dates n'ont pas le meme jour, mois et annee.
    /// </summary>
    public static bool differenceDate(DateFiltre inDate1, DateFiltre inDate2)
    {
        return inDate1.jour != inDate2.jour || inDate1.mois != inDate2.mois || inDate1.annee != inDate2.annee;
    }
}
