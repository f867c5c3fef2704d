/*
 * Reads every UI text row and copies its id, UITextName and the five text columns, TextEN through
 * TextRussian, into business objects. This class is read-only.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UITextDao {
        private static System.Func<DB.UIText, Business.UIText> _selector = Map;

        private static Business.UIText Map(DB.UIText uiText) {
            return new Business.UIText {
                UITextId = uiText.UITextId,
                    UITextName = uiText.UITextName,
                    TextEN = uiText.TextEN,
                    TextZHTW = uiText.TextZHTW,
                    TextZHCN = uiText.TextZHCN,
                    TextFrench = uiText.TextFrench,
                    TextRussian = uiText.TextRussian
            };
        }

        public static IEnumerable<Business.UIText> GetAll() {
            // No filtering or lookup by UITextName happens here; the whole table is returned and
            // re-read on each call.
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.UIText>().ToList().Select(_selector);
        }
    }
}
