/*
 * Maps each player_skill row to an ordering number, a name and display name, a description, an
 * icon and a skill type string. Each row also holds a required skill id with a required level.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "player_skill" ) ]
	public class PlayerSkill : IDataAccessObject
	{
		public PlayerSkill()
		{
		}
		[ AutoIncrement, Column( "player_skill_id" ), PrimaryKey ]
		public System.Int32 PlayerSkillId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="PlayerSkill">PlayerSkill</see> Order.
		/// </summary>
		/// <returns></returns>
		[ Column( "order" ) ]
		public System.Int32 Order
		{
			get;
			set;
		}
		[ Column( "name" ) ]
		public System.String Name
		{
			get;
			set;
		}
		[ Column( "display_name" ) ]
		public System.String DisplayName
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
		[ Column( "player_skill_type" ) ]
		public System.String PlayerSkillType
		{
			get;
			set;
		}
		/// <summary>
		/// This is a plain integer with no foreign-key attribute. SQLite stores whatever is set,
		/// and 0 if it is never assigned.
		/// </summary>
		[ Column( "require_player_skill_id" ) ]
		public System.Int32 RequirePlayerSkillId
		{
			get;
			set;
		}
		[ Column( "require_player_skill_level" ) ]
		public System.Int32 RequirePlayerSkillLevel
		{
			get;
			set;
		}
	}
}
