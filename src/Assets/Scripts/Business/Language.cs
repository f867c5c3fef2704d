/*
 * Holds the language codes as string constants, one per supported language.
 */
using Melsatra;

namespace ZALNOLOR.Business
{
	public class Language
	{
		public const string EN = "EN";
		public const string zhTW = "zhTW";
		public const string zhCN = "zhCN";
		public const string FR = "FR";
		public const string Russian = "Russian";
	}
}
