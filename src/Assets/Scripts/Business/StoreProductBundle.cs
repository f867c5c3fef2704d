/*
 * One granted item in a store bundle, linked to its product by StoreProductId; a single row can
 * name a currency amount, a henchman and a decoration at once.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    public class StoreProductBundle
    {
        public int StoreProductBundleId { get; set; }
        public int StoreProductId { get; set; }
        public string CurrencyType { get; set; } // CurrencyType
        public long Amount { get; set; }
        public int HenchmanId { get; set; }
        public int DecorationId { get; set; }
    }
}
