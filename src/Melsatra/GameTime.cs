using System;

namespace Melsatra
{
    // The game clock: seconds of play, carried over from the saved game time and driven by the engine's time.
    public static class GameTime
    {
        private static float _baseGameTime;
        private static float _anchorTime;

        public static float Time { get; set; }

        public static float TimeScale { get; set; }

        public static float CurrentGameTime
        {
            get { return _baseGameTime + Math.Max(0f, Time - _anchorTime); }
        }

        // Re-bases the clock on the saved game time; the time away is caught up by the game itself.
        public static void Calculate(float gameTime, DateTime signOutTime, DateTime now)
        {
            _baseGameTime = Math.Max(gameTime, CurrentGameTime);
            _anchorTime = Time;
        }
    }
}
