/*
 * Loads every OtherText row into business OtherText objects, keeping its type, reference id and
 * text in five languages.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class OtherTextDao
    {
        /// <summary>
        /// ReferenceId is copied as a raw value and is not resolved here.
        /// </summary>
        private static ZALNOLOR.Business.OtherText Map(ZALNOLOR.Models.DB.OtherText otherText)
        {
            return new ZALNOLOR.Business.OtherText
            {
                OtherTextId = otherText.OtherTextId,
                OtherTextType = otherText.OtherTextType,
                ReferenceId = otherText.ReferenceId,
                TextEN = otherText.TextEN,
                TextZHTW = otherText.TextZHTW,
                TextZHCN = otherText.TextZHCN,
                TextFrench = otherText.TextFrench,
                TextRussian = otherText.TextRussian,
            };
        }

        /// <summary>
        /// ToList materialises the rows at call time, while Map runs lazily whenever the result is
        /// enumerated. For example, two foreach loops over the result build two separate sets of
        /// objects.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.OtherText> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.OtherText>().ToList().Select(Map);
        }
    }
}
