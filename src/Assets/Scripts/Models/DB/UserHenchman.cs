/*
 * Maps each user_henchman row, keyed by henchman id, to one object. A row holds level and skill
 * level, separate remaining times for earning coin, intel and gems, and an action type with its
 * remaining time. It also holds current and total health and two flags, owned and new.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_henchman" ) ]
	public class UserHenchman : IDataAccessObject
	{
		public UserHenchman()
		{
		}

		/// <summary>
		/// There is no AutoIncrement, so the caller supplies henchman_id. A second plain insert of
		/// the same id fails the primary key constraint.
		/// </summary>
		[ PrimaryKey, Column( "henchman_id" ) ]
		public System.Int32 HenchmanId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserHenchman">UserHenchman</see> Level.
		/// </summary>
		/// <returns></returns>
		[ Column( "level" ) ]
		public System.Int32 Level
		{
			get;
			set;
		}
		[ Column( "skill_level" ) ]
		public System.Int32 SkillLevel
		{
			get;
			set;
		}
		[ Column( "earn_coin_remain_time" ) ]
		public System.Int32 EarnCoinRemainTime
		{
			get;
			set;
		}
		[ Column( "earn_intel_remain_time" ) ]
		public System.Int32 EarnIntelRemainTime
		{
			get;
			set;
		}
		[ Column( "earn_gem_remain_time" ) ]
		public System.Int32 EarnGemRemainTime
		{
			get;
			set;
		}
		[ Column( "action_remain_time" ) ]
		public System.Int32 ActionRemainTime
		{
			get;
			set;
		}
		[ Column( "action_type" ) ]
		public System.String ActionType
		{
			get;
			set;
		}
		[ Column( "current_health" ) ]
		public System.Int32 CurrentHealth
		{
			get;
			set;
		}
		[ Column( "total_health" ) ]
		public System.Int32 TotalHealth
		{
			get;
			set;
		}
		/// <summary>
		/// Both flags are stored as integers, 0 or 1, and start false on a new instance.
		/// </summary>
		[ Column( "is_owned" ) ]
		public System.Boolean IsOwned
		{
			get;
			set;
		}
		[ Column( "is_new" ) ]
		public System.Boolean IsNew
		{
			get;
			set;
		}
	}
}
