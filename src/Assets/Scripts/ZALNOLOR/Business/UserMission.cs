/*
 * Holds the player's state for one mission in a numbered Spot: share count, buy and sell prices,
 * an action and countdown, a pause flag, and the zone where the mission finished. Only ActionType
 * and ActionRemainTime notify listeners, and only on a real change. MissionSuccess is recomputed
 * from FinishZone on every read.
 */
using System.ComponentModel;
using UnityEngine;

namespace ZALNOLOR.Business
{
    public class UserMission : INotifyPropertyChanged
    {
        private string _ActionType;
        private int _ActionRemainTime;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public Mission Mission { get; set; }

        public UserMission()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserMissionId { get; set; }

        public int MissionId { get; set; }

        public int Spot { get; set; }

        /// <summary>
        /// Plain auto-properties. Prices are longs and change without notification.
        /// </summary>
        public int ResourceShareCount { get; set; }

        public long BuyPrice { get; set; }

        public long SellPrice { get; set; }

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

        /// <summary>
        /// Plain auto-property that drives MissionSuccess. Changing it raises no event for either
        /// property.
        /// </summary>
        public int FinishZone { get; set; }

        public bool MissionSuccess
        {
            // Success needs a zone above 2. FinishZone 3 gives true, while 2, 0 or any negative
            // value gives false.
            get { return FinishZone > 2; }
        }

        public float LastUpdateTime { get; set; }

        /// <summary>
        /// Stored flag only. Nothing in this class checks it before changing ActionRemainTime.
        /// </summary>
        public bool Paused { get; set; }

        /// <summary>
        /// Reference to the linked investment and decoration, held without notification.
        /// </summary>
        public PlayerInvestment Resource { get; set; }

        public Decoration Decoration { get; set; }
    }
}
