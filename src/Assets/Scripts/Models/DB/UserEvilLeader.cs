/*
 * Maps each user_evil_leader row to an index, a 64-bit amount with the required and next required
 * amounts, and an action type with its remaining time.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_evil_leader" ) ]
	public class UserEvilLeader : IDataAccessObject
	{
		public UserEvilLeader()
		{
		}
		[ AutoIncrement, Column( "user_evil_leader_id" ), PrimaryKey ]
		public System.Int32 UserEvilLeaderId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserEvilLeader">UserEvilLeader</see> Index.
		/// </summary>
		/// <returns></returns>
		[ Column( "index" ) ]
		public System.Int32 Index
		{
			get;
			set;
		}
		[ Column( "amount" ) ]
		public System.Int64 Amount
		{
			get;
			set;
		}
		[ Column( "require_amount" ) ]
		public System.Int64 RequireAmount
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
		[ Column( "next_require_amount" ) ]
		public System.Int64 NextRequireAmount
		{
			get;
			set;
		}
	}
}
