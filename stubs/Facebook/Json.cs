// Stand-in for the Facebook SDK's Facebook.MiniJSON.Json (Serialize only), handing on to System.Text.Json,
// and the namespaces Facebook.Unity and MiniJSON, which the game only imports.
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            // System.Text.Json escapes < and & by default; MiniJSON writes them as they are.
            return JsonSerializer.Serialize(obj);
        }
    }
}

namespace Facebook.Unity
{
    internal static class NamespaceMarker
    {
    }
}

namespace MiniJSON
{
    internal static class NamespaceMarker
    {
    }
}
