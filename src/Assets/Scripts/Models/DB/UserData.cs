/*
 * Maps each user_data row to saved per-user state. A row holds four currency balances as Int64, an
 * init flag, launch and sign-out timestamps, a launch version string and a float game time. It
 * also holds several remaining-time counters, an offline vault coin total and two gacha counters.
 */
using System;
using Melsatra.Data;
using SQLite4Unity3d ;
namespace ZALNOLOR.Models.DB
{
  	[ Table( "user_data" ) ]
	public class UserData : IDataAccessObject
	{
		public UserData()
		{
		}

		[ AutoIncrement, PrimaryKey, Column( "user_id" ) ]
		public System.Int32 UserId
		{
			get;
			set;
		}
		/// <summary>
		/// Get set <see cref="UserData">UserData</see> UserCoin.
		/// </summary>
		/// <returns></returns>
		[ Column( "user_coin" ) ]
		public System.Int64 UserCoin
		{
			get;
			set;
		}
		[ Column( "user_gem" ) ]
		public System.Int64 UserGem
		{
			get;
			set;
		}
		[ Column( "user_intel" ) ]
		public System.Int64 UserIntel
		{
			get;
			set;
		}
		[ Column( "user_phase_token" ) ]
		public System.Int64 UserPhaseToken
		{
			get;
			set;
		}
		/// <summary>
		/// SQLite has no boolean type, so this flag is stored as an integer, 0 for false and 1 for
		/// true. A fresh instance is false.
		/// </summary>
		[ Column( "inited" ) ]
		public System.Boolean Inited
		{
			get;
			set;
		}
		/// <summary>
		/// A new instance holds DateTime.MinValue until this is set, because the constructor
		/// assigns nothing.
		/// </summary>
		[ Column( "launch_time" ) ]
		public System.DateTime LaunchTime
		{
			get;
			set;
		}
		[ Column( "launch_version" ) ]
		public System.String LaunchVersion
		{
			get;
			set;
		}
		/// <summary>
		/// Single-precision float. Above 16,777,216 it can no longer represent every whole number,
		/// so large totals lose precision.
		/// </summary>
		[ Column( "game_time" ) ]
		public System.Single GameTime
		{
			get;
			set;
		}
		[ Column( "sign_out_time" ) ]
		public System.DateTime SignOutTime
		{
			get;
			set;
		}
		[ Column( "start_mission_remain_time" ) ]
		public System.Int32 StartMissionRemainTime
		{
			get;
			set;
		}
		[ Column( "finish_mission_remain_time" ) ]
		public System.Int32 FinishMissionRemainTime
		{
			get;
			set;
		}
		[ Column( "news_remain_time" ) ]
		public System.Int32 NewsRemainTime
		{
			get;
			set;
		}
		[ Column( "henchman_sleep_remain_time" ) ]
		public System.Int32 HenchmanSleepRemainTime
		{
			get;
			set;
		}
		[ Column( "ads_gem_remain_time" ) ]
		public System.Int32 AdsGemRemainTime
		{
			get;
			set;
		}
		[ Column( "offline_vault_coin" ) ]
		public System.Int64 OfflineVaultCoin
		{
			get;
			set;
		}
		[ Column( "gem_gacha_rank_4_count" ) ]
		public System.Int32 GemGachaRank4Count
		{
			get;
			set;
		}
		[ Column( "event_gacha_duplicate_count" ) ]
		public System.Int32 EventGachaDuplicateCount
		{
			get;
			set;
		}
	}
}
