// Stand-in for Melsatra.MailService (server mail): the mails come from a JSON file that a setting names
// (ZALNOLOR_MAIL_FILE, server_mail.json in the data folder by default), so a tester can put mail in;
// RemoveMail takes a mail out of the file and answers it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using SQLite4Unity3d;

namespace Melsatra.MailService
{
    public class MailRewardInfo
    {
        public string RewardType { get; set; }
        public long RewardValue { get; set; }
    }

    public class MailInfo
    {
        public int MailId { get; set; }
        public string Message { get; set; }
        public List<MailRewardInfo> RewardList { get; set; }
    }

    public class MailService
    {
        private static readonly MailService _instance = new MailService();

        public static MailService Instance
        {
            get { return _instance; }
        }

        private static string MailFile
        {
            get { return LocalStore.GetPath("ZALNOLOR_MAIL_FILE", "server_mail.json"); }
        }

        public void Init(SQLiteConnection connection, string deviceId, string appName, Action<bool> cb)
        {
        }

        public void SetSQLiteConnection(SQLiteConnection connection)
        {
        }

        public void GetMailList(Action<List<MailInfo>> cb, bool forceUpdate)
        {
            cb(ReadMails());
        }

        public void RemoveMail(int mailId, Action<MailInfo> cb)
        {
            var mails = ReadMails();
            var mail = mails.FirstOrDefault(x => x.MailId == mailId);
            if (mail != null)
            {
                mails.Remove(mail);
                File.WriteAllText(MailFile, JsonSerializer.Serialize(mails));
            }
            cb(mail);
        }

        private static List<MailInfo> ReadMails()
        {
            return File.Exists(MailFile) ? JsonSerializer.Deserialize<List<MailInfo>>(File.ReadAllText(MailFile)) : new List<MailInfo>();
        }
    }
}
