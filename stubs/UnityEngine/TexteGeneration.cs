// Stand-in for Unity's text layout (TextGenerator): no font is rendered; glyphs are measured with a plain model.
using System;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize, resizeTextMinSize, resizeTextMaxSize;
        public bool resizeTextForBestFit;
        public Vector2 generationExtents;
        public float scaleFactor;
    }

    public class TextGenerator
    {
        /// <summary>Model: each character advances half the font size, a line is 1.15 times the font size, words wrap at spaces
        /// (a word longer than a line is cut), '\n' breaks the line. The scale factor scales text and extents alike, so it cancels out.</summary>
        const float Avance = 0.5f, Interligne = 1.15f;
        public int fontSizeUsedForBestFit { get; private set; }

        public void Invalidate() => fontSizeUsedForBestFit = 0;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            fontSizeUsedForBestFit = settings.fontSize;
            if (!settings.resizeTextForBestFit) return true;
            fontSizeUsedForBestFit = settings.resizeTextMinSize;
            for (int taille = settings.resizeTextMaxSize; taille > settings.resizeTextMinSize; taille--)
                if (Lignes(str ?? "", taille, settings.generationExtents.x) * taille * Interligne <= settings.generationExtents.y)
                {
                    fontSizeUsedForBestFit = taille;
                    break;
                }
            return true;
        }

        static int Lignes(string texte, int taille, float largeur)
        {
            int parLigne = Math.Max(1, (int)(largeur / (taille * Avance)));
            int lignes = 0;
            foreach (string paragraphe in texte.Split('\n'))
            {
                lignes++;
                int n = 0;
                foreach (string mot in paragraphe.Split(' '))
                {
                    if (n > 0 && n + 1 + mot.Length <= parLigne) { n += 1 + mot.Length; continue; }
                    if (n > 0) lignes++;
                    int reste = mot.Length;
                    while (reste > parLigne) { lignes++; reste -= parLigne; }
                    n = reste;
                }
            }
            return lignes;
        }
    }
}
