// Stand-in for UnityEngine.Time: each PlayerLoop frame is one fixed step of 0.02 s, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 0.02f;

        private static double _time;
        private static float _deltaTime;
        private static float _timeScale = 1f;

        internal static int FrameCount;

        public static float time
        {
            get { return (float)_time; }
        }

        public static float deltaTime
        {
            get { return _deltaTime; }
        }

        /// <summary>
        /// Read-only and fixed at 0.02 s here; Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return Step; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            FrameCount++;
            _deltaTime = Step * _timeScale;
            _time += _deltaTime;
        }

        internal static void Reset()
        {
            FrameCount = 0;
            _time = 0;
            _deltaTime = 0f;
            _timeScale = 1f;
        }
    }
}
