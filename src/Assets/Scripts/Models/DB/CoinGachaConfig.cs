/*
 * Maps the coin_gacha_config table, which has an auto-incremented id, an int count and a long coin
 * value per row.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("coin_gacha_config")]
	public class CoinGachaConfig : IDataAccessObject{
		public CoinGachaConfig()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("coin_gacha_config_id")]
		public int CoinGachaConfigId {
			get;
			set;
		}
		
		[Column("coin_gacha_count")]
		public int CoinGachaCount {
			get;
			set;
		}
		
		/// <summary>
		/// GachaCoin is a long, so it allows values beyond the int range.
		/// </summary>
		[Column("gacha_coin")]
		public long GachaCoin {
			get;
			set;
		}

    }
}
