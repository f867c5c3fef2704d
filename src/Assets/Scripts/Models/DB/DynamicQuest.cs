/*
 * Maps the dynamic_quest table. Each row holds quest text, reward amounts and a start cost under
 * an auto-incremented key.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("dynamic_quest")]
	public class DynamicQuest : IDataAccessObject{
		public DynamicQuest()
        {
        }

		[PrimaryKey]
		[AutoIncrement]
		[Column("dynamic_quest_id")]
		public int DynamicQuestId {
			get;
			set;
		}
		
		/// <summary>
		/// PrerequisiteQuestId and RewardHenchmanId are plain int columns, so the schema does not
		/// enforce references to other rows.
		/// </summary>
		[Column("prerequisite_quest_id")]
		public int PrerequisiteQuestId {
			get;
			set;
		}
		
		[Column("name")]
		public string Name {
			get;
			set;
		}
		
		[Column("description")]
		public string Description {
			get;
			set;
		}
		
		[Column("success_text")]
		public string SuccessText {
			get;
			set;
		}
		
		[Column("fail_text")]
		public string FailText {
			get;
			set;
		}
		
		[Column("continent")]
		public string Continent {
			get;
			set;
		}
		
		[Column("icon")]
		public string Icon {
			get;
			set;
		}
		
		/// <summary>
		/// CoinReward is a long, while the intel, gem and phase token rewards are ints.
		/// </summary>
		[Column("coin_reward")]
		public long CoinReward {
			get;
			set;
		}

		[Column("intel_reward")]
		public int IntelReward {
			get;
			set;
		}
		
		[Column("gem_reward")]
		public int GemReward {
			get;
			set;
		}
		
		[Column("phase_token_reward")]
		public int PhaseTokenReward {
			get;
			set;
		}

		[Column("reward_henchman_id")]
		public int RewardHenchmanId {
			get;
			set;
		}

		[Column("start_currency_type")]
		public string StartCurrencyType {
			get;
			set;
		}
		
		[Column("start_currency_amount")]
		public long StartCurrencyAmount {
			get;
			set;
		}

		/// <summary>
		/// StartPeriod and HenchmanRank are plain ints with no range set here.
		/// </summary>
		[Column("start_period")]
		public int StartPeriod {
			get;
			set;
		}
		
		[Column("henchman_rank")]
		public int HenchmanRank {
			get;
			set;
		}
    }
}
