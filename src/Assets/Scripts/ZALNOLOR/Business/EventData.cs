using System.Collections.Generic;

namespace ZALNOLOR.Business
{
    // An event with the items that its gacha draws from.
    public class EventData
    {
        public int EventId { get; set; }
        public List<EventItem> EventItemList { get; set; }

        public EventData()
        {
            EventItemList = new List<EventItem>();
        }
    }
}
