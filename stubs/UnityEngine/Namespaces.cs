// Stand-in for the Unity engine's namespaces that the scripts name only in using lines. A namespace is seen from
// another assembly only when it holds a type, so each holds one internal marker.
namespace UnityEngine.Assertions { internal static class Namespace { } }
namespace UnityEngine.InputSystem { internal static class Namespace { } }
namespace UnityEngine.Rendering.PostProcessing { internal static class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
namespace UnityEngine.Tilemaps { internal static class Namespace { } }
namespace UnityEngine.Timeline { internal static class Namespace { } }
namespace UnityEngine.U2D { internal static class Namespace { } }
