using System;

/// <summary>
/// Une animation (table anim_automate).
/// </summary>
[Serializable]
public class AnimationAutomate
{
    public int idFormulaire = -1;

    /// <summary>
    /// Animation en cours de jeu, null hors partie.
    /// </summary>
    public static AnimationAutomate animationActuellementUtilisee = null;
}
