namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class Mission
    {
        public int MissionId { get; set; }
        public string MissionType { get; set; }
        public string CurrencyType { get; set; } // 지불 재화 종류
        public string MissionName { get; set; }
        public string InvestmentIcon { get; set; } // 투자 아이콘
        public int DecorationId { get; set; } // 보상 장식
        public float BlueprintCoinPortion { get; set; } // 지불과 비례하여 보상해주는 청사진 비율
        public int ResourceId { get; set; } // 파는 원자재 index
        /// <summary>
        /// Min and max bound the resource count; ResourceSharePrice is per unit, so 5 units at 20
        /// cost 100.
        /// </summary>
        public int ResourceShareCountMin { get; set; } // 최소 원자재 개수
        public int ResourceShareCountMax { get; set; } // 최대 원자재 개수
        public int ResourceSharePrice { get; set; } // 원자재 하나당 가격
    }

    /// <summary>
    /// Stock and Resource share their strings with InvestmentType and compare equal to them.
    /// </summary>
    public class MissionType
    {
        public const string Stock = "Stock";
        public const string Resource = "Resource";
        public const string Blueprint = "Blueprint";
    }

    public class MissionActionType
    {
        public const string None = "None";
        public const string MissionStart = "MissionStart";
        public const string Holding = "Holding";
        public const string MissionFinish = "MissionFinish";
    }
}
