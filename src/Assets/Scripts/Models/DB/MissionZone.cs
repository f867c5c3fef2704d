/*
 * Maps the mission_zone table. Each row stores an accuracy value and four zone floats under an
 * auto-incremented id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("mission_zone")]
	public class MissionZone : IDataAccessObject{
		public MissionZone()
        {
        }

		[Column("mission_zone_id")]
		[PrimaryKey][AutoIncrement]
		public int MissionZoneId {
			get;
			set;
		}
		
		[Column("accuracy")]
		public float Accuracy {
			get;
			set;
		}
		
		/// <summary>
		/// Zone1 to Zone4 are four fixed float columns, so adding a zone means adding a new column
		/// and property.
		/// </summary>
		[Column("zone1")]
		public float Zone1 { 
			get;
			set;
		}
		
		[Column("zone2")]
		public float Zone2 {
			get;
			set;
		}
		
		[Column("zone3")]
		public float Zone3 {
			get;
			set;
		}
		
		[Column("zone4")]
		public float Zone4 {
			get;
			set;
		}    
    }
}
