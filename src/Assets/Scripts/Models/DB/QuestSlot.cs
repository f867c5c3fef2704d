/*
 * Maps each quest_slot row, keyed by a slot number the caller chooses, to a slot type and a
 * prerequisite quest id.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "quest_slot" ) ]
	public class QuestSlot : IDataAccessObject
	{
		public QuestSlot()
		{
		}
		/// <summary>
		/// Use as the primary key
		/// </summary>
		[ Column( "slot" ), PrimaryKey ]
		public System.Int32 Slot
		{
			get;
			set;
		}
		[ Column( "quest_slot_type" ) ]
		public System.String QuestSlotType
		{
			get;
			set;
		}
		[ Column( "prerequisite_quest_id" ) ]
		public System.Int32 PrerequisiteQuestId
		{
			get;
			set;
		}
	}
}
