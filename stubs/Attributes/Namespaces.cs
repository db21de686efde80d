// Stand-in for the outside libraries that the scripts name only in using lines (NaughtyAttributes,
// Odin Inspector, BitStrap, Path Creator, Entitas, Cinemachine and others): none of their types is
// used. A namespace is seen from another assembly only when it holds a type, so each holds one
// internal marker.
namespace BitStrap { internal static class Namespace { } }
namespace Cinemachine { internal static class Namespace { } }
namespace Entitas { internal static class Namespace { } }
namespace NaughtyAttributes { internal static class Namespace { } }
namespace PathCreation { internal static class Namespace { } }
namespace PathCreation.Examples { internal static class Namespace { } }
namespace Ralleno.Framework20 { internal static class Namespace { } }
namespace Sirenix.OdinInspector { internal static class Namespace { } }
namespace UnityTemplateProjects { internal static class Namespace { } }

namespace RTLTMPro
{
    /// <summary>Named only in a `using static` line.</summary>
    public static class RTLSupport { }
}
