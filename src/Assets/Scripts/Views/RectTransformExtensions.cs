/*
 * Reads and sets a RectTransform's size through sizeDelta, which equals the real size only when
 * the anchors coincide.
 */
using UnityEngine;

namespace ZALNOLOR.Views
{
    public static class RectTransformExtensions
    {
        public static float GetWidth(this RectTransform rectTransform)
        {
            return rectTransform.sizeDelta.x;
        }

        public static void SetSize(this RectTransform rectTransform, Vector2 size)
        {
            rectTransform.sizeDelta = size;
        }
    }
}
