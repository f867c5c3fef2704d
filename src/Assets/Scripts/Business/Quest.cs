namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    /// <summary>
    /// CoinReward is long while the other rewards are int.
    /// </summary>
    public class Quest
    {
        public int QuestId { get; set; }
        /// <summary>
        /// PrerequisiteQuestId refers to another quest's QuestId.
        /// </summary>
        public int PrerequisiteQuestId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string SuccessText { get; set; } // 성공전 실행 대사
        public string FailText { get; set; } // 실패전 실행 대사
        public string Continent { get; set; }
        public string Icon { get; set; }

        // 보상
        public long CoinReward { get; set; } // 코인 보상
        public int IntelReward { get; set; } // 인텔 보상
        public int GemReward { get; set; } // 젬 보상
        public int PhaseTokenReward { get; set; } // Phase 토큰 보상
        public int RewardHenchmanId { get; set; } // 데이터 보상으로 얻는 부하

        // 진행 시작 비용
        public string StartCurrencyType { get; set; } // 진행시 소모되는 재화 종류
        /// <summary>
        /// StartCurrencyAmount is paid in StartCurrencyType; StartPeriod is in seconds, so 3600 is
        /// one hour.
        /// </summary>
        public long StartCurrencyAmount { get; set; } // 진행시 소모되는 재화
        public int StartPeriod { get; set; } // 시작에서 완료시까지 걸리는 시간 초
        public int HenchmanRank { get; set; }
        public float OverrideAccuracy { get; set; }
    }

    public class QuestActionType
    {
        public const string Locked = "Locked";
        public const string Active = "Active";
        public const string Rewarded = "Rewarded";
    }
}
