/*
 * Reads all agent text rows through the shared connection and maps them to business-layer
 * AgentText objects, one per row. The table is read eagerly by ToList and the mapping is applied
 * lazily on enumeration.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Melsatra.Data;

using ZALNOLOR.Models.DB;
using ZALNOLOR.Business;

namespace ZALNOLOR.Models
{
    public static class AgentTextDao
    {
        /// <summary>
        /// Each language column is copied as is, so a null or empty translation stays null or
        /// empty.
        /// </summary>
        private static ZALNOLOR.Business.AgentText Map(ZALNOLOR.Models.DB.AgentText agentText)
        {
            return new ZALNOLOR.Business.AgentText()
            {
                AgentTextId = agentText.AgentTextId,
                AgentId = agentText.AgentId,
                AgentTextType = agentText.AgentTextType,
                TextEN = agentText.TextEN,
                TextZHTW = agentText.TextZHTW,
                TextZHCN = agentText.TextZHCN,
                TextFrench = agentText.TextFrench,
                TextRussian = agentText.TextRussian
            };
        }

        public static IEnumerable<ZALNOLOR.Business.AgentText> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.AgentText>()
                .ToList()
                .Select(Map);
        }
    }
}
