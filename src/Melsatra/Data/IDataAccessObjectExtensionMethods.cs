/*
 * Gives every database model Create, Save and Remove through two static slots that all callers
 * share. Connection must be set before Create, and before Save or Remove when no unit of work is
 * set. Create always inserts at once. Save and Remove hand off to UnitOfWork when one is set, and
 * otherwise write on the connection at once.
 */
using SQLite4Unity3d;

namespace Melsatra.Data
{
    public static class IDataAccessObjectExtensionMethods
    {
        public static SQLiteConnection Connection { get; set; }

        public static IUnitOfWork UnitOfWork { get; set; }

        // Inserts at once, so that an auto-increment key is on the object when this returns.
        public static void Create(this IDataAccessObject dataAccessObject)
        {
            Connection.Insert(dataAccessObject);
        }

        public static void Save(this IDataAccessObject dataAccessObject)
        {
            if (UnitOfWork != null)
            {
                UnitOfWork.Save(dataAccessObject);
            }
            else
            {
                // InsertOrReplace keys on the primary key, so saving the same model twice leaves
                // one row.
                Connection.InsertOrReplace(dataAccessObject);
            }
        }

        public static void Remove(this IDataAccessObject dataAccessObject)
        {
            if (UnitOfWork != null)
            {
                UnitOfWork.Remove(dataAccessObject);
            }
            else
            {
                Connection.Delete(dataAccessObject);
            }
        }
    }
}
