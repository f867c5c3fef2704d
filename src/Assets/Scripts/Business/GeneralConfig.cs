/*
 * GeneralConfig is a plain key and value record with an int value.
 */
namespace ZALNOLOR.Business
{
    public class GeneralConfig
    {
        public int GeneralConfigId { get; set; }
        public string Key { get; set; }
        public int Value { get; set; }
    }
}
