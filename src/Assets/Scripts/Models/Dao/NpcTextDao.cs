/*
 * Reads all NPC text rows and maps each one, with its text type, character type and five language
 * columns, to a business NpcText.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class NpcTextDao
    {
        private static ZALNOLOR.Business.NpcText Map(ZALNOLOR.Models.DB.NpcText npcText)
        {
            return new ZALNOLOR.Business.NpcText
            {
                NpcTextId = npcText.NpcTextId,
                NpcTextType = npcText.NpcTextType,
                CharacterType = npcText.CharacterType,
                TextEN = npcText.TextEN,
                TextZHTW = npcText.TextZHTW,
                TextZHCN = npcText.TextZHCN,
                TextFrench = npcText.TextFrench,
                TextRussian = npcText.TextRussian,
            };
        }

        /// <summary>
        /// Nothing is filtered by text type or character type here. Callers get every row, in the
        /// order the table query returns them.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.NpcText> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.NpcText>().ToList().Select(Map);
        }
    }
}
