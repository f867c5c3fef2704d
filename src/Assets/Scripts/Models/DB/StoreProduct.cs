/*
 * Maps each store_product row to one object. A row holds a display order, a name, an indexed
 * product type, a duration, a float amount, bonus text and a description. It also holds a SKU, a
 * purchase type with a float cost, an icon, and a bundle duration and value, where the bundle
 * value is kept as a string.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "store_product" ) ]
	public class StoreProduct : IDataAccessObject
	{
		public StoreProduct()
		{
		}
		[ Column( "store_product_id" ), AutoIncrement, PrimaryKey ]
		public System.Int32 StoreProductId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="StoreProduct">StoreProduct</see> Order.
		/// </summary>
		/// <returns></returns>
		[ Column( "order" ) ]
		public System.Int32 Order
		{
			get;
			set;
		}
		[ Column( "name" ) ]
		public System.String Name
		{
			get;
			set;
		}
		[ Indexed ]
		[ Column( "product_type" ) ]
		public System.String ProductType
		{
			get;
			set;
		}
		[ Column( "duration" ) ]
		public System.Int32 Duration
		{
			get;
			set;
		}
		[ Column( "amount" ) ]
		public System.Single Amount
		{
			get;
			set;
		}
		[ Column( "bonus" ) ]
		public System.String Bonus
		{
			get;
			set;
		}
		[ Column( "description" ) ]
		public System.String Description
		{
			get;
			set;
		}
		[ Column( "sku" ) ]
		public System.String Sku
		{
			get;
			set;
		}
		[ Column( "purchase_type" ) ]
		public System.String PurchaseType
		{
			get;
			set;
		}
		/// <summary>
		/// Float cost, so fractional prices are held with single-precision rounding.
		/// </summary>
		[ Column( "purchase_cost" ) ]
		public System.Single PurchaseCost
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
		[ Column( "bundle_duration" ) ]
		public System.Int32 BundleDuration
		{
			get;
			set;
		}
		[ Column( "bundle_value" ) ]
		public System.String BundleValue
		{
			get;
			set;
		}
	}
}
