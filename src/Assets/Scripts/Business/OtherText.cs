namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    /// <summary>
    /// OtherTextType says which kind of text this is and ReferenceId which entry it belongs to, so
    /// one ReferenceId can recur under several types.
    /// </summary>
    public class OtherText
    {
        public int OtherTextId { get; set; }

        public string OtherTextType { get; set; } // OtherTextType
        public int ReferenceId { get; set; } // 적용될 대상
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }
    /// <summary>
    /// Each value equals the constant's name; changing a value stops it matching rows stored with
    /// the old text.
    /// </summary>
    public class OtherTextType
    {
        public const string PlayerSkillName = "PlayerSkillName"; // 스킬 이름
        public const string PlayerSkillDescription = "PlayerSkillDescription"; // 스킬 설명
        public const string PlayerInvestmentName = "PlayerInvestmentName"; // 투자 이름
        public const string PlayerInvestmentDescription = "PlayerInvestmentDescription"; // 투자 설명
        public const string DecorationName = "DecorationName"; // 장식품 이름
        public const string DecorationDescription = "DecorationDescription"; // 장식품 설명
        public const string DecorationSalesmanDialog = "DecorationSalesmanDialog"; // 장식품 세일즈맨 멘트
        public const string StoreProductName = "StoreProductName"; // 상품 이름
        public const string StoreProductDescription = "StoreProductDescription"; // 상품 설명
        public const string AchievementName = "AchievementName"; // 도전과제 이름
        public const string AchievementDescription = "AchievementDescription"; // 도전과제 설명
        public const string MissionName = "MissionName"; // 미션 이름
        public const string HenchmanSkillDescription = "HenchmanSkillDescription"; // 부하 스킬 설명
        public const string QuestName = "QuestName"; // 페이즈 퀘스트 이름
        public const string QuestDescription = "QuestDescription"; // 페이즈 퀘스트 설명
        public const string QuestSuccessText = "QuestSuccessText"; // 페이즈 퀘스트 성공 텍스트
        public const string QuestFailText = "QuestFailText"; // 페이즈 퀘스트 실패 텍스트
        public const string DynamicQuestName = "DynamicQuestName"; // 일일 퀘스트 이름
        public const string DynamicQuestDescription = "DynamicQuestDescription"; // 일일 퀘스트 설명
        public const string DynamicQuestSuccessText = "DynamicQuestSuccessText"; // 일일 퀘스트 성공 텍스트
        public const string DynamicQuestFailText = "DynamicQuestFailText"; // 일일 퀘스트 실패 텍스트
        public const string QuestTaskDescription = "QuestTaskDescription"; // 퀘스트 과제 설명
        public const string MailDescription = "MailDescription"; // 보상 설명
        public const string EventName = "EventName"; // 이벤트 이름
    }
}
