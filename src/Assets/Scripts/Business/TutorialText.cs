/*
 * A tutorial message row, keyed by TutorialName, with the same five language columns as the other
 * localized text rows.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class TutorialText
    {
        public int TutorialTextId { get; set; }
        public string TutorialName { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }
}
