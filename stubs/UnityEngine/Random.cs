// Stand-in for UnityEngine.Random: Range (int: max exclusive; float: max inclusive), value, seed.
namespace UnityEngine
{
    /// <summary>
    /// All values come from one System.Random, which setting seed rebuilds from that seed.
    /// </summary>
    public static class Random
    {
        private static System.Random _random = new System.Random();
        private static int _seed;

        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _random = new System.Random(value);
            }
        }

        // In [0, 1].
        public static float value
        {
            get { return (float)(_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
