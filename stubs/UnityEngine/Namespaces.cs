// Stand-in for the UnityEngine namespaces the game only imports (UnityEngine.EventSystems, UnityEngine.Purchasing).
namespace UnityEngine.EventSystems
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Purchasing
{
    internal static class NamespaceMarker
    {
    }
}
