/*
 * Two layout orientations, Landscape and Portrait, with implicit values 0 and 1.
 */
namespace SolvaRel.SimpleFileBrowser.Scripts
{
    public enum ViewMode
    {
        Landscape,
        Portrait,
    }
}
