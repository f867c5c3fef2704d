/*
 * Loads all news rows into business News objects, each holding a type, a reference id, a price
 * change factor and the text in five languages.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class NewsDao
    {
        /// <summary>
        /// ReferenceId and PriceChangeFactor pass through unchanged. Only the stored factor is
        /// copied, and no price is changed here.
        /// </summary>
        private static ZALNOLOR.Business.News Map(ZALNOLOR.Models.DB.News news)
        {
            return new ZALNOLOR.Business.News
            {
                NewsId = news.NewsId,
                NewsType = news.NewsType,
                ReferenceId = news.ReferenceId,
                PriceChangeFactor = news.PriceChangeFactor,
                TextEN = news.TextEN,
                TextZHTW = news.TextZHTW,
                TextZHCN = news.TextZHCN,
                TextFrench = news.TextFrench,
                TextRussian = news.TextRussian,
            };
        }

        /// <summary>
        /// An empty table gives an empty sequence.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.News> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.News>().ToList().Select(Map);
        }
    }
}
