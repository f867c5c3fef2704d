/*
 * Holds a user's record that ties a decoration id and Decoration object to an action type, a
 * remaining-time count and a Discount value. Each notifying setter compares the new value with the
 * stored one before calling RaisePropertyChanged, so only real changes reach listeners.
 * UserSalesmanId, Discount, LastUpdateTime and Paused are plain auto-properties with no
 * notification.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserSalesman: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserSalesmanId { get; set; }

        private int _DecorationId;
        public int DecorationId
        {
            get { return _DecorationId; }
            set{
                // An early return on an equal value keeps bound views from refreshing when the
                // same id is written again.
                if(_DecorationId == value)
                {
                    return;
                }
                _DecorationId = value;
                this.RaisePropertyChanged("DecorationId", PropertyChanged);
            }
        }

        private string _ActionType;
        public string ActionType
        {
            get { return _ActionType; }
            set
            {
                if(_ActionType == value)
                {
                    return;
                }
                _ActionType = value;
                this.RaisePropertyChanged("ActionType", PropertyChanged);
            }
        }

        private int _ActionRemainTime;
        public int ActionRemainTime
        {
            get { return _ActionRemainTime; }
            set
            {
                if(_ActionRemainTime == value)
                {
                    return;
                }
                _ActionRemainTime = value;
                this.RaisePropertyChanged("ActionRemainTime", PropertyChanged);
            }
        }

        /// <summary>
        /// Discount and LastUpdateTime are plain auto-properties: writes to them reach no
        /// PropertyChanged listener, so anything bound to them must re-read on its own.
        /// </summary>
        public float Discount { get; set; }
        public float LastUpdateTime { get; set; }

        private Decoration _Decoration;
        public Decoration Decoration
        {
            get { return _Decoration; }
            set
            {
                // == on Decoration compares references unless that type overloads it, so a new
                // object with the same contents still counts as a change.
                if(_Decoration == value)
                    return;
                _Decoration = value;
                this.RaisePropertyChanged("Decoration", PropertyChanged);
            }
        }

        public bool Paused { get; set; }
    }
}
