/*
 * Maps each row of the player_skill_level table to one object; the table name comes from the
 * attribute, not the class name. A row holds a skill id and a level, a currency type with a 64-bit
 * cost, an amount, a duration and a cooldown.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "player_skill_level" ) ]
	public class PlayerSkillUpgrade : IDataAccessObject
	{
		public PlayerSkillUpgrade()
		{
		}
		[ AutoIncrement, Column( "player_skill_upgrade_id" ), PrimaryKey ]
		public System.Int32 PlayerSkillUpgradeId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="PlayerSkillUpgrade">PlayerSkillUpgrade</see> PlayerSkillId.
		/// </summary>
		/// <returns></returns>
		[ Column( "player_skill_id" ), Indexed ]
		public System.Int32 PlayerSkillId
		{
			get;
			set;
		}
		[ Indexed ]
		[ Column( "level" ) ]
		public System.Int32 Level
		{
			get;
			set;
		}
		[ Column( "upgrade_currency_type" ) ]
		public System.String UpgradeCurrencyType
		{
			get;
			set;
		}
		[ Column( "upgrade_currency_cost" ) ]
		public System.Int64 UpgradeCurrencyCost
		{
			get;
			set;
		}
		[ Column( "amount" ) ]
		public System.Single Amount
		{
			get;
			set;
		}
		[ Column( "duration" ) ]
		public System.Int32 Duration
		{
			get;
			set;
		}
		[ Column( "cooldown_time" ) ]
		public System.Int32 CooldownTime
		{
			get;
			set;
		}
	}
}
