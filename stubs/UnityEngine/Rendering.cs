// Stand-in for UnityEngine's rendering components (Camera, Renderer, SpriteRenderer, ParticleSystem, Canvas, CanvasGroup,
// CanvasRenderer): plain state, nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.All)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    Camera camera = go.GetComponent<Camera>();
                    if (!ReferenceEquals(camera, null) && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // World and viewport coordinates are the same here.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Renderer : Component
    {

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {

        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Has no effect here; in Unity it stops the system from emitting new particles.
        /// </summary>
        public void Stop()
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {

        public float alpha { get; set; } = 1f;
    }

    public sealed class CanvasRenderer : Component
    {
        private Color _color = Color.white;

        public void SetAlpha(float alpha)
        {
            _color.a = alpha;
        }

        public float GetAlpha()
        {
            return _color.a;
        }

        public void SetColor(Color color)
        {
            _color = color;
        }
    }
}
