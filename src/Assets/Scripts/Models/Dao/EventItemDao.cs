/*
 * Loads every event item row through the shared static connection and maps it to an EventItem,
 * copying id, event, type, reference, rarity and weight unchanged.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class EventItemDao
    {
        private static EventItem Map(DB.EventItem eventItem)
        {
            return new EventItem
            {
                EventItemId = eventItem.EventItemId,
                EventId = eventItem.EventId,
                EventItemType = eventItem.EventItemType,
                ReferenceId = eventItem.ReferenceId,
                Rarity = eventItem.Rarity,
                Weight = eventItem.Weight
            };
        }

        /// <summary>
        /// Rows for all events come back together, because no EventId filter is applied here.
        /// </summary>
        public static IEnumerable<EventItem> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.EventItem>().ToList().Select(Map);
        }
    } 
}
