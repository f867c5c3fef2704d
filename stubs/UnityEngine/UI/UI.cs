// Stand-in for UnityEngine.UI (Graphic, Image, Text, Button, InputField, ScrollRect, layout, GraphicRaycaster): plain state, no drawing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private CanvasRenderer _canvasRenderer;

        public Color color { get; set; } = Color.white;

        // The CanvasRenderer component of the same object (added when first asked for).
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (ReferenceEquals(_canvasRenderer, null))
                {
                    _canvasRenderer = gameObject.GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
                }
                return _canvasRenderer;
            }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        // Sets the alpha at once (no fading).
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Empty in this stub, so the RectTransform keeps its size, whereas Unity resizes it to the
        /// sprite's native pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : MaskableGraphic
    {
        private const float LineHeight = 20f;

        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        // One line height per line of text.
        public float preferredHeight
        {
            // Unity measures the text with its font, but here "a\nb" splits into 2 lines and gives
            // 40, and an empty string gives 0.
            get { return _text.Length == 0 ? 0f : _text.Split('\n').Length * LineHeight; }
        }
    }

    public class Selectable : MonoBehaviour
    {

        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    // What the host's "set PATH TEXT" command types into.
    public class InputField : Selectable
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class LayoutElement : MonoBehaviour
    {

        public float minHeight { get; set; } = -1f;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
