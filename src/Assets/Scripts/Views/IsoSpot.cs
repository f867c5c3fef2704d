using UnityEngine;

namespace ZALNOLOR.Views
{
    // A place in the office that a character stands on or walks through.
    public class IsoSpot : MonoBehaviour
    {
        // The floor space taken by whoever stands here (handed to IsoObject.Size for the draw order).
        public Vector3 Size = Vector3.one;

        public Vector3 Position
        {
            get
            {
                return transform.position;
            }
        }
    }
}
