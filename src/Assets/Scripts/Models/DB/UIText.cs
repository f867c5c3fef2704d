/*
 * Maps each ui_text row to a text name plus five localized text columns, keyed by an id that
 * SQLite assigns on insert.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "ui_text" ) ]
	public class UIText : IDataAccessObject
	{
		public UIText()
		{
		}
		/// <summary>
		/// Use as the primary key
		/// </summary>
		[ PrimaryKey, Column( "ui_text_id" ), AutoIncrement ]
		public System.Int32 UITextId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UIText">UIText</see> UITextName.
		/// </summary>
		/// <returns></returns>
		[ Column( "ui_text_name" ) ]
		public System.String UITextName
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
