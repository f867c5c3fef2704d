/*
 * Maps each player_investment row to one object. The row holds display fields, an indexed
 * investment type, and an unlock cost made of a currency type and a 64-bit amount. It also holds
 * pricing and share limits. Prices and the price step are floats, while the share counts and the
 * refresh time are integers.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "player_investment" ) ]
	public class PlayerInvestment : IDataAccessObject
	{
		public PlayerInvestment()
		{
		}
		[ Column( "player_investment_id" ), AutoIncrement, PrimaryKey ]
		public System.Int32 PlayerInvestmentId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="PlayerInvestment">PlayerInvestment</see> InvestmentName.
		/// </summary>
		/// <returns></returns>
		[ Column( "investment_name" ) ]
		public System.String InvestmentName
		{
			get;
			set;
		}
		[ Column( "investment_description" ) ]
		public System.String InvestmentDescription
		{
			get;
			set;
		}
		[ Column( "icon" ) ]
		public System.String Icon
		{
			get;
			set;
		}
		/// <summary>
		/// Indexed makes the library create an index on investment_type along with the table, which
		/// speeds filters on this column. It does not make the values unique.
		/// </summary>
		[ Indexed ]
		[ Column( "investment_type" ) ]
		public System.String InvestmentType
		{
			get;
			set;
		}
		[ Column( "unlock_currency_type" ) ]
		public System.String UnlockCurrencyType
		{
			get;
			set;
		}
		/// <summary>
		/// Int64, so unlock amounts above the Int32 limit of 2,147,483,647 still fit.
		/// </summary>
		[ Column( "unlock_currency_amount" ) ]
		public System.Int64 UnlockCurrencyAmount
		{
			get;
			set;
		}
		[ Column( "unit_max_price" ) ]
		public System.Single UnitMaxPrice
		{
			get;
			set;
		}
		[ Column( "unit_min_price" ) ]
		public System.Single UnitMinPrice
		{
			get;
			set;
		}
		[ Column( "change_price_unit" ) ]
		public System.Single ChangePriceUnit
		{
			get;
			set;
		}
		[ Column( "unit_per_share" ) ]
		public System.Int32 UnitPerShare
		{
			get;
			set;
		}
		[ Column( "max_share_count" ) ]
		public System.Int32 MaxShareCount
		{
			get;
			set;
		}
		[ Column( "investment_refresh_time" ) ]
		public System.Int32 InvestmentRefreshTime
		{
			get;
			set;
		}
	}
}
