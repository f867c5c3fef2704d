/*
 * Maps each rush_gem_config row to a maximum period and a float gem multiplier, under a key that
 * SQLite assigns on insert.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "rush_gem_config" ) ]
	public class RushGemConfig : IDataAccessObject
	{
		public RushGemConfig()
		{
		}
		[ Column( "rush_gem_config_id" ), AutoIncrement, PrimaryKey ]
		public System.Int32 RushGemConfigId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="RushGemConfig">RushGemConfig</see> MaxPeriod.
		/// </summary>
		/// <returns></returns>
		[ Column( "max_period" ) ]
		public System.Int32 MaxPeriod
		{
			get;
			set;
		}
		/// <summary>
		/// Single-precision float, so fractional multipliers such as 1.5 are stored exactly as
		/// written.
		/// </summary>
		[ Column( "gem_multiplier" ) ]
		public System.Single GemMultiplier
		{
			get;
			set;
		}
	}
}
