namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class PlayerSkill
    {
        public int PlayerSkillId { get; set; }
        public int Order { get; set; } // 출력 순서
        public string Name { get; set; } // 내부 처리 이름
        public string DisplayName { get; set; } // 화면에 보여지는 이름
        public string Description { get; set; }
        public string Icon { get; set; } // 보여지는 이미지
        public string PlayerSkillType { get; set; } // PlayerSkillType
        public int RequirePlayerSkillId { get; set; } // 선행되는 스킬
        public int RequirePlayerSkillLevel { get; set; } // 선행되는 스킬의 레벨
    }

    /// <summary>
    /// Investment is a type of its own, separate from Passive and Active.
    /// </summary>
    public class PlayerSkillType
    {
        public const string Passive = "Passive";
        public const string Active = "Active";
        public const string Investment = "Investment";
    }

    /// <summary>
    /// Active shares its string with PlayerSkillType.Active, so the two compare equal.
    /// </summary>
    public class SkillActionType
    {
        public const string Idle = "Idle";
        public const string Active = "Active";
        public const string Cooldown = "Cooldown";
    }

    /// <summary>
    /// The ids are ints grouped by hundreds (1xx, 2xx, 3xx) and must equal PlayerSkillId values in
    /// the skill rows.
    /// </summary>
    public class PlayerSkillId
    {
        public const int BossTap = 101; // 보스 기절시킴
        public const int OfflineCoinCap = 102; // 오프라인 최대 보상 상승
        public const int EarnIntel = 103; // 인텔 보상 증가
        public const int EarnGem = 104; // 젬 보상 증폭
        public const int MassiveCoin = 201; // 다수 이익
        public const int HenchmanBuff = 202; // 팀원 성장 촉진
        public const int HenchmanAccuracy = 203; // 팀원 정확도 상승
        public const int PreventAgent = 204; // 사악한 작전 방지
        public const int StockTradingLicense = 301; // 주식 거래 허가증
        public const int ResourceTradingLicense = 302; // 광물 지하 자원 국가별 거래
    }
}
