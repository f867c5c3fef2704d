/*
 * Maps the decoration table, the widest row shown, with SQLite4Unity3d attributes turning each
 * property into its named column. Costs, salesman settings and earnings are all plain columns on
 * the same row.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("decoration")]
	public class Decoration : IDataAccessObject{
		public Decoration()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("decoration_id")]
		public int DecorationId {
			get;
			set;
		}
	
		/// <summary>
		/// Sequence is an ordinary int column with no index or uniqueness, so rows may share a
		/// value.
		/// </summary>
		[Column("sequence")]
		public int Sequence {
			get;
			set;
		}

		[Column("name")]
		public string Name {
			get;
			set;
		}
		
		[Column("description")]
		public string Description {
			get;
			set;
		}
		
		[Column("decoration_type")]
		public string DecorationType {
			get;
			set;
		}
		
		[Column("image")]
		public string Image {
			get;
			set;
		}
		
		[Column("prefab")]
		public string Prefab {
			get;
			set;
		}
		
		/// <summary>
		/// CanRemove, Default and SalesmanOnly are bool columns, which the mapper stores as
		/// integers.
		/// </summary>
		[Column("can_remove")]
		public bool CanRemove {
			get;
			set;
		}
		
		[Column("default")]
		public bool Default {
			get;
			set;
		}
		
		[Column("require_blueprint_count")]
		public int RequireBlueprintCount {
			get;
			set;
		}

		[Column("prerequisite_quest_id")]
		public int PrerequisiteQuestId
		{
			get;
			set;
		}

		[Column("currency_type")]
		public string CurrencyType {
			get;
			set;
		}
		
		/// <summary>
		/// CurrencyAmount is a long while EarnCurrencyAmount is an int, so the two amounts have
		/// different ranges.
		/// </summary>
		[Column("currency_amount")]
		public long CurrencyAmount {
			get;
			set;
		}
		
		[Column("salesman_only")]
		public bool SalesmanOnly {
			get;
			set;
		}

		[Column("salesman_weight")]
		public int SalesmanWeight
		{
			get;
			set;
		}

		/// <summary>
		/// The salesman discount bounds are separate float columns, and nothing in this class ties
		/// them together or limits their range.
		/// </summary>
		[Column("salesman_min_discount")]
		public float SalesmanMinDiscount
		{
			get;
			set;
		}

		[Column("salesman_max_discount")]
		public float SalesmanMaxDiscount
		{
			get;
			set;
		}

		[Column("salesman_dialog")]
		public string SalesmanDialog {
			get;
			set;
		}
		
		[Column("earn_currency_type")]
		public string EarnCurrencyType {
			get;
			set;
		}
		
		[Column("earn_currency_amount")]
		public int EarnCurrencyAmount {
			get;
			set;
		}
		
		/// <summary>
		/// EarnCooldownTime is a plain int, and this class fixes no unit for it.
		/// </summary>
		[Column("earn_cooldown_time")]
		public int EarnCooldownTime {
			get;
			set;
		}
    }
}
