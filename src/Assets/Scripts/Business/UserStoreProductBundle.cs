/*
 * Holds a user's time-limited product bundle: a StoreProductId and StoreProduct reference, a
 * RemainTime countdown, a Purchased flag and a LastUpdateTime stamp. RemainTime and Purchased
 * notify only on a real change. The ids, LastUpdateTime and StoreProduct are plain properties that
 * announce nothing.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserStoreProductBundle: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserStoreProductBundleId { get; set; }
        public int StoreProductId { get; set; }

        private int _RemainTime;
        public int RemainTime
        {
            get { return _RemainTime; }
            set
            {
                // A countdown that keeps writing the same value, such as 0 on every update after
                // the bundle runs out, raises no event because of this check.
                if(_RemainTime == value)
                {
                    return;
                }
                _RemainTime = value;
                this.RaisePropertyChanged("RemainTime", PropertyChanged);
            }
        }

        private bool _Purchased;
        public bool Purchased
        {
            get { return _Purchased; }
            set
            {
                if (_Purchased == value) {
                    return;
                }
                _Purchased = value;
                this.RaisePropertyChanged("Purchased", PropertyChanged);   
            }
        }
        public float LastUpdateTime { get; set; }

        public StoreProduct StoreProduct { get; set; }
    }
}
