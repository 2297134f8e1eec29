/*
 * Two browser modes, Save and Load, with implicit values 0 and 1.
 */
namespace SolvaRel.SimpleFileBrowser.Scripts
{
    public enum FileBrowserMode
    {
        Save,
        Load,
    }
}
