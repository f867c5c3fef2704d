namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    /// <summary>
    /// Unlike the other rows here it has no id property; its values seed a new player's coin, gem
    /// and intel.
    /// </summary>
    public class InitialConfig
    {
        public int InitialCoin { get; set; } // 초기 코인
        public int InitialGem { get; set; } // 초기 젬
        public int InitialIntel { get; set; } // 초기 인텔
        public int FirstGachaHenchmanId { get; set; } // 일반뽑기 초기 부하
        public int InitialMissionProfitCount { get; set; }
    }
}
