using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	/// <summary>
  	/// Maps each tutorial_text row to a tutorial name and its text in five languages, one column
  	/// per language.
  	/// </summary>
  	[ Table( "tutorial_text" ) ]
	public class TutorialText : IDataAccessObject
	{
		public TutorialText()
		{
		}
		/// <summary>
		/// Use as the primary key
		/// </summary>
		[ PrimaryKey, Column( "tutorial_text_id" ), AutoIncrement ]
		public System.Int32 TutorialTextId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="TutorialText">TutorialText</see> TutorialName.
		/// </summary>
		/// <returns></returns>
		[ Column( "tutorial_name" ) ]
		public System.String TutorialName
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
