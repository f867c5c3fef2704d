/*
 * Maps rows of the agent table to objects through SQLite4Unity3d attributes. Each property maps to
 * one named column, and the key is an auto-incremented integer.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("agent")]
	public class Agent : IDataAccessObject{
		public Agent()
        {
        }

        [Column("agent_id")]
		[PrimaryKey][AutoIncrement]
		public int AgentId {
			get;
			set;
		}

		[Column("name")]
		public string Name {
			get;
			set;
		}
		
		[Column("continent")]
		public string Continent {
			get;
			set;
		}
		
		/// <summary>
		/// Health and combat values are each stored as a separate min and max float column, and
		/// nothing in this class requires the min to be at or below the max.
		/// </summary>
		[Column("health_min_multiplier")]
		public float HealthMinMultiplier {
			get;
			set;
		}
		
		[Column("health_max_multiplier")]
		public float HealthMaxMultiplier {
			get;
			set;
		}
		
		[Column("combat_min_multiplier")]
		public float CombatMinMultiplier {
			get;
			set;
		}
		
		[Column("combat_max_multiplier")]
		public float CombatMaxMultiplier {
			get;
			set;
		}
		
		[Column("hit_period")]
		public float HitPeriod {
			get;
			set;
		}

		[Column("crit_chance")]
		public float CritChance
		{
			get;
			set;
		}

		[Column("payout_currency_type")]
		public string PayoutCurrencyType {
			get;
			set;
		}
		
		/// <summary>
		/// PayoutCurrencyAmount is a long, and PayoutCurrencyType is free text that is not checked
		/// against any list here.
		/// </summary>
		[Column("payout_currency_amount")]
		public long PayoutCurrencyAmount {
			get;
			set;
		}
		
		[Column("weight")]
		public int Weight {
			get;
			set;
		}
		
		/// <summary>
		/// PrerequisiteQuestId is a plain int with no foreign-key constraint, so the schema does
		/// not check it against any quest row.
		/// </summary>
		[Column("prerequisite_quest_id")]
		public int PrerequisiteQuestId {
			get;
			set;
		}

		/// <summary>
		/// TutorialOnly is a bool column, which the SQLite mapper stores as an integer.
		/// </summary>
		[Column("tutorial_only")]
		public bool TutorialOnly
		{
			get;
			set;
		}
    }
}
