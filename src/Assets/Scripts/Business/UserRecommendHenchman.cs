/*
 * Holds a user's record that ties a henchman id and Henchman object to an action type and a
 * remaining-time count. Four properties notify listeners when they change: HenchmanId, ActionType,
 * ActionRemainTime and Henchman. Each of their setters compares the new value with the stored one
 * and returns early on a match, so repeated assignments raise nothing. UserRecommendHenchmanId,
 * LastUpdateTime and Paused are plain auto-properties, and their changes are never announced.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserRecommendHenchman: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserRecommendHenchmanId { get; set; }

        private int _HenchmanId;
        public int HenchmanId
        {
            get { return _HenchmanId; }
            set
            {
                // This guard stops a same-value write from notifying; without it, every binding
                // would refresh on each assignment, even when nothing changed.
                if(_HenchmanId == value)
                {
                    return;
                }
                _HenchmanId = value;
                this.RaisePropertyChanged("HenchmanId", PropertyChanged);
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

        public float LastUpdateTime { get; set; }

        private Henchman _Henchman;
        public Henchman Henchman
        {
            get { return _Henchman; }
            set
            {
                // == on Henchman is reference equality unless that type overloads the operator, so
                // assigning a different but equal object still notifies.
                if(_Henchman == value)
                    return;
                _Henchman = value;
                this.RaisePropertyChanged("Henchman", PropertyChanged);
            }
        }

        public bool Paused { get; set; }
    }
}
