/*
 * Defines continent names, a quest slot row and the string states a slot can be in. QuestSlot
 * links a slot number to a kind from QuestSlotType and to a quest that must come first.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class Continent
    {
        public const string Asia = "Asia";
        public const string Africa = "Africa";
        public const string Europe = "Europe";
        /// <summary>
        /// The value has a space that the constant's name lacks, so data must hold "North America"
        /// to match.
        /// </summary>
        public const string NorthAmerica = "North America";
        public const string SouthAmerica = "South America";
        public const string Australia = "Australia";
        public const string Antartica = "Antartica";
    }

    public class QuestSlot
    {
        public int Slot { get; set; }
        public string QuestSlotType { get; set; }
        public int PrerequisiteQuestId { get; set; }
    }

    public class QuestSlotType
    {
        public const string Main = "Main"; // 메인 퀘스트
        public const string Dynamic = "Dynamic"; // 동적인 ui 표기가 필요한 퀘스트들
    }

    /// <summary>
    /// Seven slot states are listed; nothing here enforces which state may follow which.
    /// </summary>
    public class QuestSlotActionType
    {
        public const string Locked = "Locked";
        public const string Active = "Active";
        public const string Started = "Started";
        public const string Completed = "Completed";
        public const string Failed = "Failed";
        public const string Cooldown = "Cooldown";
        public const string NoMoreQuest = "NoMoreQuest";
    }
}
