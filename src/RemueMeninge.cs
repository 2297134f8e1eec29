using System;
using System.Collections.Generic;

/// <summary>
/// Un remue-meninge et ses animations (table remue_meninge). Les remue-meninges permanents
/// (task meninge -2, tache meninge -3) ne sont pas dans la table des animations.
/// </summary>
[Serializable]
public class RemueMeninge
{
    public int ID = -1;
    public string nom = "";
    public List<int> listIdAnimation = new List<int>();

    public const int ID_ANIMATION_TASK_MENINGE = -2;
    public const int ID_ANIMATION_TACHE_MENINGE = -3;

    public static List<RemueMeninge> listPreCharge = new List<RemueMeninge>();

    public static bool isIdAnimationPermanenteRemueMeninge(int inIdAnimation)
    {
        return inIdAnimation == ID_ANIMATION_TASK_MENINGE || inIdAnimation == ID_ANIMATION_TACHE_MENINGE;
    }

    /// <summary>
    /// L'animation d'un remue-meninge permanent, null pour un autre id.
    /// </summary>
    public static AnimationAutomate recupAnimationPermanteVsId(int inIdAnimation)
    {
        if (!isIdAnimationPermanenteRemueMeninge(inIdAnimation))
        {
            return null;
        }
        AnimationAutomate animation = new AnimationAutomate();
        animation.ID = inIdAnimation;
        animation.nom = inIdAnimation == ID_ANIMATION_TASK_MENINGE ? "Task méninge" : "Tâche méninge";
        return animation;
    }
}
