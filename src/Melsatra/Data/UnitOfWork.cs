/*
 * Records pending saves and removals under one lock, so Save, Remove and Commit may come from
 * different threads. _order keeps the order in which objects were first registered, which is the
 * order Commit writes them in. _removed keeps only the last request for each object. Commit
 * empties both once every write has run.
 */
using System.Collections.Generic;
using SQLite4Unity3d;

namespace Melsatra.Data
{
    // Holds the saved and removed objects until Commit writes them on the connection, inside whatever
    // transaction the caller has open. With no connection bound, the work waits for the next Commit.
    public class UnitOfWork : IUnitOfWork
    {
        private readonly object _lock = new object();
        private readonly List<IDataAccessObject> _order = new List<IDataAccessObject>();
        private readonly Dictionary<IDataAccessObject, bool> _removed = new Dictionary<IDataAccessObject, bool>();

        public SQLiteConnection Connection { get; set; }

        public void Save(IDataAccessObject dataAccessObject)
        {
            Register(dataAccessObject, false);
        }

        public void Remove(IDataAccessObject dataAccessObject)
        {
            Register(dataAccessObject, true);
        }

        private void Register(IDataAccessObject dataAccessObject, bool removed)
        {
            lock (_lock)
            {
                // An object that is already pending keeps its first place in the order, and only
                // its last request counts. Example: Save(a), Save(b), Remove(a) gives the order
                // [a, b], so Commit deletes a and then inserts b.
                if (!_removed.ContainsKey(dataAccessObject))
                {
                    _order.Add(dataAccessObject);
                }
                _removed[dataAccessObject] = removed;
            }
        }

        public void Commit()
        {
            lock (_lock)
            {
                var connection = Connection;
                if (connection == null)
                {
                    return;
                }
                // If a write throws, neither collection is cleared, so the next Commit writes
                // every pending object again.
                foreach (var dataAccessObject in _order)
                {
                    if (_removed[dataAccessObject])
                    {
                        connection.Delete(dataAccessObject);
                    }
                    else
                    {
                        connection.InsertOrReplace(dataAccessObject);
                    }
                }
                _order.Clear();
                _removed.Clear();
            }
        }
    }
}
