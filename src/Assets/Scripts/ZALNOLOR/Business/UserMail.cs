/*
 * Holds the player's copy of one mail: the linked Mail, an amount, an action with its countdown,
 * and whether ads were watched. ActionType, ActionRemainTime and AdsWatched notify only when their
 * value changes. The ids, Amount and LastUpdateTime change without notice.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserMail : INotifyPropertyChanged
    {
        private string _ActionType;
        private int _ActionRemainTime;
        /// <summary>
        /// Public backing field. Assigning it directly bypasses the change check and the
        /// PropertyChanged event that AdsWatched raises.
        /// </summary>
        public bool _AdsWatched;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public Mail Mail { get; set; }

        public UserMail()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserMailId { get; set; }

        public int MailId { get; set; }

        /// <summary>
        /// Plain auto-property, so listeners are not told when the amount changes.
        /// </summary>
        public long Amount { get; set; }

        public string ActionType
        {
            get
            {
                return _ActionType;
            }

            set
            {
                // String comparison is by content. Re-setting the same action text raises nothing.
                if (_ActionType == value)
                {
                    return;
                }

                _ActionType = value;
                this.RaisePropertyChanged("ActionType", PropertyChanged);
            }
        }

        public int ActionRemainTime
        {
            get
            {
                return _ActionRemainTime;
            }

            set
            {
                if (_ActionRemainTime == value)
                {
                    return;
                }

                _ActionRemainTime = value;
                this.RaisePropertyChanged("ActionRemainTime", PropertyChanged);
            }
        }

        // ads 
        public bool AdsWatched
        {
            get
            {
                return _AdsWatched;
            }

            // Guarded like the other state properties. Setting true while already true raises no
            // second event.
            set
            {
                if (_AdsWatched == value)
                {
                    return;
                }

                _AdsWatched = value;
                this.RaisePropertyChanged("AdsWatched", PropertyChanged);
            }
        }

        public float LastUpdateTime { get; set; }
    }
}
