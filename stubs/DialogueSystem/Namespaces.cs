// Stand-in for the Pixel Crushers Dialogue System: namespaces that the game's files name only in using lines.
// A namespace of another assembly is seen only when it holds a type, so each holds one internal marker.
namespace PixelCrushers.DialogueSystem.Wrappers
{
    internal static class NamespaceMarker { }
}

namespace PixelCrushers.DialogueSystem.UnityGUI
{
    internal static class NamespaceMarker { }
}

namespace PixelCrushers.DialogueSystem.Articy
{
    internal static class NamespaceMarker { }
}
