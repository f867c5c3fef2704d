/*
 * Maps each user_decoration row, keyed by decoration id, to a blueprint count and an owned flag.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_decoration" ) ]
	public class UserDecoration : IDataAccessObject
	{
		public UserDecoration()
		{
		}

		/// <summary>
		/// There is no AutoIncrement, so the caller sets decoration_id. Inserting an id that
		/// already exists violates the primary key.
		/// </summary>
		[ PrimaryKey, Column( "decoration_id" ) ]
		public System.Int32 DecorationId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserDecoration">UserDecoration</see> BlueprintCount.
		/// </summary>
		/// <returns></returns>
		[ Column( "blueprint_count" ) ]
		public System.Int32 BlueprintCount
		{
			get;
			set;
		}
		[ Column( "is_owned" ) ]
		public System.Boolean IsOwned
		{
			get;
			set;
		}
	}
}
