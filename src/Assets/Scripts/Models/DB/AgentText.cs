/*
 * Maps the agent_text table. Each row holds one piece of agent text in five language columns and
 * is keyed by its own auto-incremented id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("agent_text")]
	public class AgentText : IDataAccessObject{
		public AgentText()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("agent_text_id")]
		public int AgentTextId {
			get;
			set;
		}
		
		/// <summary>
		/// AgentId and AgentTextType each get their own index, so lookups filtered on either column
		/// avoid a full table scan. Nothing makes the pair unique.
		/// </summary>
		[Indexed][Column("agent_id")]
		public int AgentId {
			get;
			set;
		}

		[Indexed]
		[Column("agent_text_type")]
		public string AgentTextType {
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
