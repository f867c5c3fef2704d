/*
 * Tracks whether a user owns a store product and whether it is free, pairing a StoreProductId with
 * a StoreProduct reference. Both flags notify listeners on change. Nothing here keeps StoreProduct
 * and StoreProductId in step.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserStoreProduct: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int StoreProductId { get; set; }

        private bool _isFree;
        public bool IsFree
        {
            get { return _isFree; }
            set
            {
                // Unlike Purchased, IsFree has no equality check, so setting it to its current
                // value still notifies listeners.
                _isFree = value;
                this.RaisePropertyChanged("IsFree", PropertyChanged);
            }
        }

        private bool _purchased;
        public bool Purchased
        {
            get { return _purchased; }
            set
            {
                if (_purchased == value)
                {
                    return;
                }
                _purchased = value;
                this.RaisePropertyChanged("Purchased", PropertyChanged);
            }
        }

        public StoreProduct StoreProduct { get; set; }
    }
}
