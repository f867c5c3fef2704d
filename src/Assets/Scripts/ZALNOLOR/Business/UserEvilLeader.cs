/*
 * Tracks one entry, picked by Index, that holds a collected Amount alongside RequireAmount and
 * NextRequireAmount. It also holds the current action and its countdown. Amount, ActionType and
 * ActionRemainTime notify listeners only on a real change. The id, Index, requirements and
 * LastUpdateTime change silently.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserEvilLeader : INotifyPropertyChanged
    {
        /// <summary>
        /// Amount is a long, so counts beyond the int range fit without overflow.
        /// </summary>
        private long _Amount;
        private string _ActionType;
        private int _ActionRemainTime;

        public UserEvilLeader()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserEvilLeaderId { get; set; }

        public int Index { get; set; }

        public long RequireAmount { get; set; }

        public long Amount
        {
            get
            {
                return _Amount;
            }

            set
            {
                if (_Amount == value)
                {
                    return;
                }

                _Amount = value;
                this.RaisePropertyChanged("Amount", PropertyChanged);
            }
        }

        public string ActionType
        {
            get
            {
                return _ActionType;
            }

            set
            {
                // C# compares strings by content with ==. An equal string from another source
                // raises nothing, and null replacing null also returns early.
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

        /// <summary>
        /// Not linked to RequireAmount by any code here. Updating one leaves the other unchanged.
        /// </summary>
        public long NextRequireAmount { get; set; }

        public float LastUpdateTime { get; set; }
    }
}
