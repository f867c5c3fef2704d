using System;
using System.Collections.Generic;
using System.IO;
using SQLite4Unity3d;
using UnityEngine;

namespace Melsatra.Data
{
    // Opens the user's save as the main database and attaches the game's fixed data beside it.
    // The fixed data ships as a script in StreamingAssets; it is built into the data folder on Init,
    // where Unity would copy the shipped file out of StreamingAssets.
    public class SQLiteDatabaseService
    {
        private string _userDbFile;
        private string _appDbFile;

        public event Action<SQLiteConnection> Connected;

        public event Action Disconnected;

        public SQLiteConnection Connection { get; private set; }

        public void Init(string userDbFile, string appDbFile)
        {
            _userDbFile = userDbFile;
            _appDbFile = appDbFile;
            BuildAppDatabase();
            Connect();
        }

        public void Connect()
        {
            Connection = new SQLiteConnection(GetFilePath(_userDbFile), SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create);
            Connection.Execute("ATTACH DATABASE ? AS app", GetFilePath(_appDbFile));
            if (Connected != null)
            {
                Connected(Connection);
            }
        }

        public void Disconnect()
        {
            if (Disconnected != null)
            {
                Disconnected();
            }
            if (Connection != null)
            {
                Connection.Close();
                Connection = null;
            }
        }

        // The file's path in the data folder; reset discards the file that is there.
        public string GetFilePath(string fileName, bool reset = false)
        {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            if (reset && File.Exists(path))
            {
                File.Delete(path);
            }
            return path;
        }

        public virtual void Upgrade(IList<int> previousVersion)
        {
        }

        private void BuildAppDatabase()
        {
            string path = GetFilePath(_appDbFile);
            string building = path + ".new";
            File.Delete(building);
            string script = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, _appDbFile + ".sql"));
            using (var connection = new SQLiteConnection(building, SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create))
            {
                if (SQLitePCL.raw.sqlite3_exec(connection.Handle, script) != SQLitePCL.raw.SQLITE_OK)
                {
                    throw new InvalidOperationException("app data: " + SQLitePCL.raw.sqlite3_errmsg(connection.Handle).utf8_to_string());
                }
            }
            File.Move(building, path, true);
        }
    }
}
