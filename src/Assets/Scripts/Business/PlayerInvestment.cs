/*
 * Describes one tradeable investment: its unlock price, a price band from UnitMinPrice to
 * UnitMaxPrice, how far and how often the price changes, and share limits. InvestmentType lists
 * the two strings the InvestmentType property is compared against.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class PlayerInvestment
    {
        public int PlayerInvestmentId { get; set; }
        public string InvestmentName { get; set; } // 관리 이름
        public string InvestmentDescription { get; set; } // 관리 설명
        public string Icon { get; set; }
        public string InvestmentType { get; set; } // InvestmentType 투자 종류
        public string UnlockCurrencyType { get; set; }
        public long UnlockCurrencyAmount { get; set; }
        /// <summary>
        /// Max is declared before min, and nothing here checks that UnitMinPrice stays at or below
        /// UnitMaxPrice.
        /// </summary>
        public float UnitMaxPrice { get; set; }
        public float UnitMinPrice { get; set; }
        public float ChangePriceUnit { get; set; } // 가격 변화시 변동폭
        public int UnitPerShare { get; set; }
        public int MaxShareCount { get; set; } // 최대 보유 가능 주식
        public int InvestmentRefreshTime { get; set; } // 가격 갱신 주기
    }

    public class InvestmentType
    {
        public const string Stock = "Stock";
        public const string Resource = "Resource";
    }
}
