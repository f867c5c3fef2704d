/*
 * Maps the news table. Each row holds a type, a reference id, an int price change factor and the
 * news text in five language columns.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("news")]
	public class News : IDataAccessObject{
		public News()
        {
        }

		[Column("news_id")]
		[AutoIncrement][PrimaryKey]
		public int NewsId {
			get;
			set;
		}
		
		[Column("news_type")]
		public string NewsType {
			get;
			set;
		}
		
		[Column("reference_id")]
		public int ReferenceId {
			get;
			set;
		}
		
		/// <summary>
		/// PriceChangeFactor is an int, so fractional factors cannot be stored.
		/// </summary>
		[Column("price_change_factor")]
		public int PriceChangeFactor {
			get;
			set;
		}
		
		/// <summary>
		/// The five text columns match those of AgentText and HenchmanText.
		/// </summary>
		[Column("text_en")]
		public string TextEN {
			get;
			set;
		}
		
		[Column("text_zhtw")]
		public string TextZHTW {
			get;
			set;
		}
		
		[Column("text_zhcn")]
		public string TextZHCN {
			get;
			set;
		}
		
		[Column("text_french")]
		public string TextFrench {
			get;
			set;
		}
		
		[Column("text_russian")]
		public string TextRussian {
			get;
			set;
		}   
    }
}
