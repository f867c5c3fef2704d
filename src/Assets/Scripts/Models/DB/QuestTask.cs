/*
 * Maps each quest_task row to a quest id, a dynamic quest id, a task type string and a 64-bit
 * reference value.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "quest_task" ) ]
	public class QuestTask : IDataAccessObject
	{
		public QuestTask()
		{
		}
		[ AutoIncrement, PrimaryKey, Column( "quest_task_id" ) ]
		public System.Int32 QuestTaskId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="QuestTask">QuestTask</see> QuestId.
		/// </summary>
		/// <returns></returns>
		[ Column( "quest_id" ) ]
		public System.Int32 QuestId
		{
			get;
			set;
		}
		[ Column( "dynamic_quest_id" ) ]
		public System.Int32 DynamicQuestId
		{
			get;
			set;
		}
		[ Column( "task_type" ) ]
		public System.String TaskType
		{
			get;
			set;
		}
		/// <summary>
		/// Int64, so the value can go past the Int32 maximum of 2,147,483,647.
		/// </summary>
		[ Column( "reference_value" ) ]
		public System.Int64 ReferenceValue
		{
			get;
			set;
		}
	}
}
