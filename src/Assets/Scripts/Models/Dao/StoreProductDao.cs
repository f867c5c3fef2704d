/*
 * Loads every store product row and copies its fourteen columns into business objects, among them
 * Order, Sku, PurchaseType, PurchaseCost and the bundle fields. The class is read-only and keeps
 * no cache.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class StoreProductDao {
        private static System.Func<DB.StoreProduct, Business.StoreProduct> _selector = Map;

        private static Business.StoreProduct Map(DB.StoreProduct storeProduct) {
            return new Business.StoreProduct {
                StoreProductId = storeProduct.StoreProductId,
                    Order = storeProduct.Order,
                    Name = storeProduct.Name,
                    ProductType = storeProduct.ProductType,
                    Duration = storeProduct.Duration,
                    Amount = storeProduct.Amount,
                    Bonus = storeProduct.Bonus,
                    Description = storeProduct.Description,
                    Sku = storeProduct.Sku,
                    PurchaseType = storeProduct.PurchaseType,
                    PurchaseCost = storeProduct.PurchaseCost,
                    Icon = storeProduct.Icon,
                    BundleDuration = storeProduct.BundleDuration,
                    BundleValue = storeProduct.BundleValue
            };
        }

        public static IEnumerable<Business.StoreProduct> GetAll() {
            // No OrderBy is applied, so rows arrive in whatever order the table query yields, not
            // sorted by Order. The deferred Select creates new objects on each enumeration.
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.StoreProduct>().ToList().Select(_selector);
        }
    }
}
