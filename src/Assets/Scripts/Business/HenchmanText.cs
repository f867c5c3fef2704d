/*
 * HenchmanText is a plain record holding one text per language property for a HenchmanId and a
 * string text type; HenchmanTextType holds one constant, FrenzyEndBubble, equal to its name.
 */
namespace ZALNOLOR.Business
{
    public class HenchmanText
    {
        public int HenchmanTextId { get; set; }
        public int HenchmanId { get; set; }
        public string HenchmanTextType { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }

    public class HenchmanTextType
    {
        public const string FrenzyEndBubble = "FrenzyEndBubble";
    }
}
