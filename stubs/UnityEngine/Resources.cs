// Stand-in for UnityEngine.Resources and Sprite: assets are what the host registers; sprites are empty placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        // Not Unity API: the host registers the assets (e.g. prefab GameObjects) that Load answers.
        public static void Register(string path, Object asset)
        {
            Assets[path] = asset;
        }

        // null when nothing is registered under the path.
        public static Object Load(string path)
        {
            Object asset;
            return Assets.TryGetValue(path, out asset) ? asset : null;
        }

        internal static void Clear()
        {
            Assets.Clear();
        }
    }

    // A blank sprite: only its name; its size is 0 x 0.
    public sealed class Sprite : Object
    {
        public Rect rect
        {
            get { return new Rect(0f, 0f); }
        }
    }
}
