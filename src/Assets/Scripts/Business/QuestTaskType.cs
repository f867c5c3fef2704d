/*
 * A row that pairs a quest kind and a TaskType string with display text and an icon.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    public class QuestTaskType
    {
        public int QuestTaskTypeId { get; set; }
        public string QuestType { get; set; }
        public string TaskType { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
    }
}
