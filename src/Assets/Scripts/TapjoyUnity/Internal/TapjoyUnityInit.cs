/*
 * Installs the Android API binding as soon as this component's Awake runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        void Awake()
        {
            ApiBindingAndroid.Install();
        }
    }
}
