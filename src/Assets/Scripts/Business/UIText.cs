/*
 * A UI label row, keyed by UITextName, with the same five language columns as the other localized
 * text rows.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class UIText
    {
        public int UITextId { get; set; }
        public string UITextName { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }
}
