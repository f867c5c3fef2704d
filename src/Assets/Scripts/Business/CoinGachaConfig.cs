/*
 * Plain record pairing an int CoinGachaCount with a long GachaCoin.
 */
namespace ZALNOLOR.Business
{
    public class CoinGachaConfig
    {
        public int CoinGachaConfigId { get; set; }
        public int CoinGachaCount { get; set; }
        public long GachaCoin { get; set; }
    }
}
