/*
 * Thin wrapper over the MailService singleton for fetching and removing server mail; Init
 * configures that singleton, and the other methods pass their arguments and callbacks to it
 * unchanged.
 */
using System.Collections.Generic;
using Melsatra.MailService;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra;

namespace ZALNOLOR.Services
{
    public class ServerMailService
    {
        UserService _UserService;

        public UserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    _UserService = Melsatra.SC.Resolve<UserService>();
                }
                return _UserService;
            }
        }

        public ServerMailService() { }

        public void Init(SQLiteConnection connection)
        {
            // Passes the given SQLite connection, this device's unique identifier from Unity's
            // SystemInfo, the identifier "zalnolor" and null.
            MailService.Instance.Init(connection, SystemInfo.deviceUniqueIdentifier, "zalnolor", null);
        }

        public void GetMailList(System.Action<List<MailInfo>> callback, bool forceUpdate = false)
        {
            MailService.Instance.GetMailList(callback, forceUpdate);
        }

        public void RemoveMail(int mailId, System.Action<MailInfo> callback)
        {
            MailService.Instance.RemoveMail(mailId, callback);
        }
    }
}
