/*
 * Maps the mail table. Each row has a type, a description, an ads flag, a float amount, a pair of
 * coin caps, a duration and a weight.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("mail")]
	public class Mail : IDataAccessObject{
		public Mail()
        {
        }

		[Column("mail_id")]
		[AutoIncrement][PrimaryKey]
		public int MailId {
			get;
			set;
		}
		
		[Column("description")]
		public string Description {
			get;
			set;
		}
		
		[Column("mail_type")]
		public string MailType {
			get;
			set;
		}
		
		[Column("watch_ads")]
		public bool WatchAds {
			get;
			set;
		}
		
		/// <summary>
		/// Amount is a float while MinCoinCap and MaxCoinCap are longs, so the caps hold whole
		/// numbers beyond the int range. Nothing here keeps the min cap at or below the max.
		/// </summary>
		[Column("amount")]
		public float Amount {
			get;
			set;
		}
		
		[Column("min_coin_cap")]
		public long MinCoinCap {
			get;
			set;
		}

		[Column("max_coin_cap")]
		public long MaxCoinCap {
			get;
			set;
		}

		[Column("duration")]
		public int Duration {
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
