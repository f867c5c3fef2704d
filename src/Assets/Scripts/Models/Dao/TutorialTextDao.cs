/*
 * Reads every tutorial text row and copies its id, TutorialName and the five text columns, TextEN
 * through TextRussian, into business objects. There is no write path or cache.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class TutorialTextDao {
        private static System.Func<DB.TutorialText, Business.TutorialText> _selector = Map;

        private static Business.TutorialText Map(DB.TutorialText tutorialText) {
            return new Business.TutorialText {
                TutorialTextId = tutorialText.TutorialTextId,
                    TutorialName = tutorialText.TutorialName,
                    TextEN = tutorialText.TextEN,
                    TextZHTW = tutorialText.TextZHTW,
                    TextZHCN = tutorialText.TextZHCN,
                    TextFrench = tutorialText.TextFrench,
                    TextRussian = tutorialText.TextRussian
            };
        }

        public static IEnumerable<Business.TutorialText> GetAll() {
            // Each call re-reads the full table, because nothing here keeps rows between calls.
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.TutorialText>().ToList().Select(_selector);
        }
    }
}
