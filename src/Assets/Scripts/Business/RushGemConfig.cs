namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class RushGemConfig
    {
        public int RushGemConfigId { get; set; }
        /// <summary>
        /// MaxPeriod, in seconds, bounds the rush time that the GemMultiplier is checked against.
        /// </summary>
        public int MaxPeriod { get; set; } // 프리미엄 체크 최대 Rush 시간 (초)
        public float GemMultiplier { get; set; } // 프리미엄 Gem 배율
    }
}
