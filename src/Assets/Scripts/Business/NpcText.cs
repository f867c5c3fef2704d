/*
 * Stores one line of NPC dialogue in five language columns, keyed by a dialogue situation and a
 * speaker. NpcTextType and CharacterType supply the string values those two properties are matched
 * against, so a row whose value differs in spelling or case matches no constant.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    public class NpcText
    {
        public int NpcTextId { get; set; }
        public string NpcTextType { get; set; }
        public string CharacterType { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }

    public class NpcTextType
    {
        public const string EvilLeaderSuccess = "EvilLeaderSuccess"; // 악당 성공
        public const string EvilLeaderFail = "EvilLeaderFail"; // 악당 실패
        public const string StartMissionAccept = "StartMissionAccept"; // 거래 시작 승낙
        public const string StartMissionReject = "StartMissionReject"; // 거래 시작 거절
        public const string FinishMissionProfit = "FinishMissionProfit"; // 거래 끝 수익
        public const string FinishMissionLoss = "FinishMissionLoss"; // 거래 끝 손실
        public const string FinishMissionRecover = "FinishMissionRecover"; // 거래 끝 보유 지속시 상황 알림
    }

    /// <summary>
    /// Two speaker values are defined, so a row's CharacterType is expected to be one of them.
    /// </summary>
    public class CharacterType
    {
        public const string EvilLeader = "EvilLeader";
        public const string Player = "Player";
    }
}
