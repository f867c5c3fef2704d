/*
 * Maps each user_event row, keyed by event id, to a bonus-collected flag.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_event" ) ]
	public class UserEvent : IDataAccessObject
	{
		public UserEvent()
		{
		}

		/// <summary>
		/// Get set <see cref="UserEvent">UserEvent</see> EventId.
		/// </summary>
		/// <returns></returns>
		[ Column( "event_id" ), PrimaryKey ]
		public System.Int32 EventId
		{
			get;
			set;
		}
		[ Column( "bonus_collected" ) ]
		public System.Boolean BonusCollected
		{
			get;
			set;
		}
	}
}
