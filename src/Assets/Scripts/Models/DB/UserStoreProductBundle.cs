/*
 * Maps user_store_product_bundle rows: a store product id with a remaining-time countdown and a
 * purchased flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_store_product_bundle")]
    public class UserStoreProductBundle : IDataAccessObject
    {
      /// <summary>
      /// Unlike UserStoreProduct, this key is generated, so one product id can have several bundle
      /// rows.
      /// </summary>
      [ColumnAttribute("user_store_product_bundle_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserStoreProductBundleId { get; set; }
        [ColumnAttribute("store_product_id")]
        public int StoreProductId { get; set; }
        [ColumnAttribute("remain_time")]
        public int RemainTime { get; set; }
        [ColumnAttribute("purchased")]
        public bool Purchased { get; set; }
    }
}
