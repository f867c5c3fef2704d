/*
 * Maps each store_product_bundle row to a store product id, an indexed currency type with a 64-bit
 * amount, and a henchman id and a decoration id.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "store_product_bundle" ) ]
	public class StoreProductBundle : IDataAccessObject
	{
		public StoreProductBundle()
		{
		}
		[ AutoIncrement, PrimaryKey, Column( "store_product_bundle_id" ) ]
		public System.Int32 StoreProductBundleId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="StoreProductBundle">StoreProductBundle</see> StoreProductId.
		/// </summary>
		/// <returns></returns>
		[ Column( "store_product_id" ) ]
		public System.Int32 StoreProductId
		{
			get;
			set;
		}
		[ Indexed ]
		[ Column( "currency_type" ) ]
		public System.String CurrencyType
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
		[ Column( "henchman_id" ) ]
		public System.Int32 HenchmanId
		{
			get;
			set;
		}
		[ Column( "decoration_id" ) ]
		public System.Int32 DecorationId
		{
			get;
			set;
		}
	}
}
