// Stand-in for the Unity engine namespace UnityEngine.Video, imported by a script that uses nothing from it (a using needs one type there).
namespace UnityEngine.Video { internal class EspaceImporte { } }
