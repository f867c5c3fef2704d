// Stand-in for ClockStone Audio Toolkit's AudioController: category volumes are kept in memory; playing only logs.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    private static readonly Dictionary<string, float> CategoryVolumes = new Dictionary<string, float>();

    public static void Play(string audioID)
    {
        Debug.Log("Audio: play " + audioID);
    }

    public static void Stop(string audioID)
    {
        Debug.Log("Audio: stop " + audioID);
    }

    // Nothing is ever heard, so nothing is playing.
    public static bool IsPlaying(string audioID)
    {
        return false;
    }

    public static void PlayMusic(string audioID, float volume, float delay, float startTime)
    {
        Debug.Log("Audio: music " + audioID);
    }

    public static void PlayMusicPlaylist(string playlistName)
    {
        Debug.Log("Audio: music playlist " + (playlistName ?? "(default)"));
    }

    public static void StopMusic()
    {
        Debug.Log("Audio: stop music");
    }

    // 1 for a category that was never set.
    public static float GetCategoryVolume(string name)
    {
        float volume;
        return CategoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        CategoryVolumes[name] = volume;
    }
}
