/*
 * Maps the henchman_upgrade table. Each row gives the stats and upgrade cost for one growth type
 * at one level.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman_upgrade")]
	public class HenchmanUpgrade : IDataAccessObject{
		public HenchmanUpgrade()
        {
        }		

		[PrimaryKey][AutoIncrement]
		[Column("henchman_upgrade_id")]
		public int HenchmanUpgradeId {
			get;
			set;
		}
		
		/// <summary>
		/// GrowthType and Level carry no Indexed or unique attribute, so lookups by them scan the
		/// table and duplicate pairs are allowed.
		/// </summary>
		[Column("growth_type")]
		public string GrowthType {
			get;
			set;
		}
		
		[Column("level")]
		public int Level {
			get;
			set;
		}

		[Column("earn_coin")]
		public int EarnCoin {
			get;
			set;
		}

		[Column("earn_intel")]
		public int EarnIntel {
			get;
			set;
		}
		
		[Column("accuracy")]
		public float Accuracy {
			get;
			set;
		}
		
		[Column("health")]
		public int Health {
			get;
			set;
		}
		
		/// <summary>
		/// CombatMin and CombatMax are separate int columns, and nothing here keeps the min at or
		/// below the max.
		/// </summary>
		[Column("combat_min")]
		public int CombatMin {
			get;
			set;
		}
		
		[Column("combat_max")]
		public int CombatMax {
			get;
			set;
		}
		
		[Column("upgrade_currency_type")]
		public string UpgradeCurrencyType {
			get;
			set;
		}
		
		/// <summary>
		/// UpgradeCurrencyCost is a long, unlike the int earn and stat columns.
		/// </summary>
		[Column("upgrade_currency_cost")]
		public long UpgradeCurrencyCost {
			get;
			set;
		}

		[Column("agent_combat_multiplier")]
		public float AgentCombatMultiplier {
			get;
			set;
		}	
    }
}
