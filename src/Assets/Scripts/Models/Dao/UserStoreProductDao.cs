/*
 * Maps store product rows between Business and DB models, caching DB objects in a static
 * dictionary keyed by StoreProductId, the only identity these rows carry. GetAll rebuilds the
 * cache, Create adds to it, and Remove drops the entry after deleting.
 */
namespace ZALNOLOR.Models {
	using Melsatra.Data;
	using System.Collections.Generic;
	using System.Linq;

	public static class UserStoreProductDao
	{
		private static Dictionary<int, DB.UserStoreProduct> _dbObjectDictionary = new Dictionary<int, DB.UserStoreProduct> ();

		static DB.UserStoreProduct Map(Business.UserStoreProduct userStoreProduct)
		{
			// The key comes from the caller's object, so an unknown product id gives a fresh,
			// uncached DB object.
			var dbObject = _dbObjectDictionary.ContainsKey (userStoreProduct.StoreProductId) ? _dbObjectDictionary [userStoreProduct.StoreProductId] : new DB.UserStoreProduct ();

			dbObject.StoreProductId = userStoreProduct.StoreProductId;
			dbObject.Purchased = userStoreProduct.Purchased;

			return dbObject;
		}

		static Business.UserStoreProduct Map(DB.UserStoreProduct userStoreProduct)
		{
			return new Business.UserStoreProduct
			{
				StoreProductId = userStoreProduct.StoreProductId,
				Purchased = userStoreProduct.Purchased
			};
		}

		public static IEnumerable<Business.UserStoreProduct> GetAll()
		{
			var items = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserStoreProduct>().ToList();
			_dbObjectDictionary = items.ToDictionary( x => x.StoreProductId );
			return items.Select (Map);
		}

		public static void Create(this Business.UserStoreProduct userStoreProduct)
		{
			var userStoreProductCreate = Map(userStoreProduct);
			userStoreProductCreate.Create ();
			// No id is copied back, since the key is the StoreProductId the caller already set;
			// Add throws if it is already cached.
			_dbObjectDictionary.Add (userStoreProductCreate.StoreProductId, userStoreProductCreate);
		}

		public static void Save(this Business.UserStoreProduct userStoreProduct)
		{
			Map(userStoreProduct).Save ();
		}

		public static void Remove(this Business.UserStoreProduct userStoreProduct)
		{
			Map(userStoreProduct).Remove ();
			// Dropping the entry makes a later Map for this id build a new object.
			_dbObjectDictionary.Remove (userStoreProduct.StoreProductId);
		}
	}

}
