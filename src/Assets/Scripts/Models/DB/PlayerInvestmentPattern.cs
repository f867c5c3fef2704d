/*
 * Maps each player_investment_pattern row to a pattern number tied to an investment id. Each row
 * also carries an up chance, a price-change bound, a refresh count and an integer weight.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "player_investment_pattern" ) ]
	public class PlayerInvestmentPattern : IDataAccessObject
	{
		public PlayerInvestmentPattern()
		{
		}
		[ PrimaryKey, Column( "player_investment_pattern_id" ), AutoIncrement ]
		public System.Int32 PlayerInvestmentPatternId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="PlayerInvestmentPattern">PlayerInvestmentPattern</see> InvestmentId.
		/// </summary>
		/// <returns></returns>
		[ Column( "investment_id" ) ]
		public System.Int32 InvestmentId
		{
			get;
			set;
		}
		[ Column( "pattern" ) ]
		public System.Int32 Pattern
		{
			get;
			set;
		}
		[ Column( "up_chance" ) ]
		public System.Single UpChance
		{
			get;
			set;
		}
		[ Column( "change_price_bound" ) ]
		public System.Int32 ChangePriceBound
		{
			get;
			set;
		}
		[ Column( "refresh_count" ) ]
		public System.Int32 RefreshCount
		{
			get;
			set;
		}
		[ Column( "weight" ) ]
		public System.Int32 Weight
		{
			get;
			set;
		}
	}
}
