/*
 * Contract for saving and removing data access objects on an SQLiteConnection, with a separate
 * Commit step.
 */
using SQLite4Unity3d;

namespace Melsatra.Data
{
    public interface IUnitOfWork
    {
        SQLiteConnection Connection { get; set; }

        void Save(IDataAccessObject dataAccessObject);

        void Remove(IDataAccessObject dataAccessObject);

        void Commit();
    }
}
