// Stand-in for Melsatra.SocialPlatformService (Facebook): Init succeeds, Login logs in a local player,
// the save string is kept in a file in the data folder, SharePost succeeds, LogPurchase only logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Melsatra.SocialPlatformService
{
    public interface IFacebookService
    {
        bool IsLoggedIn { get; }

        void Init(string appName, Action<bool> cb);

        void Login(Action<bool> cb);

        void Logout(Action<bool> cb);

        void SharePost(string link, Action<bool> cb);

        void LogPurchase(float amount, Dictionary<string, object> param);

        void FBSave(string data, Action<bool, long> cb);

        void FBGetSave(Action<bool, long, Dictionary<string, object>> cb);
    }

    public class FacebookService : MonoBehaviour, IFacebookService
    {
        private static string LoginPath
        {
            get { return LocalStore.GetPath("ZALNOLOR_FACEBOOK_LOGIN_FILE", "facebook_player.txt"); }
        }

        private static string SavePath
        {
            get { return LocalStore.GetPath("ZALNOLOR_FACEBOOK_SAVE_FILE", "facebook_save.json"); }
        }

        public bool IsLoggedIn
        {
            get { return File.Exists(LoginPath); }
        }

        public void Init(string appName, Action<bool> cb)
        {
            cb(true);
        }

        public void Login(Action<bool> cb)
        {
            File.WriteAllText(LoginPath, "local_player");
            cb(true);
        }

        public void Logout(Action<bool> cb)
        {
            File.Delete(LoginPath);
            cb(true);
        }

        public void SharePost(string link, Action<bool> cb)
        {
            Debug.Log("facebook stand-in: shared " + link);
            if (cb != null)
            {
                cb(true);
            }
        }

        public void LogPurchase(float amount, Dictionary<string, object> param)
        {
            Debug.Log("facebook stand-in: purchase " + amount);
        }

        public void FBSave(string data, Action<bool, long> cb)
        {
            if (!IsLoggedIn)
            {
                cb(false, 0);
                return;
            }
            File.WriteAllText(SavePath, data);
            cb(true, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        public void FBGetSave(Action<bool, long, Dictionary<string, object>> cb)
        {
            if (!IsLoggedIn)
            {
                cb(false, 0, null);
                return;
            }
            if (!File.Exists(SavePath))
            {
                cb(true, 0, null);
                return;
            }
            using (var document = JsonDocument.Parse(File.ReadAllText(SavePath)))
            {
                cb(true, new DateTimeOffset(File.GetLastWriteTimeUtc(SavePath)).ToUnixTimeSeconds(),
                    (Dictionary<string, object>)LocalStore.ToObject(document.RootElement));
            }
        }
    }
}
