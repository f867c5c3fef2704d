/*
 * Maps each user_buff row to a buff type with a float amount and an integer remaining time, under
 * a key that SQLite assigns on insert.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_buff" ) ]
	public class UserBuff : IDataAccessObject
	{
		public UserBuff()
		{
		}

		[ Column( "user_buff_id" ), PrimaryKey, AutoIncrement ]
		public System.Int32 UserBuffId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserBuff">UserBuff</see> Amount.
		/// </summary>
		/// <returns></returns>
		[ Column( "amount" ) ]
		public System.Single Amount
		{
			get;
			set;
		}
		[ Column( "buff_type" ) ]
		public System.String BuffType
		{
			get;
			set;
		}
		/// <summary>
		/// No unit is stated here, and a new instance starts at 0.
		/// </summary>
		[ Column( "remain_time" ) ]
		public System.Int32 RemainTime
		{
			get;
			set;
		}
	}
}
