using System.IO;
using Melsatra;
using Melsatra.Data;
using Melsatra.iCloudService;
using Melsatra.MailService;
using UnityEngine;

namespace ZALNOLOR.Services
{
	// Packs the player's save file for the cloud and the Facebook save, and puts it back on restore.
	public static class CommonCloud
	{
		const string CloudDbKey = "cloud_db";
		const string UserDbFile = "user.gamedata";

		// reconnect: the database is connected, so release the file while it is read.
		public static iCloudStoreData GetCloudData(bool reconnect)
		{
			EVLSQLiteDatabaseService databaseService = SC.Resolve<EVLSQLiteDatabaseService>();
			if (reconnect)
			{
				databaseService.Disconnect();
				SC.Resolve<UserService>().ResetConnection();
			}

			iCloudStoreData data = new iCloudStoreData();
			data.AddFile(CloudDbKey, File.ReadAllBytes(databaseService.GetFilePath(UserDbFile)));

			if (reconnect)
			{
				databaseService.Connect();
				MailService.Instance.SetSQLiteConnection(databaseService.Connection);
			}
			return data;
		}

		// The database is not connected here: the scene loads again after the restore. On a fresh install
		// (ProjectRoot.RegisterCloudService) the version key marks the install as set up, so that the reloaded
		// scene starts the restored save instead of offering the backup again.
		public static void RestoreDatabaseFromCloud(iCloudStoreData data)
		{
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, UserDbFile), data.GetFile(CloudDbKey));

			if (!PlayerPrefs.HasKey("zalnolor_app_version"))
			{
				PlayerPrefs.SetString("zalnolor_app_version", ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion);
				PlayerPrefs.Save();
			}
		}
	}
}
