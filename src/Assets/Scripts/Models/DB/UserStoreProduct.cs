/*
 * Maps user_store_product rows, one purchased flag per store product id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_store_product")]
    public class UserStoreProduct : IDataAccessObject
    {
        /// <summary>
        /// The key is supplied by the caller, giving one row per product.
        /// </summary>
        [ColumnAttribute("store_product_id"), PrimaryKeyAttribute]
        public int StoreProductId { get; set; }
        [ColumnAttribute("purchased")]
        public bool Purchased { get; set; }
    }
}
