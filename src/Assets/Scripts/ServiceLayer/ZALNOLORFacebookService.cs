/*
 * Wraps an IFacebookService for login, sharing, purchase logging and cloud save of game progress.
 * A PlayerPrefs flag records a successful login, so the next Init logs in again. SaveData commits
 * the local database, briefly disconnects it to snapshot the cloud data, and uploads that snapshot
 * as JSON built by FBSaveDataInfo. GetData turns a downloaded save back into an FBSaveDataInfo.
 * When the service has not been set or the user is not logged in, the callbacks receive false.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.SocialPlatformService;
using ZALNOLOR.Models.DB;
using ZALNOLOR.Business.Managers;
using Melsatra.iCloudService;
using UnityEngine;
using Melsatra.Data;
using Melsatra.MailService;

namespace ZALNOLOR.Services
{
	public class ZALNOLORFacebookService
	{
		IFacebookService _facebookService = null;
		const string FBHadLoginedKey = "FBHadLogined";
		const string FBFoundSaveKey = "FBFindSave";

		UserService _userService = null;

		public ZALNOLORFacebookService()
		{
		}
		
		public void Init(IFacebookService facebookService, System.Action<bool> cb)
		{
			_facebookService = facebookService;
			_facebookService.Init("zalnolor", (successInit) =>
			{
				// If an earlier session logged in, login is retried before reporting, but cb still
				// gets the init result and not the login result.
				if (successInit && IsFBHadLogined)
				{
					Login((loginSuccess) =>
					{
						if (cb != null)
							cb(successInit);
	                });
				} 
				else 
				{
					if (cb != null)
						cb(successInit);
                }
			});
		}

		/// <summary>
		/// Stored as 1 or 0, and when the key is absent it reads 0, which means false.
		/// </summary>
		bool IsFBHadLogined
		{
			set
			{
                PlayerPrefs.SetInt(FBHadLoginedKey, value ? 1 : 0);
			}

			get
			{
                return PlayerPrefs.GetInt(FBHadLoginedKey, 0) > 0;
            }
        }

        void SetHadLogined(bool login)
        {
			PlayerPrefs.SetInt(FBHadLoginedKey, login ? 1 : 0);
        }

        /// <summary>
        /// When this is true, SaveData refuses to upload.
        /// </summary>
        public bool IsFoundSave
		{
			set
			{
				PlayerPrefs.SetInt(FBFoundSaveKey, value ? 1 : 0);
			}

			get
			{
				return PlayerPrefs.GetInt(FBFoundSaveKey, 0) > 0;
			}
		}

        public void Login(System.Action<bool> cb)
        {   
			if (_facebookService != null)
			{
                _facebookService.Login((success) =>
				{
					// A failed login clears the flag, so the next Init skips the automatic login.
					IsFBHadLogined = success;
					if (cb != null)
						cb(success);
				});
			} 
			else
			{
				if (cb != null)
					cb(false);
            }
        }

		public void SharePost(string link, System.Action<bool> cb)
		{
			if (_facebookService != null)
            {
				_facebookService.SharePost(link, cb);
			} 
			else
            {
				if (cb != null)
					cb(false);
			}
		}

		public void Logout(System.Action<bool> cb)
		{
			if (_facebookService != null)
            {
				_facebookService.Logout((logouted) =>
				{
					// The flag is cleared whatever the logout result.
					IsFBHadLogined = false;
					if (cb != null)
						cb(logouted);
				});
			} 
			else
			{
				if (cb != null)
					cb(false);
			}
		}

        public void LogPurchase(float amount, Dictionary<string, object> param)
		{
			if (_facebookService != null)
			{
                _facebookService.LogPurchase(amount, param);
			}
		}

        public bool IsLoggedIn
		{
			get
			{
				return _facebookService != null ? _facebookService.IsLoggedIn : false;
			}
		}

        public UserService UserService
		{
			get
			{
				if (_userService == null)
				{
					// If UserService is not registered, the field stays null and resolution is
					// tried again on the next access.
					Melsatra.SC.TryResolve<UserService>(out _userService);
				}
				return _userService;
			}
		}

        public void SaveData(System.Action<bool> cb)
		{			
			// If any condition fails, nothing is committed and cb receives false.
			if (UserService != null && IsLoggedIn && !IsFoundSave)
            {	                
				// The database and prefs are flushed first so the snapshot below reflects current
				// progress.
				UserService.CommitUnitOfWork ();
				UserService.CommitDatabase ();
				PlayerPrefs.Save ();

		        FBSaveDataInfo info = new FBSaveDataInfo();
				info.Coins = UserService.UserData.UserCoin;
				info.Gems = UserService.UserData.UserGem;
				// Counts the henchman entries marked as owned.
				info.OwnedTrader = UserService.UserHenchmanDict.Values.Where(x => x.IsOwned).Count();
                info.Version = ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion;

				// to avoid save db file error, disconnect db
				EVLSQLiteDatabaseService sqlLiteDBService = Melsatra.SC.Resolve<EVLSQLiteDatabaseService> ();
				sqlLiteDBService.Disconnect();

				// cause disconnect, reset db service
				UserService.ResetConnection();

				// The snapshot is taken while the database is disconnected, and MailService gets
				// the new connection after reconnect.
				info.Data = CommonCloud.GetCloudData(false);

				// re-connect db
				sqlLiteDBService.Connect();

				// reset mailservice
				MailService.Instance.SetSQLiteConnection(sqlLiteDBService.Connection);

			    // The server's updated time is dropped, and cb sees only success.
			    _facebookService.FBSave(info.GetDataString(), (success, updatedTime) =>
			    {
				    if(cb != null)
					    cb(success);
			    });
			}
			else
			{
				if (cb != null)
					cb(false);
			}
		}

        public void GetData(System.Action<bool, FBSaveDataInfo> cb)
        {
            if (IsLoggedIn)
            {                
                _facebookService.FBGetSave((success, updatedTime, param) =>
                {
                    if (success)
					{
						// A successful fetch with no payload reports (true, null), which means no
						// save exists.
						FBSaveDataInfo info = null;
						if (param != null)
                        {
							info = new FBSaveDataInfo();
                            info.ImportData(param);
							info.LastServerUpdatedTime = updatedTime;
						}

						if (cb != null)
                            cb(success, info);
					}
					else
					{
						if (cb != null)
							cb(false, null);
					}
                });
            }
            else
            {
                if (cb != null)
                    cb(false, null);
            }
        }

	}

	/// <summary>
	/// Carries a cloud save: summary fields plus the full store data, keyed by short names in JSON.
	/// </summary>
	public class FBSaveDataInfo
	{
		public long Coins;
		public long Gems;
		public int OwnedTrader;
		public string Version;
		public iCloudStoreData Data;
		public long LastServerUpdatedTime;

		const string CoinsKey = "coins";
		const string GemsKey = "gems";
		const string OwnedTraderKey = "owned";
		const string VersionKey = "version";
		const string DataKey = "data";

		public FBSaveDataInfo() { }

		/// <summary>
		/// Data must be set, because its content is serialized under the "data" key.
		/// </summary>
		public string GetDataString()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>()
			{
				{ CoinsKey, Coins },
				{ GemsKey, Gems },
				{ OwnedTraderKey, OwnedTrader },
				{ VersionKey, Version },
				{ DataKey, Data.GetiCloudData() }
			};
			
			return Facebook.MiniJSON.Json.Serialize(dict);
		}

		/// <summary>
		/// Keys that are missing leave their fields unchanged. Numbers must be boxed longs, as
		/// MiniJSON yields for integers, and any other boxed type throws InvalidCastException.
		/// </summary>
		public void ImportData(Dictionary<string, object> param)
		{
			if (param.ContainsKey(CoinsKey))
				Coins = (long)param[CoinsKey];
			if (param.ContainsKey(GemsKey))
				Gems = (long)param[GemsKey];
			if (param.ContainsKey(OwnedTraderKey))
            {
				long owned = (long)param[OwnedTraderKey];
				// In an unchecked context, a value above int.MaxValue wraps to a negative count.
				OwnedTrader = (int)owned;
			}
            if (param.ContainsKey(VersionKey))
                Version = (string)param[VersionKey];
			if (param.ContainsKey(DataKey))
			{
				// The nested store data arrives as a string and is decoded into a new
				// iCloudStoreData.
				Data = new iCloudStoreData();
				Data.EncodeFromiCloudString((string)param[DataKey]);
			}
		}
	}
}
