using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	/// <summary>
  	/// The primary key is auto-assigned, so several rows can share one achievement_type.
  	/// </summary>
  	[ Table( "user_achievement" ) ]
	public class UserAchievement : IDataAccessObject
	{
		public UserAchievement()
		{
		}
		/// <summary>
		/// Use as the primary key
		/// </summary>
		[ PrimaryKey, Column( "user_achievement_id" ), AutoIncrement ]
		public System.Int32 UserAchievementId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserAchievement">UserAchievement</see> AchievementType.
		/// </summary>
		/// <returns></returns>
		[ Column( "achievement_type" ) ]
		public System.String AchievementType
		{
			get;
			set;
		}
		[ Column( "rating" ) ]
		public System.Int32 Rating
		{
			get;
			set;
		}
		/// <summary>
		/// Int64, so amounts above 2,147,483,647 fit; rating stays Int32.
		/// </summary>
		[ Column( "amount" ) ]
		public System.Int64 Amount
		{
			get;
			set;
		}
	}
}
