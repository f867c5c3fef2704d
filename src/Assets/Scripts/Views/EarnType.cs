namespace ZALNOLOR.Views
{
    // Where the currency shown by EarnCurrencyPanelView comes from.
    public class EarnType
    {
        public const string IAP = "IAP";
        public const string OfflineVault = "OfflineVault";
        public const string Others = "Others";
    }
}
