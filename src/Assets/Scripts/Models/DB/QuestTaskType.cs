/*
 * Maps each quest_task_type row to a quest type string paired with a task type string, and gives
 * that pair a description and an icon.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "quest_task_type" ) ]
	public class QuestTaskType : IDataAccessObject
	{
		public QuestTaskType()
		{
		}
		[ AutoIncrement, PrimaryKey, Column( "quest_task_type_id" ) ]
		public System.Int32 QuestTaskTypeId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="QuestTaskType">QuestTaskType</see> QuestType.
		/// </summary>
		/// <returns></returns>
		[ Column( "quest_type" ) ]
		public System.String QuestType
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
		[ Column( "description" ) ]
		public System.String Description
		{
			get;
			set;
		}
		[ Column( "icon" ) ]
		public System.String Icon
		{
			get;
			set;
		}
	}
}
