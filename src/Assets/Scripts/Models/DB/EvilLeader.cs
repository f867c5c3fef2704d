/*
 * Maps the evil_leader table. Its rows are keyed by an auto-incremented Index column and hold a
 * long required amount and an int step limit.
 */
using Melsatra.Data;
using SQLite4Unity3d;

/// <summary>
/// Evil leader.
/// </summary>
namespace ZALNOLOR.Models.DB
{
    [Table("evil_leader")]
    public class EvilLeader : IDataAccessObject
    {
        public EvilLeader()
        {
        }

        /// <summary>
        /// Index is the primary key, and because it auto-increments, SQLite assigns it on insert.
        /// </summary>
        [Column("index")]
        [AutoIncrement, PrimaryKey]
		public int Index {
			get;
			set;
		}

		[Column("require_amount")]
		public long RequireAmount {
			get;
			set;
		}
		
		[Column("step_up_limit")]
		public int StepUpLimit {
			get;
			set;
		}		
    }
}
