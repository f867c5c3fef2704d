/*
 * Maps the henchman table, holding per-henchman stats, periods and chances as columns under an
 * auto-incremented key. Type-like fields such as HenchmanType, GrowthType and Platform are stored
 * as free text.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman")]
	public class Henchman : IDataAccessObject{
		public Henchman()
        {
        }

		[PrimaryKey]
		[AutoIncrement]
		[Column("henchman_id")]
		public int HenchmanId {
			get;
			set;
		}

		[Column("name")]
		public string Name {
			get;
			set;
		}
		
		[Column("henchman_type")]
		public string HenchmanType {
			get;
			set;
		}
		
		/// <summary>
		/// GrowthType shares its column name with HenchmanUpgrade.GrowthType, but nothing in the
		/// schema links the two.
		/// </summary>
		[Column("growth_type")]
		public string GrowthType {
			get;
			set;
		}
		
		[Column("rank")]
		public int Rank {
			get;
			set;
		}
		
		[Column("platform")]
		public string Platform {
			get;
			set;
		}
		
		[Column("body")]
		public string Body {
			get;
			set;
		}		
		
		/// <summary>
		/// The earn periods are ints, while the chance and multiplier fields are floats, and no
		/// range is enforced on either.
		/// </summary>
		[Column("earn_coin_period")]
		public int EarnCoinPeriod {
			get;
			set;
		}
		
		[Column("earn_intel_period")]
		public int EarnIntelPeriod {
			get;
			set;
		}

		[Column("earn_gem_period")]
		public int EarnGemPeriod {
			get;
			set;
		}

		[Column("gem_chance")]
		public float GemChance {
			get;
			set;
		}

		[Column("hit_period")]
		public float HitPeriod {
			get;
			set;
		}

		[Column("crit_chance")]
		public float CritChance { get; set; }

		[Column("bonus_accuracy_multiplier")]
		public float BonusAccuracyMultiplier {
			get;
			set;
		}

		[Column("trade_success_intel_multiplier")]
		public float TradeSuccessIntelMultiplier {
			get;
			set;
		}

		[Column("trade_fail_intel_multiplier")]
		public float TradeFailIntelMultiplier {
			get;
			set;
		}

		/// <summary>
		/// FailDisablePeriod and RecoverPeriod are ints, and this class fixes no unit for them.
		/// </summary>
		[Column("fail_disable_period")]
		public int FailDisablePeriod {
			get;
			set;
		}

		[Column("recover_period")]
		public int RecoverPeriod {
			get;
			set;
		}

		[Column("movement_speed")]
		public float MovementSpeed {
			get;
			set;
		}

		[Column("recommend_gem")]
		public int RecommendGem {
			get;
			set;
		}	

		/// <summary>
		/// FrenzyChance is a float like GemChance and CritChance, and the class does not limit it
		/// to the range 0 to 1.
		/// </summary>
		[Column("frenzy_chance")]
		public float FrenzyChance {
			get;
			set;
		}
    }

}
