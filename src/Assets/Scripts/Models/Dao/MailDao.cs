/*
 * Loads all mail rows and maps each one to a business Mail with its type, ads flag, amount, coin
 * cap range, duration and weight.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class MailDao
    {
        /// <summary>
        /// MinCoinCap and MaxCoinCap are copied without checking one against the other. Weight is
        /// passed through as stored, with no normalisation across rows.
        /// </summary>
        private static ZALNOLOR.Business.Mail Map(ZALNOLOR.Models.DB.Mail mail)
        {
            return new ZALNOLOR.Business.Mail
            {
                MailId = mail.MailId,
                Description = mail.Description,
                MailType = mail.MailType,
                WatchAds = mail.WatchAds,
                Amount = mail.Amount,
                MinCoinCap = mail.MinCoinCap,
                MaxCoinCap = mail.MaxCoinCap,
                Duration = mail.Duration,
                Weight = mail.Weight,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.Mail> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.Mail>().ToList().Select(Map);
        }
    }
}
