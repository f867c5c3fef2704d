/*
 * Maps each other_text row to an object carrying a type string, an integer reference id and five
 * localized text columns, under a key that SQLite assigns on insert.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "other_text" ) ]
	public class OtherText : IDataAccessObject
	{
		public OtherText()
		{
		}
		[ AutoIncrement, Column( "other_text_id" ), PrimaryKey ]
		public System.Int32 OtherTextId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="OtherText">OtherText</see> OtherTextType.
		/// </summary>
		/// <returns></returns>
		[ Column( "other_text_type" ) ]
		public System.String OtherTextType
		{
			get;
			set;
		}
		/// <summary>
		/// This is a plain integer with no foreign-key attribute, so the database never checks that
		/// the id it holds exists in any table.
		/// </summary>
		[ Column( "reference_id" ) ]
		public System.Int32 ReferenceId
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
