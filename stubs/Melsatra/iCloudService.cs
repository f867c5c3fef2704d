// Stand-in for Melsatra.iCloudService (iCloud backup): a folder in the data folder stands for the cloud.
// iCloudStoreData is the real data container: files by key, packed into one string.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Melsatra.iCloudService
{
    public class iCloudStoreData
    {
        private Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        public void AddFile(string key, byte[] data)
        {
            _files[key] = data;
        }

        public byte[] GetFile(string key)
        {
            byte[] data;
            return _files.TryGetValue(key, out data) ? data : null;
        }

        public bool HasFileKey(string key)
        {
            return _files.ContainsKey(key);
        }

        public string GetiCloudData()
        {
            return JsonSerializer.Serialize(_files.ToDictionary(x => x.Key, x => Convert.ToBase64String(x.Value)));
        }

        public void EncodeFromiCloudString(string data)
        {
            _files = JsonSerializer.Deserialize<Dictionary<string, string>>(data).ToDictionary(x => x.Key, x => Convert.FromBase64String(x.Value));
        }
    }

    public class iCloudService
    {
        private static readonly iCloudService _instance = new iCloudService();
        private bool _inited;

        public static iCloudService Instance
        {
            get { return _instance; }
        }

        private static string CloudFile
        {
            get { return Path.Combine(LocalStore.GetPath("ZALNOLOR_CLOUD_PATH", "cloud"), "cloud_data.json"); }
        }

        public void Init(Action<bool> cb)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
            _inited = true;
            cb(true);
        }

        public bool IsInited()
        {
            return _inited;
        }

        public void AddDataToCloud(iCloudStoreData data, Action<bool> cb)
        {
            File.WriteAllText(CloudFile, data.GetiCloudData());
            cb(true);
        }

        public void GetFileFromCloud(Action<iCloudStoreData> cb)
        {
            if (!File.Exists(CloudFile))
            {
                cb(null);
                return;
            }
            var data = new iCloudStoreData();
            data.EncodeFromiCloudString(File.ReadAllText(CloudFile));
            cb(data);
        }
    }
}
