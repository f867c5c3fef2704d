/*
 * Maps each user_decoration_spot row to a decoration id and type, a show flag and a remaining time
 * for earning currency, under a spot key that SQLite assigns on insert.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_decoration_spot" ) ]
	public class UserDecorationSpot : IDataAccessObject
	{
		public UserDecorationSpot()
		{
		}

		[ AutoIncrement, Column( "user_decoration_spot_id" ), PrimaryKey ]
		public System.Int32 UserDecorationSpotId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserDecorationSpot">UserDecorationSpot</see> DecorationId.
		/// </summary>
		/// <returns></returns>
		[ Column( "decoration_id" ) ]
		public System.Int32 DecorationId
		{
			get;
			set;
		}
		[ Column( "decoration_type" ) ]
		public System.String DecorationType
		{
			get;
			set;
		}
		[ Column( "show" ) ]
		public System.Boolean Show
		{
			get;
			set;
		}
		[ Column( "earn_currency_remain_time" ) ]
		public System.Int32 EarnCurrencyRemainTime
		{
			get;
			set;
		}
	}
}
