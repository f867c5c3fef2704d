/*
 * Maps each npc_text row to an object holding a text type, a character type and the same text in
 * five languages, one column per language. Only the database mapping lives here, and nothing in
 * this class chooses among the language columns.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "npc_text" ) ]
	public class NpcText : IDataAccessObject
	{
		public NpcText()
		{
		}
		/// <summary>
		/// AutoIncrement has SQLite assign this key when a row is inserted, so callers do not pick
		/// it.
		/// </summary>
		[ Column( "npc_text_id" ), AutoIncrement, PrimaryKey ]
		public System.Int32 NpcTextId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="NpcText">NpcText</see> NpcTextType.
		/// </summary>
		/// <returns></returns>
		[ Column( "npc_text_type" ) ]
		public System.String NpcTextType
		{
			get;
			set;
		}
		[ Column( "character_type" ) ]
		public System.String CharacterType
		{
			get;
			set;
		}
		[ Column( "text_en" ) ]
		public System.String TextEN
		{
			get;
			set;
		}
		[ Column( "text_zhtw" ) ]
		public System.String TextZHTW
		{
			get;
			set;
		}
		[ Column( "text_zhcn" ) ]
		public System.String TextZHCN
		{
			get;
			set;
		}
		[ Column( "text_french" ) ]
		public System.String TextFrench
		{
			get;
			set;
		}
		[ Column( "text_russian" ) ]
		public System.String TextRussian
		{
			get;
			set;
		}
	}
}
