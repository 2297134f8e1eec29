/*
 * Builds the quarterly activity report as text lines from the static per-month and per-sector
 * statistics of Mc_GenererRapportDactivite, then lays the lines out in a PDF written to the given
 * path. Those statistics must already be computed, since this class only sums and formats them.
 * Months are grouped by three from the start date, establishments are merged within each quarter,
 * and sectors are matched to their statistics by order of first appearance. A write failure is
 * logged and shown in a dialog, not thrown.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

/// <summary>
/// Ecrit le rapport d'activite trimestriel en PDF (moderation) a partir des statistiques laissees
/// par Mc_GenererRapportDactivite : les trimestres depuis la date de debut, puis les secteurs.
/// </summary>
public class OM_genereRapportPDFsecteurTrimestre : MonoBehaviour
{
    public DialogueModaleLauncher dialog;

    public void initCreationPdf(string inCheminPdf, List<Etablissement> inListEtablissement, DateFiltre inDateDebut)
    {
        List<string> lignes = new List<string>();
        lignes.Add("Rapport d'activité trimestriel" + (Mc_GenererRapportDactivite.groupementPrincipal != null ? " - " + Mc_GenererRapportDactivite.groupementPrincipal.nom : ""));
        lignes.Add(inListEtablissement.Count + " établissements, depuis le " + inDateDebut.recupDateTexte());
        lignes.Add("");

        List<TripleStatRapport[]> statParMois = Mc_GenererRapportDactivite.tripleStatParEtablissementParMois;
        List<TripleStatRapport[]> statParMoisWE = Mc_GenererRapportDactivite.tripleStatParEtablissementParMoisWeekend;
        // The month count is taken from the first establishment's row, so with no establishments
        // there are no quarter lines. The week-end list is indexed the same way and must have the
        // same shape.
        int nbMois = statParMois.Count > 0 ? statParMois[0].Length : 0;
        for (int debutTrimestre = 0; debutTrimestre < nbMois; debutTrimestre += 3)
        {
            TripleStatRapport total = new TripleStatRapport();
            TripleStatRapport weekend = new TripleStatRapport();
            for (int e = 0; e < statParMois.Count; e++)
            {
                // The last quarter may be partial. With 7 months, quarters start at 0, 3 and 6,
                // and the third one sums month 6 only.
                for (int m = debutTrimestre; m < debutTrimestre + 3 && m < nbMois; m++)
                {
                    cumulerStat(total, statParMois[e][m]);
                    cumulerStat(weekend, statParMoisWE[e][m]);
                }
            }
            lignes.Add("Trimestre " + (debutTrimestre / 3 + 1) + " (" + moisDuRapport(inDateDebut, debutTrimestre) + " - " + moisDuRapport(inDateDebut, System.Math.Min(debutTrimestre + 2, nbMois - 1)) + ") : "
                + total.ecrireNbHeureUtilisation() + " h, " + total.nbUtilisation + " activités, participation " + total.ecrirePctEtablissement()
                + " ; week-end : " + weekend.ecrireNbHeureUtilisation() + " h, " + weekend.nbUtilisation + " activités");
        }
        lignes.Add("");

        // secteurs dans l'ordre de Mc_GenererRapportDactivite : premiere apparition dans la liste
        List<string> listSecteur = new List<string>();
        for (int i = 0; i < inListEtablissement.Count; i++)
        {
            if (!listSecteur.Contains(inListEtablissement[i].secteur))
            {
                listSecteur.Add(inListEtablissement[i].secteur);
            }
        }
        // Sectors beyond the number of computed sector statistics are skipped. Statistics are read
        // by index, so the sector order here must match the order used when they were computed.
        for (int i = 0; i < listSecteur.Count && i < Mc_GenererRapportDactivite.tripleStatParSecteurTotal.Count; i++)
        {
            TripleStatRapport total = Mc_GenererRapportDactivite.tripleStatParSecteurTotal[i];
            TripleStatRapport weekend = Mc_GenererRapportDactivite.tripleStatParSecteurWE[i];
            // An empty sector name prints as "-".
            lignes.Add("Secteur " + (listSecteur[i] == "" ? "-" : listSecteur[i]) + " : " + total.ecrireNbHeureUtilisation() + " h (week-end " + weekend.ecrireNbHeureUtilisation() + " h), "
                + total.nbUtilisation + " activités (week-end " + weekend.nbUtilisation + "), participation " + total.ecrirePctEtablissement() + " (week-end " + weekend.ecrirePctEtablissement() + ")");
        }

        try
        {
            File.WriteAllBytes(inCheminPdf, ecrirePdf(lignes));
            FonctionDebug.Log("Rapport PDF ecrit : " + inCheminPdf);
        }
        catch (System.Exception erreur)
        {
            FonctionDebug.Log("ERREUR ecriture PDF : " + erreur.Message);
            dialog.Open("Impossible d'écrire le rapport PDF : " + erreur.Message, delegate () { }, "OK");
        }
    }

    private static void cumulerStat(TripleStatRapport inCumul, TripleStatRapport inStat)
    {
        inCumul.nbMinuteUtilisation += inStat.nbMinuteUtilisation;
        inCumul.nbUtilisation += inStat.nbUtilisation;
        // The establishment totals are replaced, not summed, so the cumul keeps the last month's
        // list. Establishments that used the app are merged without duplicates, so each one counts
        // once per quarter.
        inCumul.listToutEtablissement = inStat.listToutEtablissement;
        for (int i = 0; i < inStat.listEtablissementAyantUtilise.Count; i++)
        {
            if (!inCumul.listEtablissementAyantUtilise.Contains(inStat.listEtablissementAyantUtilise[i]))
            {
                inCumul.listEtablissementAyantUtilise.Add(inStat.listEtablissementAyantUtilise[i]);
            }
        }
    }

    private static string moisDuRapport(DateFiltre inDateDebut, int inIndexMois)
    {
        // The index counts months from zero, starting at the start month. Example: start month 11
        // with index 3 gives 13, which prints as 02 of the next year.
        int mois = inDateDebut.mois - 1 + inIndexMois;
        return ((mois % 12) + 1).ToString("00") + "/" + (inDateDebut.annee + mois / 12);
    }

    // Une ligne par texte, en Arial (polices fournies avec PDFsharp), sur autant de pages A4 que necessaire.
    private static byte[] ecrirePdf(List<string> inLignes)
    {
        // The fallback font resolver is installed only when no resolver is set yet.
        GlobalFontSettings.FontResolver ??= new FailsafeFontResolver();
        PdfDocument document = new PdfDocument();
        XGraphics page = null;
        double y = 0;
        for (int i = 0; i < inLignes.Count; i++)
        {
            // A new page starts when the cursor passes 800 points. The previous page's graphics
            // are disposed first, and the cursor restarts at 40.
            if (page == null || y > 800)
            {
                page?.Dispose();
                page = XGraphics.FromPdfPage(document.AddPage());
                y = 40;
            }
            // The first line is the title, in 14 point with a 24 point step. Every other line is 9
            // point with a 14 point step.
            page.DrawString(inLignes[i], new XFont("Arial", i == 0 ? 14 : 9), XBrushes.Black, 30, y);
            y += i == 0 ? 24 : 14;
        }
        // The last page's graphics are released before the document is saved to memory.
        page?.Dispose();
        MemoryStream flux = new MemoryStream();
        document.Save(flux);
        return flux.ToArray();
    }
}
