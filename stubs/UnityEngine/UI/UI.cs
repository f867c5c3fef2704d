// Stand-in for UnityEngine.UI (Graphic, Image, Text, Button, InputField, ScrollRect, layout, GraphicRaycaster): plain state, no drawing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Color _color = Color.white;
        private CanvasRenderer _canvasRenderer;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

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
        private Sprite _sprite;
        private float _fillAmount = 1f;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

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
            get { return _text.Length == 0 ? 0f : _text.Split('\n').Length * LineHeight; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }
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
        private float _minHeight = -1f;

        public float minHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; }
        }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
