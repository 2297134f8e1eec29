/// <summary>
/// Les modes de navigation de l'application (ModeApplication.isNavigation).
/// </summary>
public static class ModeNavigationApplication
{
    public const int animation = 1;
    public const int jukebox = 2;
}
