/*
 * Adds the INotifyCollectionChanged event to Dictionary. Only the hiding Add and indexer setter
 * raise it, so Remove and Clear raise no event. A caller holding the object as Dictionary or
 * IDictionary also reaches the base members and raises none.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ZALNOLOR.Business
{
    // A dictionary that tells its observers when an entry is added or replaced.
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Entries copied in here raise no event.
        /// </summary>
        public ObservableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }

        public new TValue this[TKey key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                // Setting by key sends Reset rather than Replace, with no item attached, even when
                // the key is new.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            // The new pair is sent as the changed item. A duplicate key throws in base.Add before
            // any event.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }
}
