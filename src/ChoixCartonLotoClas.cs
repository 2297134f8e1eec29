using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attribution des cartons du loto classique aux residents (scene LotoChoixParticipants).
/// </summary>
public class ChoixCartonLotoClas : MonoBehaviour
{
    /// <summary>
    /// Vrai une fois les cartons attribues pour la partie.
    /// </summary>
    public static bool participantDejaChoisi = false;

    /// <summary>
    /// Numeros des cartons deja attribues.
    /// </summary>
    public static List<string> listNumeroDejaUtilisee = new List<string>();

    public static List<AfficheurReferenceLotoClas> listAfficheurCarton = new List<AfficheurReferenceLotoClas>();
}
