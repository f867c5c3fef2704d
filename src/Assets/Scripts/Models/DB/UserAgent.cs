/*
 * Maps each user_agent row to an agent id together with its current action type and remaining
 * action time. Each row also holds current and total health and a combat minimum and maximum.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_agent" ) ]
	public class UserAgent : IDataAccessObject
	{
		public UserAgent()
		{
		}
		/// <summary>
		/// Use as the primary key
		/// </summary>
		[ PrimaryKey, AutoIncrement, Column( "user_agent_id" ) ]
		public System.Int32 UserAgentId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserAgent">UserAgent</see> AgentId.
		/// </summary>
		/// <returns></returns>
		[ Column( "agent_id" ) ]
		public System.Int32 AgentId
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
		[ Column( "action_remain_time" ) ]
		public System.Int32 ActionRemainTime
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
		[ Column( "combat_min" ) ]
		public System.Int32 CombatMin
		{
			get;
			set;
		}
		[ Column( "combat_max" ) ]
		public System.Int32 CombatMax
		{
			get;
			set;
		}
	}
}
