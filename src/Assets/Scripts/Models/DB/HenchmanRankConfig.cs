/*
 * Maps the henchman_rank_config table. For each rank it holds gacha chances, mission weights, coin
 * portion and cap bounds, and gem costs.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman_rank_config")]
	public class HenchmanRankConfig : IDataAccessObject{
		public HenchmanRankConfig()
        {
        }

		/// <summary>
		/// Rank is the primary key without AutoIncrement, so each rank has at most one row and
		/// every insert must supply the rank itself. A second insert with the same rank fails on
		/// the key constraint.
		/// </summary>
		[Column("rank")]
		[PrimaryKey]
		public int Rank {
			get;
			set;
		}

		[Column("coin_gacha_chance")]
		public float CoinGachaChance {
			get;
			set;
		}
		
		[Column("gem_gacha_chance")]
		public float GemGachaChance {
			get;
			set;
		}
		
		/// <summary>
		/// The four mission weights are ints, with no requirement that they are non-zero or add up
		/// to any total.
		/// </summary>
		[Column("mission_coin_weight")]
		public int MissionCoinWeight {
			get;
			set;
		}
		
		[Column("mission_gem_weight")]
		public int MissionGemWeight {
			get;
			set;
		}
		
		[Column("mission_resource_weight")]
		public int MissionResourceWeight {
			get;
			set;
		}
		
		[Column("mission_blueprint_weight")]
		public int MissionBlueprintWeight {
			get;
			set;
		}
		
		[Column("mission_min_coin_portion")]
		public float MissionMinCoinPortion {
			get;
			set;
		}
		
		[Column("mission_max_coin_portion")]
		public float MissionMaxCoinPortion {
			get;
			set;
		}
		
		/// <summary>
		/// The coin caps are longs, unlike the float portions and int gem values, so the caps may
		/// exceed the int range.
		/// </summary>
		[Column("mission_min_coin_cap")]
		public long MissionMinCoinCap {
			get;
			set;
		}
		
		[Column("mission_max_coin_cap")]
		public long MissionMaxCoinCap {
			get;
			set;
		}
		
		[Column("mission_min_buy_in_gem")]
		public int MissionMinBuyInGem {
			get;
			set;
		}
		
		[Column("mission_max_buy_in_gem")]
		public int MissionMaxBuyInGem {
			get;
			set;
		}
		
		[Column("mission_recover_gem")]
		public int MissionRecoverGem {
			get;
			set;
		}
    }

}
