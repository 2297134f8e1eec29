using System;
using System.Collections.Generic;

/// <summary>
/// Une question (table questions).
/// </summary>
[Serializable]
public class QuestionEnLigne
{
    public int ID = -1;
    public int ID_editeur = -1;

    /// <summary>
    /// Toutes les questions de la bdd, lues par LectureBDD.lectureToutesQuestionsBDDpourModeration.
    /// </summary>
    public static List<QuestionEnLigne> listToutesLesQuestionsBDD = new List<QuestionEnLigne>();
}
