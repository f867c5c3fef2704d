/*
 * Maps each quest row to one object. A row holds a prerequisite quest id, texts for the
 * description, success and failure, a continent and an icon. It also holds rewards in four
 * currencies plus a henchman id, and a start cost made of a currency type and a 64-bit amount. A
 * start period, a henchman rank and an accuracy override float complete the row. The coin reward
 * is Int64, while the other currency rewards are Int32.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "quest" ) ]
	public class Quest : IDataAccessObject
	{
		public Quest()
		{
		}
		[ PrimaryKey, AutoIncrement, Column( "quest_id" ) ]
		public System.Int32 QuestId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="Quest">Quest</see> PrerequisiteQuestId.
		/// </summary>
		/// <returns></returns>
		[ Column( "prerequisite_quest_id" ) ]
		public System.Int32 PrerequisiteQuestId
		{
			get;
			set;
		}
		[ Column( "name" ) ]
		public System.String Name
		{
			get;
			set;
		}
		[ Column( "description" ) ]
		public System.String Description
		{
			get;
			set;
		}
		[ Column( "success_text" ) ]
		public System.String SuccessText
		{
			get;
			set;
		}
		[ Column( "fail_text" ) ]
		public System.String FailText
		{
			get;
			set;
		}
		[ Column( "continent" ) ]
		public System.String Continent
		{
			get;
			set;
		}
		[ Column( "icon" ) ]
		public System.String Icon
		{
			get;
			set;
		}
		[ Column( "coin_reward" ) ]
		public System.Int64 CoinReward
		{
			get;
			set;
		}
		[ Column( "intel_reward" ) ]
		public System.Int32 IntelReward
		{
			get;
			set;
		}
		[ Column( "gem_reward" ) ]
		public System.Int32 GemReward
		{
			get;
			set;
		}
		[ Column( "phase_token_reward" ) ]
		public System.Int32 PhaseTokenReward
		{
			get;
			set;
		}
		[ Column( "reward_henchman_id" ) ]
		public System.Int32 RewardHenchmanId
		{
			get;
			set;
		}
		[ Column( "start_currency_type" ) ]
		public System.String StartCurrencyType
		{
			get;
			set;
		}
		[ Column( "start_currency_amount" ) ]
		public System.Int64 StartCurrencyAmount
		{
			get;
			set;
		}
		[ Column( "start_period" ) ]
		public System.Int32 StartPeriod
		{
			get;
			set;
		}
		[ Column( "henchman_rank" ) ]
		public System.Int32 HenchmanRank
		{
			get;
			set;
		}
		/// <summary>
		/// Single-precision float; nothing here limits its range.
		/// </summary>
		[ Column( "override_accuracy" ) ]
		public System.Single OverrideAccuracy
		{
			get;
			set;
		}
	}
}
