/*
 * Reads all store product bundle rows and turns each into a business object. Each object holds its
 * id, a StoreProductId link, a CurrencyType with Amount, and HenchmanId and DecorationId
 * references. Nothing is written back.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class StoreProductBundleDao {
        /// <summary>
        /// Built from Map once, when the class initializes, and reused by every GetAll call.
        /// </summary>
        private static System.Func<DB.StoreProductBundle, Business.StoreProductBundle> _selector = Map;

        private static Business.StoreProductBundle Map(DB.StoreProductBundle storeProductBundle) {
            return new Business.StoreProductBundle {
                StoreProductBundleId = storeProductBundle.StoreProductBundleId,
                    StoreProductId = storeProductBundle.StoreProductId,
                    CurrencyType = storeProductBundle.CurrencyType,
                    Amount = storeProductBundle.Amount,
                    HenchmanId = storeProductBundle.HenchmanId,
                    DecorationId = storeProductBundle.DecorationId
            };
        }

        public static IEnumerable<Business.StoreProductBundle> GetAll() {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.StoreProductBundle>().ToList().Select(_selector);
        }
    }
}
