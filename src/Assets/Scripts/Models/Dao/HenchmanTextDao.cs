/*
 * Reads all henchman text rows and maps them to business HenchmanText objects, each holding one
 * text in five language columns.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class HenchmanTextDao
    {
        /// <summary>
        /// Every language column is copied as stored. Map picks no language and does not fill an
        /// empty translation from another one.
        /// </summary>
        private static ZALNOLOR.Business.HenchmanText Map(ZALNOLOR.Models.DB.HenchmanText henchmanText)
        {
            return new ZALNOLOR.Business.HenchmanText
            {
                HenchmanTextId = henchmanText.HenchmanTextId,
                HenchmanId = henchmanText.HenchmanId,
                HenchmanTextType = henchmanText.HenchmanTextType,
                TextEN = henchmanText.TextEN,
                TextZHTW = henchmanText.TextZHTW,
                TextZHCN = henchmanText.TextZHCN,
                TextFrench = henchmanText.TextFrench,
                TextRussian = henchmanText.TextRussian,
            };
        }

        /// <summary>
        /// The table is read when GetAll is called, so rows added later appear only on a new call.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.HenchmanText> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.HenchmanText>().ToList().Select(Map);
        }
    }
}
