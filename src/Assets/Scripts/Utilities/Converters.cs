/*
 * Formats numbers and durations as display text, and fits sprite sizes into a box.
 */
using System;
using UnityEngine;

public static class Converters
{
    private static readonly string[] NumberUnits = { "", "K", "M", "B", "T" };

    // 1234567 -> "1.23M"
    public static string ShortenNumberText(long number)
    {
        double value = number;
        int unit = 0;
        // Divides by 1000 per unit, stopping at T. For example, 5e15 stays in T as "5000T".
        while (Math.Abs(value) >= 1000 && unit < NumberUnits.Length - 1)
        {
            value /= 1000;
            unit++;
        }
        // Below 1000 the value is rounded to a whole number. With a unit it is cut to two
        // decimals, not rounded, so 1999 gives "1.99K".
        return (unit == 0 ? value.ToString("0") : (Math.Floor(value * 100) / 100).ToString("0.##")) + NumberUnits[unit];
    }

    // 1234567 -> "1,234,567"
    public static string FloorNumberText(long number)
    {
        return number.ToString("#,0");
    }

    public static string FloatText(float number)
    {
        return number.ToString("0.##");
    }

    // 3725 -> "01:02:05", 125 -> "02:05"
    public static string TimerText(int seconds)
    {
        // Negative seconds count as zero. Hours are not wrapped into days, so 100 hours reads
        // "100:00:00".
        var time = TimeSpan.FromSeconds(Math.Max(0, seconds));
        return time.TotalHours >= 1 ? string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)
            : string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    // 90061 -> "1d 1h" (two units); the seconds are shown only when asked for
    public static string UnitTimerText(int seconds, bool showSeconds, int unitCount)
    {
        var time = TimeSpan.FromSeconds(Math.Max(0, seconds));
        int[] values = { (int)time.TotalDays, time.Hours, time.Minutes, time.Seconds };
        string[] units = { "d", "h", "m", "s" };
        string text = string.Empty;
        int last = showSeconds ? 3 : 2;
        for (int i = 0; i <= last && unitCount > 0; i++)
        {
            // Zero units are skipped without using up unitCount, except the last shown unit when
            // nothing came before. So 0 gives "0m", and 86430 with seconds and two units gives "1d
            // 30s".
            if (values[i] > 0 || (i == last && text.Length == 0))
            {
                text += (text.Length > 0 ? " " : string.Empty) + values[i] + units[i];
                unitCount--;
            }
        }
        return text;
    }

    // The size that fits the sprite into the box, keeping its shape.
    public static Vector2 GetSpriteResize(Sprite sprite, float maxWidth, float maxHeight)
    {
        if (sprite == null || sprite.rect.width <= 0 || sprite.rect.height <= 0)
        {
            return new Vector2(maxWidth, maxHeight);
        }
        // The smaller ratio keeps the shape and may enlarge. For example, a 200x100 sprite in a
        // 100x100 box becomes 100x50. A missing or empty sprite gets the whole box.
        float scale = Mathf.Min(maxWidth / sprite.rect.width, maxHeight / sprite.rect.height);
        return new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
    }
}
