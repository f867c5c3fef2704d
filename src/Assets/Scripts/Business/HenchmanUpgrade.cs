namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    /// <summary>
    /// Stats and cost for one Level of a GrowthType.
    /// </summary>
    public class HenchmanUpgrade
    {
        public int HenchmanUpgradeId { get; set; }
        public string GrowthType { get; set; } // 성장 유형
        public int Level { get; set; }
        public int EarnCoin { get; set; } // 획득 코인
        public int EarnIntel { get; set; } // 획득 인텔
        public float Accuracy { get; set; } // 정확도
        public int Health { get; set; } // 체력
        /// <summary>
        /// CombatMin and CombatMax bound one attack range, so CombatMin is the lower end.
        /// </summary>
        public int CombatMin { get; set; } // 공격(최소)
        public int CombatMax { get; set; } // 공격(최대)
        public string UpgradeCurrencyType { get; set; } // 강화 재화 타입
        /// <summary>
        /// The cost is long while the earn values are int, so costs may exceed the int range.
        /// </summary>
        public long UpgradeCurrencyCost { get; set; } // 강화 비용
        public float AgentCombatMultiplier { get; set; } // 에이전트 공격력 배율
    }
}
