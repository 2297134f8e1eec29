// Stands in for the server's scriptCreationPDF/creationGazettePdfBDD7.php: lays out the gazette it is sent as a plain PDF (PDFsharp) under upload/Gazette/.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

public static partial class ServeurStandIn
{
    // Fields OBJET_GAZETTE_ETABLISSEMENT, OBJET_ETABLISSEMENT, OBJET_GAZETTE_PELRADEX (JSON objects) and nomTable (the gazette's table).
    // The PDF: a title with the establishment's name, then every text of the establishment's gazette and of Pelradex's, one after the other.
    // Reply: the PDF's path under the server's address, "upload/Gazette/<nomTable>_<gazette ID>.pdf".
    static string CreationGazettePdf(IFormCollection champs, string dossier)
    {
        JsonObject gazette = ObjetJson(champs, "OBJET_GAZETTE_ETABLISSEMENT"), etablissement = ObjetJson(champs, "OBJET_ETABLISSEMENT");
        IEnumerable<string> textes = Textes(gazette).Concat(Textes(ObjetJson(champs, "OBJET_GAZETTE_PELRADEX")));
        string relatif = "upload/Gazette/" + Path.GetFileNameWithoutExtension(CheminTable(dossier, champs)) + "_" + (gazette["ID"] ?? 0) + ".pdf";

        GlobalFontSettings.FontResolver ??= new FailsafeFontResolver(); // fonts shipped with PDFsharp: none needed on the machine
        var document = new PdfDocument();
        document.Info.Title = "Gazette " + etablissement["raisonSocial"];
        var police = new XFont("Arial", 11);
        XGraphics page = null;
        double y = 0;
        foreach (string ligne in textes.SelectMany(Lignes).Prepend(document.Info.Title))
        {
            if (page == null || y > 800) { page?.Dispose(); page = XGraphics.FromPdfPage(document.AddPage()); y = 50; }
            page.DrawString(ligne, police, XBrushes.Black, 50, y);
            y += 16;
        }
        page.Dispose();
        string chemin = CheminSous(dossier, relatif);
        Directory.CreateDirectory(Path.GetDirectoryName(chemin));
        lock (verrou) document.Save(chemin);
        return relatif;
    }

    // The non-empty strings of a JSON value, in order.
    static IEnumerable<string> Textes(JsonNode noeud) =>
        noeud is JsonObject objet ? objet.SelectMany(p => Textes(p.Value))
        : noeud is JsonArray tableau ? tableau.SelectMany(Textes)
        : noeud?.GetValueKind() == JsonValueKind.String && noeud.ToString() != "" ? new[] { noeud.ToString() } : Enumerable.Empty<string>();

    // A text cut into lines of at most 90 characters, at spaces and line breaks.
    static IEnumerable<string> Lignes(string texte)
    {
        foreach (string paragraphe in texte.Split('\n'))
        {
            string ligne = "";
            foreach (string mot in paragraphe.Split(' '))
            {
                if (ligne != "" && ligne.Length + 1 + mot.Length > 90) { yield return ligne; ligne = ""; }
                ligne = ligne == "" ? mot : ligne + " " + mot;
            }
            yield return ligne;
        }
    }
}
