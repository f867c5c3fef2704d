/*
 * Describes one store item: display order, what it grants, how it is paid for and bundle settings.
 * PurchaseType splits payment into IAP and Gem, and ProductType lists the kinds of goods; both are
 * matched as plain strings against the row's fields of the same name.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class StoreProduct
    {
        public int StoreProductId { get; set; }
        public int Order { get; set; }
        public string Name { get; set; }
        public string ProductType { get; set; }
        public int Duration { get; set; }
        public float Amount { get; set; } // 판매 재화 증가량
        public string Bonus { get; set; }
        public string Description { get; set; }
        public string Sku { get; set; }
        public string PurchaseType { get; set; }
        /// <summary>
        /// PurchaseCost is a float and its unit depends on PurchaseType, so the same number reads
        /// differently for an IAP row and a Gem row.
        /// </summary>
        public float PurchaseCost { get; set; }
        public string Icon { get; set; }
        public int BundleDuration { get; set; }
        public string BundleValue { get; set; }
    }

    public class PurchaseType
    {
        public const string IAP = "IAP";
        public const string Gem = "Gem";
    }

    public class ProductType
    {
        public const string Coin = "Coin";
        public const string Gem = "Gem";
        public const string Intel = "Intel";
        public const string PhaseToken = "PhaseToken";
        public const string CoinHold = "CoinHold";
        public const string RefreshSkill = "RefreshSkill";
        /// <summary>
        /// StoreProductBundle rows carry a StoreProductId that can point at a product of this kind.
        /// </summary>
        public const string Bundle = "Bundle";
        public const string RemoveAds = "RemoveAds";
    }
}
