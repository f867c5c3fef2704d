/*
 * Maps each schedule_notification row to notification text in three languages, one column each.
 * Unlike the other text tables, it has no French or Russian column.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "schedule_notification" ) ]
	public class ScheduleNotification : IDataAccessObject
	{
		public ScheduleNotification()
		{
		}
		/// <summary>
		/// SQLite assigns this key when the row is inserted.
		/// </summary>
		[ Column( "schedule_notification_id" ), PrimaryKey, AutoIncrement ]
		public System.Int32 ScheduleNotificationId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="ScheduleNotification">ScheduleNotification</see> TextEN.
		/// </summary>
		/// <returns></returns>
		[ Column( "text_en" ) ]
		public System.String TextEN
		{
			get;
			set;
		}
		[ Column( "text_zhtw" ) ]
		public System.String TextZHTW
		{
			get;
			set;
		}
		[ Column( "text_zhcn" ) ]
		public System.String TextZHCN
		{
			get;
			set;
		}
	}
}
