/*
 * Maps the mission table. Each row carries type and currency columns, a decoration or resource
 * reference, and resource share settings.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("mission")]
	public class Mission : IDataAccessObject{
		public Mission()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("mission_id")]
		public int MissionId {
			get;
			set;
		}
		
		/// <summary>
		/// MissionType and CurrencyType are indexed separately, so filters on either column use an
		/// index.
		/// </summary>
		[Indexed]
		[Column("mission_type")]
		public string MissionType {
			get;
			set;
		}
		
		[Indexed]
		[Column("currency_type")]
		public string CurrencyType {
			get;
			set;
		}
		
		[Column("mission_name")]
		public string MissionName {
			get;
			set;
		}
		
		[Column("investment_icon")]
		public string InvestmentIcon {
			get;
			set;
		}
		
		/// <summary>
		/// DecorationId and ResourceId are plain ints rather than foreign keys, so the schema does
		/// not check them against decoration or resource rows.
		/// </summary>
		[Column("decoration_id")]
		public int DecorationId {
			get;
			set;
		}
		
		[Column("blueprint_coin_portion")]
		public float BlueprintCoinPortion {
			get;
			set;
		}
		
		[Column("resource_id")]
		public int ResourceId {
			get;
			set;
		}
		
		/// <summary>
		/// The share count bounds are separate int columns, with no ordering rule between them
		/// here.
		/// </summary>
		[Column("resource_share_count_min")]
		public int ResourceShareCountMin {
			get;
			set;
		}
		
		[Column("resource_share_count_max")]
		public int ResourceShareCountMax {
			get;
			set;
		}
		
		[Column("resource_share_price")]
		public int ResourceSharePrice {
			get;
			set;
		}
    }
}
