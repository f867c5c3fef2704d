namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class PlayerInvestmentPattern
    {
        public int PlayerInvestmentPatternId { get; set; }
        public int InvestmentId { get; set; }
        public int Pattern { get; set; } // 투자 가격 패턴 종류
        public float UpChance { get; set; } // 상승 확률
        public int ChangePriceBound { get; set; } // 가격 변화 바운드
        /// <summary>
        /// RefreshCount is how many times the pattern is used before ChangePriceBound is drawn
        /// again.
        /// </summary>
        public int RefreshCount { get; set; } // 바운드 새로 갱신되기 전까지 특정 패턴 쓰는 횟수
        public int Weight { get; set; } // 패턴 나올 확률
    }
}
