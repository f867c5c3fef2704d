/*
 * Reads all schedule notification rows and copies the id and the TextEN, TextZHTW and TextZHCN
 * strings into business objects. This class has no write path.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class ScheduleNotificationDao {
        private static System.Func<DB.ScheduleNotification, Business.ScheduleNotification> _selector = Map;

        private static Business.ScheduleNotification Map(DB.ScheduleNotification scheduleNotification) {
            return new Business.ScheduleNotification {
                ScheduleNotificationId = scheduleNotification.ScheduleNotificationId,
                    TextEN = scheduleNotification.TextEN,
                    TextZHTW = scheduleNotification.TextZHTW,
                    TextZHCN = scheduleNotification.TextZHCN
            };
        }

        public static IEnumerable<Business.ScheduleNotification> GetAll() {
            // ToList reads the rows before mapping, so each GetAll call queries the table once,
            // even if the result is enumerated again.
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.ScheduleNotification>().ToList().Select(_selector);
        }
    }
}
