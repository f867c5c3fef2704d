namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    /// <summary>
    /// News row with one text property per language. The text may contain the NewsParameter tokens,
    /// which are replaced with live values before display.
    /// </summary>
    public class News
    {
        public int NewsId { get; set; }
        public string Name { get; set; } // 관리 이름
        public string NewsType { get; set; }
        public int ReferenceId { get; set; } // 영향 받는 Id (InvestmentId 나 BuffId 등)
        public int PriceChangeFactor { get; set; } // 변화량
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }

    /// <summary>
    /// Values stored in News.NewsType and compared as exact strings, so renaming a constant's value
    /// breaks matching against existing rows.
    /// </summary>
    public class NewsType
    {
        public const string EarnPremiumHenchman = "EarnPremiumHenchman"; // 특별한 부하 획득
        public const string EarnNormalHenchman = "EarnNormalHenchman"; // 부하 획득
        public const string UnlockPlayerInvestment = "UnlockPlayerInvestment"; // 투자자 관리 개방
        public const string UnlockPlayerSkill = "UnlockPlayerSkill"; // 스킬 관리 개방
        public const string SendOnVacation = "SendOnVacation"; // 휴가를 보냄 (강제)
        public const string InactiveHenchman = "InactiveHenchman"; // 무능한 부하 있음
        public const string EvilLeaderSuccess = "EvilLeaderSuccess"; // 사악한 미션 성공
        public const string EvilLeaderFail = "EvilLeaderFail"; // 직원이 당함
        public const string BuyDecoration = "BuyDecoration"; // 장식품을 구매함
        public const string NewMaxProfit = "NewMaxProfit"; // 최고 수익 갱신
        public const string StartGame = "StartGame"; // 시작 뉴스
        public const string OwnedPlayerInvestment = "OwnedPlayerInvestment"; // 보유 원자재 입수
        public const string MainQuestComplete = "MainQuestComplete"; // 페이즈 퀘스트 완료
        public const string NoEffect = "NoEffect"; // 아무런 효과 없음
    }

    /// <summary>
    /// Placeholder tokens written literally in news text, brackets included; a replacement must
    /// search for the exact string, case included.
    /// </summary>
    public class NewsParameter
    {
        public const string PlayerName = "[PLAYER_NAME]";
        public const string HenchmanName = "[HENCHMAN_NAME]";
        public const string InvestmentName = "[INVESTMENT_NAME]";
        public const string InvestmentAmount = "[INVESTMENT_AMOUNT]";
    }
}
