// Stand-in for UnityEngine.Application, SystemInfo, Screen, SystemLanguage, Input and KeyCode: settings and flags, no device.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;
        private static string _streamingAssetsPath;

        // ZALNOLOR_DATA_PATH, by default the folder "data" under the current directory; created on demand.
        // Tests and the host may set it.
        public static string persistentDataPath
        {
            get
            {
                string path = _persistentDataPath;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable("ZALNOLOR_DATA_PATH");
                }
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
            set { _persistentDataPath = value; }
        }

        // ZALNOLOR_STREAMING_ASSETS, by default the folder "StreamingAssets" beside the running program.
        // Tests and the host may set it.
        public static string streamingAssetsPath
        {
            get
            {
                string path = _streamingAssetsPath;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable("ZALNOLOR_STREAMING_ASSETS");
                }
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
                }
                return Path.GetFullPath(path);
            }
            set { _streamingAssetsPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Not Unity API: set by Quit; the host ends its loop when it is true.
        public static bool QuitRequested { get; internal set; }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // Sends OnApplicationQuit to every component, then sets QuitRequested.
        public static void Quit()
        {
            PlayerLoop.SendToAll("OnApplicationQuit");
            QuitRequested = true;
        }
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        Russian,
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "zalnolor-stand-in-device"; }
        }
    }

    // A portrait phone screen.
    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return KeysDown.Contains(key);
        }

        // Not Unity API: the key reads as pressed during the next PlayerLoop.RunFrame.
        public static void SetKeyDownForNextFrame(KeyCode key)
        {
            KeysDown.Add(key);
        }

        internal static void EndFrame()
        {
            KeysDown.Clear();
        }
    }
}
