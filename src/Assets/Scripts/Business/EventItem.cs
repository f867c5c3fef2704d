/*
 * EventItem is a plain record tying an EventId to an int ReferenceId, an item type string, a
 * rarity and a weight.
 */
namespace ZALNOLOR.Business
{
    public class EventItem
    {
        public int EventItemId { get; set; }
        public int EventId { get; set; }
        public string EventItemType { get; set; }
        public int ReferenceId { get; set; }
        public string Rarity { get; set; }
        public int Weight { get; set; }
    }
}
