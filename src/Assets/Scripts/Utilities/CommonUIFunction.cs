/*
 * Small UI helpers: a random long in a range, a picture's vertical position, and the feedback mail
 * link.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CommonUIFunction
{
    private const string FeedbackUrl = "mailto:support@zalnolor.com?subject=ZALNOLOR%20Feedback";

    /// <summary>
    /// For example, min 10, max 20 and a random value of 0.5 give 15. The product is cast toward
    /// zero.
    /// </summary>
    public static long RandomRange(long min, long max)
    {
        return min + (long)(Random.value * (max - min));
    }

    // Moves a character's head or body picture on the card by the given offset.
    public static void AdjustCharacterHead(Image image, int offsetY)
    {
        // Sets y to offsetY outright and keeps x.
        image.rectTransform.anchoredPosition = new Vector2(image.rectTransform.anchoredPosition.x, offsetY);
    }

    public static void AdjustCharacterBody(Image image, int offsetY)
    {
        image.rectTransform.anchoredPosition = new Vector2(image.rectTransform.anchoredPosition.x, offsetY);
    }

    public static string GetFeedbackText()
    {
        return FeedbackUrl;
    }
}
