using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lit le dictionnaire livre avec l'application (StreamingAssets/dictionnaire.txt, une ligne
/// "MOT;definition" par mot, formes conjuguees et pluriels compris) et range ses mots par nombre
/// de lettres.
/// </summary>
public class LectureDicoAvecCongugaison : MonoBehaviour
{
    public const string nomFichierDictionnaire = "dictionnaire.txt";

    /// <summary>
    /// Index 0 : les mots du plus petit nombre de lettres demande, index 1 : une lettre de plus, etc.
    /// Mots en majuscules sans accents.
    /// </summary>
    public static List<List<WordBonMot>> listMotVsNbCharAvecDef = new List<List<WordBonMot>>();

    public IEnumerator remplirListQuestionAvecFichier(int inNbLettresMin, int inNbLettresMax)
    {
        listMotVsNbCharAvecDef = new List<List<WordBonMot>>();
        for (int i = inNbLettresMin; i <= inNbLettresMax; i++)
        {
            listMotVsNbCharAvecDef.Add(new List<WordBonMot>());
        }
        string[] lignes = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, nomFichierDictionnaire));
        for (int i = 0; i < lignes.Length; i++)
        {
            string[] parties = lignes[i].Split(';', 2);
            string mot = FonctionGeneral.majusculeSansAccents(parties[0].Trim());
            if (parties.Length == 2 && mot.Length >= inNbLettresMin && mot.Length <= inNbLettresMax && FonctionGeneral.motValide(mot))
            {
                listMotVsNbCharAvecDef[mot.Length - inNbLettresMin].Add(new WordBonMot { word = mot, def = parties[1].Trim() });
            }
        }
        FonctionDebug.Log("Dictionnaire lu : " + lignes.Length + " lignes");
        yield return null;
    }
}
