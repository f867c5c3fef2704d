/*
 * Maps the general_config table as key and value rows with an auto-incremented id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("general_config")]
	public class GeneralConfig : IDataAccessObject{
		public GeneralConfig()
        {
        }

		[Column("general_config_id")]
		[AutoIncrement][PrimaryKey]
		public int GeneralConfigId {
			get;
			set;
		}
		
		/// <summary>
		/// Key has no unique or index attribute, so duplicate keys are allowed and a lookup by key
		/// scans every row. Value is an int, so only integer settings fit.
		/// </summary>
		[Column("key")]
		public string Key {
			get;
			set;
		}
		
		[Column("value")]
		public int Value {
			get;
			set;
		}
    }
}
