/*
 * Maps store product bundle rows between Business and DB models. The DB objects that have been
 * loaded or created are kept in a static dictionary keyed by bundle id, so Map can update an
 * existing object in place instead of making a new one. GetAll rebuilds that dictionary and Create
 * adds to it.
 */
namespace ZALNOLOR.Models {
	using Melsatra.Data;
	using System.Collections.Generic;
	using System.Linq;

	public static class UserStoreProductBundleDao
	{
		private static Dictionary<int, DB.UserStoreProductBundle> _dbObjectDictionary = new Dictionary<int, DB.UserStoreProductBundle> ();

		static DB.UserStoreProductBundle Map(Business.UserStoreProductBundle userStoreProductBundle)
		{
			// An id not in the dictionary yields a new DB object that is returned but not stored.
			var dbObject = _dbObjectDictionary.ContainsKey (userStoreProductBundle.UserStoreProductBundleId) ? _dbObjectDictionary [userStoreProductBundle.UserStoreProductBundleId] : new DB.UserStoreProductBundle ();

			dbObject.UserStoreProductBundleId = userStoreProductBundle.UserStoreProductBundleId;
			dbObject.StoreProductId = userStoreProductBundle.StoreProductId;
			dbObject.RemainTime = userStoreProductBundle.RemainTime;
			dbObject.Purchased = userStoreProductBundle.Purchased;

			return dbObject;
		}

		static Business.UserStoreProductBundle Map(DB.UserStoreProductBundle userStoreProductBundle)
		{
			return new Business.UserStoreProductBundle
			{
				UserStoreProductBundleId = userStoreProductBundle.UserStoreProductBundleId,
				StoreProductId = userStoreProductBundle.StoreProductId,
				RemainTime = userStoreProductBundle.RemainTime,
				Purchased = userStoreProductBundle.Purchased
			};
		}

		public static IEnumerable<Business.UserStoreProductBundle> GetAll()
		{
			var items = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserStoreProductBundle>().ToList();
			// Replaces the whole dictionary; ToDictionary throws ArgumentException if two rows
			// share an id.
			_dbObjectDictionary = items.ToDictionary( x => x.UserStoreProductBundleId );
			return items.Select (Map);
		}

		public static void Create(this Business.UserStoreProductBundle userStoreProductBundle)
		{
			var userStoreBundleProduct = Map(userStoreProductBundle);
			userStoreBundleProduct.Create ();
			// Stored under the id read after Create; Add throws ArgumentException if that id is
			// already a key.
			_dbObjectDictionary.Add (userStoreBundleProduct.UserStoreProductBundleId, userStoreBundleProduct);
			// Copies the id back so later Map calls on this object find the cached entry.
			userStoreProductBundle.UserStoreProductBundleId = userStoreBundleProduct.UserStoreProductBundleId;
		}

		public static void Save(this Business.UserStoreProductBundle userStoreProductBundle)
		{
			Map(userStoreProductBundle).Save ();
		}

		public static void Remove(this Business.UserStoreProductBundle userStoreProductBundle)
		{
			Map(userStoreProductBundle).Remove ();
		}
	}

}
