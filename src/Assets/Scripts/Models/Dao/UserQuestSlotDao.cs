/*
 * Maps quest slot records between the business and database types, with Slot as the key for both
 * the cache and the stored row, and persists them through the shared data connection. GetAll
 * reloads the table into a static cache. Map reuses the cached row for a known slot. Create
 * registers new rows in the cache and Remove deletes the row and then unregisters it.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserQuestSlot = ZALNOLOR.Models.DB.UserQuestSlot;
using BUserQuestSlot = ZALNOLOR.Business.UserQuestSlot;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserQuestSlotDao
    {
        /// <summary>
        /// Rows by Slot number; GetAll replaces it, Create adds to it and Remove takes from it.
        /// </summary>
        private static Dictionary<int, DBUserQuestSlot> _dbObjectDictionary = new Dictionary<int, DBUserQuestSlot>();
        
        private static DBUserQuestSlot Map(BUserQuestSlot userQuestSlot)
        {
            // For slot 3 already cached, this picks that row, and the six assignments below
            // overwrite it, QuestId through ActionRemainTime; an unseen slot gets a new row.
            DBUserQuestSlot dbUserQuestSlot = _dbObjectDictionary.ContainsKey(userQuestSlot.Slot) 
                ? _dbObjectDictionary[userQuestSlot.Slot] 
                : new DBUserQuestSlot();
            
            dbUserQuestSlot.Slot = userQuestSlot.Slot;
            dbUserQuestSlot.QuestId = userQuestSlot.QuestId;
            dbUserQuestSlot.DynamicQuestId = userQuestSlot.DynamicQuestId;
            dbUserQuestSlot.HenchmanId = userQuestSlot.HenchmanId;
            dbUserQuestSlot.ActionType = userQuestSlot.ActionType;
            dbUserQuestSlot.ActionRemainTime = userQuestSlot.ActionRemainTime;
            
            return dbUserQuestSlot;
        }
        
        /// <summary>
        /// Copies all six fields into a new business object, so it shares nothing with the cache.
        /// </summary>
        private static BUserQuestSlot Map(DBUserQuestSlot userQuestSlot)
        {
            return new BUserQuestSlot
            {
                Slot = userQuestSlot.Slot,
                QuestId = userQuestSlot.QuestId,
                DynamicQuestId = userQuestSlot.DynamicQuestId,
                HenchmanId = userQuestSlot.HenchmanId,
                ActionType = userQuestSlot.ActionType,
                ActionRemainTime = userQuestSlot.ActionRemainTime
            };
        }

        public static IEnumerable<BUserQuestSlot> GetAll()
        {
            var dbUserQuestSlots = IDataAccessObjectExtensionMethods.Connection.Table<DBUserQuestSlot>().ToList();
            // ToDictionary throws if two rows hold the same Slot.
            _dbObjectDictionary = dbUserQuestSlots.ToDictionary(x => x.Slot);
            return dbUserQuestSlots.Select(Map);
        }

        public static void Create(this BUserQuestSlot userQuestSlot)
        {
            var dbUserQuestSlot = Map(userQuestSlot);
            dbUserQuestSlot.Create();
            // Add throws if this Slot is already cached, such as a second Create for a slot that
            // GetAll loaded.
            _dbObjectDictionary.Add(dbUserQuestSlot.Slot, dbUserQuestSlot);
            // Copies back whatever Slot the row holds after Create.
            userQuestSlot.Slot = dbUserQuestSlot.Slot;
        }

        public static void Save(this BUserQuestSlot userQuestSlot)
        {
            Map(userQuestSlot).Save();
        }

        public static void Remove(this BUserQuestSlot userQuestSlot)
        {
            Map(userQuestSlot).Remove();
            // After the delete, the slot's cache entry goes too, so Map starts a new row the next
            // time this slot is used.
            _dbObjectDictionary.Remove(userQuestSlot.Slot);
        }
    }
}
