using System;

/// <summary>
/// Une animation gardee sur l'appareil pour jouer hors ligne.
/// </summary>
[Serializable]
public class AnimationHorsLigne
{
    public int ID = -1;
}
