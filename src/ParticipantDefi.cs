using System;
using System.Collections.Generic;

/// <summary>
/// Un etablissement inscrit a un defi, avec sa meilleure seance par animation du defi.
/// </summary>
[Serializable]
public class ParticipantDefi
{
    public int idEtablissement = -1;
    public string nomParticipant = "";
    public List<UtilisationAnimation> listParticipation = new List<UtilisationAnimation>();
    public int score = 0;

    /// <summary>
    /// Le score est le nombre de contenus joues, toutes animations du defi confondues.
    /// </summary>
    public void calculScoreParticipant()
    {
        score = 0;
        for (int i = 0; i < listParticipation.Count; i++)
        {
            if (listParticipation[i] != null)
            {
                score += listParticipation[i].recupListContenusReellementJouee().Count;
            }
        }
    }
}
