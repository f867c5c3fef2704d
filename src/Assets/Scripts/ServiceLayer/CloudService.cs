/*
 * Saves and restores the local user database through the iCloud plugin. An upload first flushes
 * UserService's pending work and database, initialises the plugin if needed, then sends the data
 * built by CommonCloud and records the save time on success. Downloading and restoring pass
 * straight through to the plugin and to CommonCloud.
 */
using UnityEngine;
using Melsatra;
using Melsatra.Data;
using ZALNOLOR.Models.DB;
using Melsatra.iCloudService;

namespace ZALNOLOR.Services
{
	public class CloudService
	{
		UserService _UserService;
		EVLSQLiteDatabaseService _DatabaseService;

		public UserService UserService
		{
			get
			{
				// Resolved from the service container on first access and then cached;
				// DatabaseService below follows the same pattern.
				if (_UserService == null)
				{
					_UserService = Melsatra.SC.Resolve<UserService>();
				}
				return _UserService;
			}
		}
			
		protected EVLSQLiteDatabaseService DatabaseService
		{
			get
			{
				if (_DatabaseService == null)
				{
					_DatabaseService = Melsatra.SC.Resolve<EVLSQLiteDatabaseService>();
				}
				return _DatabaseService;
			}
		}


		public CloudService()
		{
		}

		public void Init(System.Action<bool> callback = null)
		{
			Melsatra.iCloudService.iCloudService.Instance.Init((inited) => 
			{
				if (callback == null)
					return;

				if (inited)
					callback(true);
				else
					callback(false);
			});
		}
		
		public void UploadDatabaseToCloud(System.Action<bool> callback = null)
		{
			// Both commits run before anything is sent, so the uploaded snapshot includes changes
			// still held in memory.
			UserService.CommitUnitOfWork();
			UserService.CommitDatabase();

			if (Melsatra.iCloudService.iCloudService.Instance.IsInited())
				CloudSave(callback);
			else
			{
				Melsatra.iCloudService.iCloudService.Instance.Init((inited) => 
                {
                    if (inited)
                        CloudSave(callback);
                    else if (callback != null)
                        callback(false);
				});
            }
		}

		void CloudSave(System.Action<bool> callback = null)
		{
			iCloudStoreData data = CommonCloud.GetCloudData(true);

			// Captured before the asynchronous upload starts, so the stored date is when the save
			// began; it is written only when result is true.
			string strDate = System.DateTime.Now.ToString();
			Melsatra.iCloudService.iCloudService.Instance.AddDataToCloud(data, (result) =>
			{
				// save last cloud saved date
				if (result)
					PlayerPrefs.SetString("last_cloud_save_date", strDate);

				if(callback != null)
					callback(result);
			});
		}

		public void GetDatabaseFromCloud(System.Action<iCloudStoreData> callback)
		{
			Melsatra.iCloudService.iCloudService.Instance.GetFileFromCloud(callback);
        }

        public void RestoreDatabaseFromCloud(iCloudStoreData data)
        {
			CommonCloud.RestoreDatabaseFromCloud(data);
		}
	}
}
