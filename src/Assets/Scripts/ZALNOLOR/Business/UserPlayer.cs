/*
 * Holds the player character's live state: name, character id, current action and countdown, tap
 * rate, a wake-up flag, the active skill, and ids used in quest transitions. Identity, action, tap
 * rate and wake-up values notify only on a real change. The earn, pop, bubble, buff, skill and
 * quest-henchman properties notify on every set, so repeating a value still reaches listeners.
 * PlayerActionType gathers the action strings used with ActionType.
 */
using System.ComponentModel;
using UnityEngine;

namespace ZALNOLOR.Business
{
    public class UserPlayer : INotifyPropertyChanged
    {
        private string _PlayerName;
        private int _PlayerCharacterId;
        private string _ActionType;
        private int _ActionRemainTime;
        /// <summary>
        /// Backing fields for properties that check for equality before notifying.
        /// </summary>
        private int _TapCountPerSecond;
        /// <summary>
        /// Backing fields for properties that notify on every assignment, including repeated
        /// values.
        /// </summary>
        private long _PopEarnCoin;
        private long _TriggerMassiveCoin;
        private int _TriggerEarnIntel;
        private int _TriggerPopIntel;
        private int _TriggerPopGem;
        private string _TriggerBubbleText;
        private bool _TriggerBuff;
        private int _ActiveSkillId;
        private int _QuestStartTransitionHenchmanId;
        private int _QuestReturnTransitionHenchmanId;
        private int _QuestReturnHenchmanId;

        /// <summary>
        /// Starts as true, unlike the other fields, which default to false or 0. The first
        /// assignment of true is therefore skipped by the guard and raises nothing.
        /// </summary>
        private bool _WakeUpFlag = true;

        public UserPlayer()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserPlayerId { get; set; }

        public string PlayerName
        {
            get
            {
                return _PlayerName;
            }

            set
            {
                // Compares names by string content. Equal text does not notify again.
                if (_PlayerName == value)
                {
                    return;
                }

                _PlayerName = value;
                this.RaisePropertyChanged("PlayerName", PropertyChanged);
            }
        }

        public int PlayerCharacterId
        {
            get
            {
                return _PlayerCharacterId;
            }

            set
            {
                if (_PlayerCharacterId == value)
                {
                    return;
                }

                _PlayerCharacterId = value;
                this.RaisePropertyChanged("PlayerCharacterId", PropertyChanged);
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
        /// Silent timestamp stored as a float.
        /// </summary>
        public float LastUpdateTime { get; set; }

        public int TapCountPerSecond
        {
            get
            {
                return _TapCountPerSecond;
            }

            set
            {
                // An equal count returns early. A steady rate such as 3 taps reported every second
                // notifies only once.
                if (_TapCountPerSecond == value)
                {
                    return;
                }

                _TapCountPerSecond = value;
                this.RaisePropertyChanged("TapCountPerSecond", PropertyChanged);
            }
        }

        public long PopEarnCoin
        {
            get
            {
                return _PopEarnCoin;
            }

            // There is no guard, so each assignment, even of an equal amount, notifies. Long
            // allows amounts beyond the int range.
            set
            {
                _PopEarnCoin = value;
                this.RaisePropertyChanged("PopEarnCoin", PropertyChanged);
            }
        }

        public long TriggerMassiveCoin
        {
            get
            {
                return _TriggerMassiveCoin;
            }

            // Same unguarded behaviour. A repeated amount still fires a second event.
            set
            {
                _TriggerMassiveCoin = value;
                this.RaisePropertyChanged("TriggerMassiveCoin", PropertyChanged);
            }
        }

        public int TriggerEarnIntel
        {
            get
            {
                return _TriggerEarnIntel;
            }

            set
            {
                _TriggerEarnIntel = value;
                this.RaisePropertyChanged("TriggerEarnIntel", PropertyChanged);
            }
        }

        public int TriggerPopIntel
        {
            get
            {
                return _TriggerPopIntel;
            }

            set
            {
                _TriggerPopIntel = value;
                this.RaisePropertyChanged("TriggerPopIntel", PropertyChanged);
            }
        }

        public int TriggerPopGem
        {
            get
            {
                return _TriggerPopGem;
            }

            set
            {
                _TriggerPopGem = value;
                this.RaisePropertyChanged("TriggerPopGem", PropertyChanged);
            }
        }

        public string TriggerBubbleText
        {
            get
            {
                return _TriggerBubbleText;
            }

            // Notifies on every set, including the same text or null, so a bubble can be shown
            // again with identical text.
            set
            {
                _TriggerBubbleText = value;
                this.RaisePropertyChanged("TriggerBubbleText", PropertyChanged);
            }
        }

        public bool TriggerBuff
        {
            get
            {
                return _TriggerBuff;
            }

            set
            {
                _TriggerBuff = value;
                this.RaisePropertyChanged("TriggerBuff", PropertyChanged);
            }
        }

        public bool WakeUpFlag
        {
            get
            {
                return _WakeUpFlag;
            }

            // Guarded, so toggling it to true and then true again notifies only once. Set it to
            // false and back to true to get a second event.
            set
            {
                if (_WakeUpFlag == value)
                {
                    return;
                }

                _WakeUpFlag = value;
                this.RaisePropertyChanged("WakeUpFlag", PropertyChanged);
            }
        }

        public int ActiveSkillId
        {
            get
            {
                return _ActiveSkillId;
            }

            // There is no equality guard. Reassigning the current skill id still notifies
            // listeners.
            set
            {
                _ActiveSkillId = value;
                this.RaisePropertyChanged("ActiveSkillId", PropertyChanged);
            }
        }

        /// <summary>
        /// The three quest henchman ids below are unguarded ints. Each assignment notifies, and 0
        /// is the default until one is set.
        /// </summary>
        public int QuestStartTransitionHenchmanId
        {
            get
            {
                return _QuestStartTransitionHenchmanId;
            }

            set
            {
                _QuestStartTransitionHenchmanId = value;
                this.RaisePropertyChanged("QuestStartTransitionHenchmanId", PropertyChanged);
            }
        }


        public int QuestReturnTransitionHenchmanId
        {
            get
            {
                return _QuestReturnTransitionHenchmanId;
            }

            set
            {
                _QuestReturnTransitionHenchmanId = value;
                this.RaisePropertyChanged("QuestReturnTransitionHenchmanId", PropertyChanged);
            }
        }

        public int QuestReturnHenchmanId
        {
            get
            {
                return _QuestReturnHenchmanId;
            }

            set
            {
                _QuestReturnHenchmanId = value;
                this.RaisePropertyChanged("QuestReturnHenchmanId", PropertyChanged);
            }
        }
    }

    /// <summary>
    /// String constants for action states. The value of Idle is the same text that UserHenchman's
    /// IsAvailable and CanSwitch search for.
    /// </summary>
    public class PlayerActionType
    {
        public const string Idle = "Idle";
        /// <summary>
        /// Values are compared as exact strings wherever == is used. A change in spelling here must
        /// match every place that checks ActionType.
        /// </summary>
        public const string DisableTransition = "DisableTransition";
        public const string Disabled = "Disabled";
        public const string DisableReturn = "DisableReturn";
    }
}
