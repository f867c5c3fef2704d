/*
 * Binds one numbered Spot to a henchman, through the HenchmanId value and the UserHenchman
 * reference, plus a visibility flag and a buff trigger. HenchmanId and Show notify only on change,
 * while TriggerBuff notifies on every set. Setting HenchmanId does not update UserHenchman, so the
 * two can differ unless the caller sets both.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserHenchmanSpot : INotifyPropertyChanged
    {
        private int _HenchmanId;
        private bool _Show;

        /// <summary>
        /// Public field. Writing it directly skips the notification that the TriggerBuff property
        /// raises.
        /// </summary>
        public bool _TriggerBuff;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public UserHenchman UserHenchman { get; set; }

        public UserHenchmanSpot()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserHenchmanSpotId { get; set; }

        public int HenchmanId
        {
            get
            {
                return _HenchmanId;
            }

            set
            {
                if (_HenchmanId == value)
                {
                    return;
                }

                _HenchmanId = value;
                this.RaisePropertyChanged("HenchmanId", PropertyChanged);
            }
        }

        /// <summary>
        /// Plain auto-property. Changing the spot number raises no event.
        /// </summary>
        public int Spot { get; set; }

        public bool Show
        {
            get
            {
                return _Show;
            }

            set
            {
                if (_Show == value)
                {
                    return;
                }

                _Show = value;
                this.RaisePropertyChanged("Show", PropertyChanged);
            }
        }

        public bool TriggerBuff
        {
            get
            {
                return _TriggerBuff;
            }

            // There is no equality guard, so setting true twice fires two buff notifications.
            set
            {
                _TriggerBuff = value;
                this.RaisePropertyChanged("TriggerBuff", PropertyChanged);
            }
        }
    }
}
