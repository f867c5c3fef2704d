/*
 * Holds one numbered quest slot: the quest or dynamic quest placed in it, the henchman assigned,
 * its task list, and an action with a countdown. QuestId, DynamicQuestId, ActionType and
 * ActionRemainTime notify only on a real change. The references, HenchmanId and LastUpdateTime
 * change silently.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserQuestSlot : INotifyPropertyChanged
    {
        private int _QuestId;
        private int _DynamicQuestId;
        private string _ActionType;
        private int _ActionRemainTime;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public QuestSlot QuestSlot { get; set; }
        public Quest Quest { get; set; }
        /// <summary>
        /// Both quest references sit side by side. Changing QuestId or DynamicQuestId does not
        /// update Quest, DynamicQuest or each other.
        /// </summary>
        public DynamicQuest DynamicQuest { get; set; }

        public UserHenchman UserHenchman { get; set; }
        /// <summary>
        /// Not created by the constructor, so it stays null until assigned. Code that enumerates it
        /// must set it first.
        /// </summary>
        public List<UserQuestTask> UserQuestTaskList { get; set; }

        public UserQuestSlot()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int Slot { get; set; }

        public int QuestId
        {
            get
            {
                return _QuestId;
            }

            set
            {
                // Guarded. Setting 0 on a slot whose QuestId is already 0 raises nothing.
                if (_QuestId == value)
                {
                    return;
                }

                _QuestId = value;
                this.RaisePropertyChanged("QuestId", PropertyChanged);
            }
        }

        public int DynamicQuestId
        {
            get
            {
                return _DynamicQuestId;
            }

            set
            {
                if (_DynamicQuestId == value)
                {
                    return;
                }

                _DynamicQuestId = value;
                this.RaisePropertyChanged("DynamicQuestId", PropertyChanged);
            }
        }

        /// <summary>
        /// Plain auto-property. Assigning a henchman to the slot by id notifies no one and does not
        /// set UserHenchman.
        /// </summary>
        public int HenchmanId { get; set; }

        public string ActionType
        {
            get
            {
                return _ActionType;
            }

            set
            {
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
        public float LastUpdateTime { get; set; }
    }
}
