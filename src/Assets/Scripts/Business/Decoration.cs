/*
 * Decoration is a plain record of settable properties with no logic; its cost amount is a long
 * while its earn amount and cooldown are ints, and nothing here checks that SalesmanMinDiscount
 * stays at or below SalesmanMaxDiscount.
 */
namespace ZALNOLOR.Business
{
    public class Decoration
    {
        /// <summary>
        /// EventDecorationDetailPanelView passes this id to UserService.GetOtherText for the name
        /// and description it shows.
        /// </summary>
        public int DecorationId { get; set; }
        public int Sequence { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DecorationType { get; set; }
        public string Image { get; set; }
        public string Prefab { get; set; }
        public bool CanRemove { get; set; }
        public bool Default { get; set; }
        public int RequireBlueprintCount { get; set; }
        public int PrerequisiteQuestId { get; set; }
        public string CurrencyType { get; set; }
        public long CurrencyAmount { get; set; }
        public bool SalesmanOnly { get; set; }
        public int SalesmanWeight { get; set; }
        public float SalesmanMinDiscount { get; set; }
        public float SalesmanMaxDiscount { get; set; }
        public string SalesmanDialog { get; set; }
        public string EarnCurrencyType { get; set; }
        public int EarnCurrencyAmount { get; set; }
        public int EarnCooldownTime { get; set; }
    }
}
