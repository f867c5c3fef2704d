/*
 * Maps the henchman_text table. Each row stores one text entry in five language columns, tagged by
 * henchman id and text type.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman_text")]
	public class HenchmanText : IDataAccessObject{
		public HenchmanText()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("henchman_text_id")]
		public int HenchmanTextId {
			get;
			set;
		}
		
		/// <summary>
		/// HenchmanId and HenchmanTextType each have a separate index, matching the AgentText
		/// layout. Nothing keeps a henchman and type pair unique.
		/// </summary>
		[Indexed]
		[Column("henchman_id")]
		public int HenchmanId {
			get;
			set;
		}

		[Indexed]
		[Column("henchman_text_type")]
		public string HenchmanTextType {
			get;
			set;
		}
		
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
