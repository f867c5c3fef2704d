/*
 * Maps the initial_config table. Its rows hold starting coin, gem and intel amounts plus two
 * further int settings under an auto-incremented id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("initial_config")]
	public class InitialConfig : IDataAccessObject{
		public InitialConfig()
        {
        }

		[Column("initial_config_id")]
		[AutoIncrement][PrimaryKey]
		public int InitialConfigId {
			get;
			set;
		}
		
		[Column("initial_coin")]
		public int InitialCoin {
			get;
			set;
		}
		
		[Column("initial_gem")]
		public int InitialGem {
			get;
			set;
		}
		
		[Column("initial_intel")]
		public int InitialIntel {
			get;
			set;
		}
		
		/// <summary>
		/// FirstGachaHenchmanId is a plain int rather than a foreign key, so the schema does not
		/// check that the henchman row exists.
		/// </summary>
		[Column("first_gacha_henchman_id")]
		public int FirstGachaHenchmanId {
			get;
			set;
		}
		
		[Column("initial_mission_profit_count")]
		public int InitialMissionProfitCount {
			get;
			set;
		}
    }
}
