// Stand-in for Unity-side namespaces that the files import but whose types they do not use (a using needs one type there).
namespace UnityEngine.UIElements { internal class EspaceImporte { } }
namespace UnityEngine.EventSystems { internal class EspaceImporte { } }
namespace UnityEngine.SocialPlatforms { internal class EspaceImporte { } }
namespace UnityEngine.Android { internal class EspaceImporte { } }
namespace Michsky.DreamOS { internal class EspaceImporte { } }
namespace Michsky.UI.Dark { internal class EspaceImporte { } }
namespace Michsky.MUIP { internal class EspaceImporte { } }
