/*
 * Describes one condition a quest needs, plus the strings naming each kind of condition. A
 * QuestTask row belongs to a quest through QuestId, picks its check with TaskType, and gives the
 * target number in ReferenceValue.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class QuestTask
    {
        public int QuestTaskId { get; set; }
        public int QuestId { get; set; }
        public int DynamicQuestId { get; set; } // 어떤 종류인지 0 이면 일반
        public string TaskType { get; set; }
        /// <summary>
        /// ReferenceValue is a long, so targets above the int limit of 2,147,483,647 still fit.
        /// </summary>
        public long ReferenceValue { get; set; } // 조건 수치 (LV 100 이상이 되어라)
    }

    /// <summary>
    /// Every kind is a plain string, so a TaskType in data with a typo or different case matches
    /// none of these and no check is chosen by it.
    /// </summary>
    public class TaskType
    {
        // 데이터
        public const string GiveResource = "GiveResource";
        public const string HaveStock = "HaveStock";
        // 부하
        public const string HaveHenchman = "HaveHenchman"; // HenchmanId 보유
        /// <summary>
        /// The rank is carried only in the constant's name, not in a separate field, so a rank 3
        /// condition is found by matching HaveHenchmanRank3 exactly.
        /// </summary>
        public const string HaveHenchmanRank1 = "HaveHenchmanRank1"; // HenchmanRank 가 있으면 성공
        public const string HaveHenchmanRank2 = "HaveHenchmanRank2";
        public const string HaveHenchmanRank3 = "HaveHenchmanRank3";
        public const string HaveHenchmanRank4 = "HaveHenchmanRank4";
        public const string HaveHenchmanRank5 = "HaveHenchmanRank5";
        public const string HaveHenchmanRank6 = "HaveHenchmanRank6";
        /// <summary>
        /// The three henchman type conditions likewise carry the type in the name rather than in
        /// ReferenceValue.
        /// </summary>
        public const string HaveHenchmanTypeCombat = "HaveHenchmanTypeCombat"; // HenchmanType 이 있다
        public const string HaveHenchmanTypeCoin = "HaveHenchmanTypeCoin"; // HenchmanType 이 있다
        public const string HaveHenchmanTypeIntel = "HaveHenchmanTypeIntel"; // HenchmanType 이 있다
        // 장식품
        public const string HaveDecoration = "HaveDecoration"; // DecorationId

        // 강제
        public const string GetIntel = "GetIntel";
        /// <summary>
        /// This group and the Upgrade group below are told apart only by their string prefix;
        /// nothing here groups them by type.
        /// </summary>
        public const string GetEvilLeader = "GetEvilLeader";
        public const string GetAgentDefend = "GetAgentDefend";
        public const string GetPlayerTradeProfitCount = "GetPlayerTradeProfitCount";
        public const string GetMissionSuccess = "GetMissionSuccess";
        public const string GetBossTap = "GetBossTap";

        // 추가
        public const string GetGachaCount = "GetGachaCount";
        public const string UpgradeStock = "UpgradeStock";
        public const string UpgradeResource = "UpgradeResource";
        public const string UpgradeHenchman = "UpgradeHenchman";
        public const string UpgradeBossTap = "UpgradeBossTap";
    }
}
