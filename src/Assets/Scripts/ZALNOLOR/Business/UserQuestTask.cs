/*
 * Holds the progress Value for one quest task in a numbered Slot. QuestTaskId and Value notify
 * only when they change, while the ids and LastUpdateTime change silently.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserQuestTask : INotifyPropertyChanged
    {
        private int _QuestTaskId;
        private long _Value;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public QuestTask QuestTask { get; set; }

        public UserQuestTask()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserQuestTaskId { get; set; }

        /// <summary>
        /// Plain slot number with no notification.
        /// </summary>
        public int Slot { get; set; }

        public int QuestTaskId
        {
            get
            {
                return _QuestTaskId;
            }

            set
            {
                if (_QuestTaskId == value)
                {
                    return;
                }

                _QuestTaskId = value;
                this.RaisePropertyChanged("QuestTaskId", PropertyChanged);
            }
        }

        /// <summary>
        /// Long progress value. Equal writes, such as 100 then 100, are skipped, so only real
        /// progress raises an event.
        /// </summary>
        public long Value
        {
            get
            {
                return _Value;
            }

            set
            {
                if (_Value == value)
                {
                    return;
                }

                _Value = value;
                this.RaisePropertyChanged("Value", PropertyChanged);
            }
        }

        /// <summary>
        /// Silent timestamp. Updating Value does not touch it.
        /// </summary>
        public float LastUpdateTime { get; set; }
    }
}
