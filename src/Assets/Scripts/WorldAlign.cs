/*
 * Resizes this RectTransform to the screen's aspect ratio at its current width, then scales it so
 * that its scaled height comes to 426.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Align the world view to fit to screen
/// </summary>
[ExecuteInEditMode]
public class WorldAlign : MonoBehaviour {

    private const float ORIGINAL_HEIGHT = 426f;

    float _currentHeight = 0f;

    private void Awake()
    {
        UpdateScale();
    }

    private void UpdateScale()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        float width = rectTransform.sizeDelta.x;
        // For width 640 on a 1080×1920 screen, height is about 1137.8 and scaleRatio about 0.374.
        float height = Screen.height * width / Screen.width;

        if (_currentHeight != height)
        {

            _currentHeight = height;

            float scaleRatio = ORIGINAL_HEIGHT / height;

            rectTransform.sizeDelta = new Vector3(width, height);
            rectTransform.localScale = new Vector3(scaleRatio, scaleRatio, scaleRatio);
        }
    }
}
