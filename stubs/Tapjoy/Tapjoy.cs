// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy, TapjoyRuntimeCallbacks, Internal.ApiBindingAndroid; namespace Tapjoy): log only.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        // Never raised: there is no Tapjoy server to connect to.
        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;

        public static void TrackEvent(string name, long value)
        {
            Debug.Log("Tapjoy: event " + name + " " + value);
        }
    }

    public class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        public virtual string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static void Install()
        {
            Debug.Log("Tapjoy: Android binding installed");
        }
    }
}

namespace Tapjoy
{
    internal static class NamespaceMarker
    {
    }
}
