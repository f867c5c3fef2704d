/*
 * A notification text row with three language columns, fewer than the five on the other text rows
 * here.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class ScheduleNotification
    {
        public int ScheduleNotificationId { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
    }
}
