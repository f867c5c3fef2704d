/*
 * A plain row that ties one accuracy value to four float zone values; nothing here orders or
 * relates them.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class MissionZone
    {
        public int MissionZoneId { get; set; }
        public float Accuracy { get; set; }
        public float Zone1 { get; set; }
        public float Zone2 { get; set; }
        public float Zone3 { get; set; }
        public float Zone4 { get; set; }
    }
}
