/// <summary>
/// Mode de navigation de l'application (ModeNavigationApplication) : espace animation, jukebox,
/// defi (3) ou remue-meninges (4).
/// </summary>
public static class ModeApplication
{
    public static int modeNavigation = ModeNavigationApplication.animation;

    public static bool isNavigation(int inMode)
    {
        return modeNavigation == inMode;
    }
}
