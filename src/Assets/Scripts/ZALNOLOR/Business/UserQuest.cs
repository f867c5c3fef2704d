/*
 * Holds one quest's assignment to a henchman, with its action and countdown. ActionType and
 * ActionRemainTime notify only on a real change. QuestId, HenchmanId, the references and
 * LastUpdateTime change silently.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserQuest : INotifyPropertyChanged
    {
        private string _ActionType;
        private int _ActionRemainTime;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public UserHenchman UserHenchman { get; set; }
        /// <summary>
        /// Reference to the quest record. Setting QuestId does not update it, and setting
        /// HenchmanId does not update UserHenchman.
        /// </summary>
        public Quest Quest { get; set; }

        public UserQuest()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int QuestId { get; set; }

        public int HenchmanId { get; set; }

        public string ActionType
        {
            get
            {
                return _ActionType;
            }

            set
            {
                // Compared by string content. An equal action text returns early without an event.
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
        /// Silent float timestamp. It is not updated by the setters above.
        /// </summary>
        public float LastUpdateTime { get; set; }
    }
}
