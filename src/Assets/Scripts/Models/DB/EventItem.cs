/*
 * Maps the event_item table. Each row links an event id to a typed reference id, with a rarity
 * string and an int weight.
 */
using Melsatra.Data;
using SQLite4Unity3d;

/// <summary>
/// Event item.
/// </summary>
namespace ZALNOLOR.Models.DB
{
    [Table("event_item")]
    public class EventItem : IDataAccessObject
    {
        public EventItem()
        {
        }

        [PrimaryKey][AutoIncrement]
        [Column("event_item_id")]
		public int EventItemId {
			get;
			set;
		}
        
		/// <summary>
		/// EventId carries no Indexed attribute, so filtering by it scans the table.
		/// </summary>
		[Column("event_id")]
		public int EventId {
			get;
			set;
		}
		
		[Column("event_item_type")]
		public string EventItemType {
			get;
			set;
		}
		
		[Column("reference_id")]
		public int ReferenceId {
			get;
			set;
		}
		
		[Column("rarity")]
		public string Rarity {
			get;
			set;
		}
		
		[Column("weight")]
		public int Weight {
			get;
			set;
		}

	}
}
