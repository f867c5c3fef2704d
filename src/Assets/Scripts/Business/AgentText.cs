/*
 * AgentText is a plain record holding one text per language property, tied to an AgentId and a
 * string AgentTextType.
 */
namespace ZALNOLOR.Business
{
    public class AgentText
    {
        public int AgentTextId { get; set; }
        public int AgentId { get; set; }
        public string AgentTextType { get; set; }
        public string TextEN { get; set; }
        public string TextZHTW { get; set; }
        public string TextZHCN { get; set; }
        public string TextFrench { get; set; }
        public string TextRussian { get; set; }
    }
}
