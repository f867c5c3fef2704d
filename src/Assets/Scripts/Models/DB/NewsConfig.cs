/*
 * Maps each row of the news_config table to an object with a key that SQLite assigns on insert, a
 * news type string and a single-precision chance value.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "news_config" ) ]
	public class NewsConfig : IDataAccessObject
	{
		public NewsConfig()
		{
		}
		[ PrimaryKey, AutoIncrement, Column( "news_config_id" ) ]
		public System.Int32 NewsConfigId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="NewsConfig">NewsConfig</see> NewsType.
		/// </summary>
		/// <returns></returns>
		[ Column( "news_type" ) ]
		public System.String NewsType
		{
			get;
			set;
		}
		/// <summary>
		/// Stored as a 32-bit float. No range is enforced here.
		/// </summary>
		[ Column( "chance" ) ]
		public System.Single Chance
		{
			get;
			set;
		}
	}
}
