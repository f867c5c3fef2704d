/*
 * Holds one henchman's per-player state: level, skill, earning timers, action, health, ownership
 * and one-shot triggers. It also decides which henchmen may take or switch tasks, and supplies a
 * sort order for lists of them. Level, timers, action, health, IsOwned and IsNew notify only on a
 * real change. The Trigger, combat and NextHenchmanUpgrade properties notify on every assignment,
 * so equal repeated values still reach listeners. IsAvailable and CanSwitch are computed from the
 * ActionType string each time they are read. DescendingSort returns a comparer that orders by the
 * linked Henchman's Rank, highest first, then by lower HenchmanId.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace ZALNOLOR.Business
{
    public class UserHenchman : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for properties guarded by an equality check. Reassigning the current
        /// value leaves listeners untouched.
        /// </summary>
        private int _Level;
        private int _SkillLevel;
        private int _EarnCoinRemainTime;
        private int _EarnIntelRemainTime;
        private int _EarnGemRemainTime;
        private string _ActionType;
        private int _ActionRemainTime;
        private int _CurrentHealth;
        private bool _IsOwned;
        private bool _IsNew;
        private HenchmanUpgrade _NextHenchmanUpgrade;

        /// <summary>
        /// Backing fields for the trigger and combat properties. Their setters have no equality
        /// guard, so every write produces an event.
        /// </summary>
        private int _TriggerEarnCoin;
        private int _TriggerEarnIntel;
        private int _TriggerPopIntel;
        private int _TriggerPopGem;
        private string _TriggerBubbleText;
        private bool _TriggerAttack;
        private int _CombatDamage;
        private bool _IsCriticalDamage;

        /// <summary>
        /// Public fields rather than properties. Assigning them raises no PropertyChanged, and
        /// nothing here keeps them matched to SkillLevel.
        /// </summary>
        public HenchmanSkill HenchmanSkill;
        public HenchmanSkillLevel HenchmanSkillLevel;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public Henchman Henchman { get; set; }
        /// <summary>
        /// Plain navigation property with no notification. It sits next to NextHenchmanUpgrade,
        /// which does notify on every set.
        /// </summary>
        public HenchmanUpgrade CurrentHenchmanUpgrade { get; set; }

        public UserHenchman()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int HenchmanId { get; set; }

        public int Level
        {
            get
            {
                return _Level;
            }

            set
            {
                if (_Level == value)
                {
                    return;
                }

                _Level = value;
                this.RaisePropertyChanged("Level", PropertyChanged);
            }
        }

        public int SkillLevel
        {
            get
            {
                return _SkillLevel;
            }

            set
            {
                if (_SkillLevel == value)
                {
                    return;
                }

                _SkillLevel = value;
                this.RaisePropertyChanged("SkillLevel", PropertyChanged);
            }
        }

        public int EarnCoinRemainTime
        {
            get
            {
                return _EarnCoinRemainTime;
            }

            set
            {
                if (_EarnCoinRemainTime == value)
                {
                    return;
                }

                _EarnCoinRemainTime = value;
                this.RaisePropertyChanged("EarnCoinRemainTime", PropertyChanged);
            }
        }

        public int EarnIntelRemainTime
        {
            get
            {
                return _EarnIntelRemainTime;
            }

            set
            {
                if (_EarnIntelRemainTime == value)
                {
                    return;
                }

                _EarnIntelRemainTime = value;
                this.RaisePropertyChanged("EarnIntelRemainTime", PropertyChanged);
            }
        }

        public int EarnGemRemainTime
        {
            get
            {
                return _EarnGemRemainTime;
            }

            set
            {
                if (_EarnGemRemainTime == value)
                {
                    return;
                }

                _EarnGemRemainTime = value;
                this.RaisePropertyChanged("EarnGemRemainTime", PropertyChanged);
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

        public int CurrentHealth
        {
            get
            {
                return _CurrentHealth;
            }

            set
            {
                if (_CurrentHealth == value)
                {
                    return;
                }

                _CurrentHealth = value;
                this.RaisePropertyChanged("CurrentHealth", PropertyChanged);
            }
        }

        /// <summary>
        /// Not checked against CurrentHealth. Nothing here stops CurrentHealth from exceeding it or
        /// dropping below zero.
        /// </summary>
        public int TotalHealth { get; set; }

        public bool IsOwned
        {
            get
            {
                return _IsOwned;
            }

            set
            {
                if (_IsOwned == value)
                {
                    return;
                }

                _IsOwned = value;
                this.RaisePropertyChanged("IsOwned", PropertyChanged);
            }
        }

        public bool IsNew
        {
            get
            {
                return _IsNew;
            }

            set
            {
                if (_IsNew == value)
                {
                    return;
                }

                _IsNew = value;
                this.RaisePropertyChanged("IsNew", PropertyChanged);
            }
        }

        /// <summary>
        /// Three separate timestamps, each silent on change. Updating one leaves the others as they
        /// were.
        /// </summary>
        public float LastUpdateTime { get; set; }
        public float LastUpdateFrenzyTime { get; set; }
        public float LastUpdateFightTime { get; set; }

        public HenchmanUpgrade NextHenchmanUpgrade
        {
            get
            {
                return _NextHenchmanUpgrade;
            }

            // No equality guard. Assigning the same upgrade object again still notifies, which
            // lets listeners refresh an upgrade display on demand.
            set
            {
                _NextHenchmanUpgrade = value;
                this.RaisePropertyChanged("NextHenchmanUpgrade", PropertyChanged);
            }
        }

        public int TriggerEarnCoin
        {
            get
            {
                return _TriggerEarnCoin;
            }

            // Every write notifies. Setting 5 and then 5 again raises two events, one per trigger.
            set
            {
                _TriggerEarnCoin = value;
                this.RaisePropertyChanged("TriggerEarnCoin", PropertyChanged);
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

            set
            {
                _TriggerBubbleText = value;
                this.RaisePropertyChanged("TriggerBubbleText", PropertyChanged);
            }
        }

        public bool TriggerAttack
        {
            get
            {
                return _TriggerAttack;
            }

            // Because there is no guard, setting true while already true still raises an event.
            // Each assignment can therefore start one attack notification.
            set
            {
                _TriggerAttack = value;
                this.RaisePropertyChanged("TriggerAttack", PropertyChanged);
            }
        }

        public int CombatDamage
        {
            get
            {
                return _CombatDamage;
            }

            // Notifies as soon as it is written. A listener that reads IsCriticalDamage in
            // response sees the flag's value at that moment, so set IsCriticalDamage first if both
            // must arrive together.
            set
            {
                _CombatDamage = value;
                this.RaisePropertyChanged("CombatDamage", PropertyChanged);
            }
        }

        public bool IsCriticalDamage
        {
            get
            {
                return _IsCriticalDamage;
            }

            set
            {
                _IsCriticalDamage = value;
                this.RaisePropertyChanged("IsCriticalDamage", PropertyChanged);
            }
        }

        // 空闲状态才可以接取任务
        public bool IsAvailable
        {
            // Contains is a substring test, so any ActionType that includes "Idle" anywhere counts
            // as available. ActionType must be non-null before this is read, or the call throws
            // NullReferenceException.
            get {
                return this.ActionType.Contains("Idle");
            }
        }

        // 可以进行任务转换的状态
        public bool CanSwitch
        {
            // Same non-null requirement on ActionType. "Idle" and "Quest" match as substrings,
            // while "Wounded" must match exactly, so a longer string containing "Wounded" fails
            // that test.
            get {
                return this.ActionType.Contains("Idle") || this.ActionType.Contains("Quest") || this.ActionType == "Wounded";
            }
        }

        /// <summary>
        /// A new comparer is created on each call. It carries no state, so any instance sorts the
        /// same way.
        /// </summary>
        public static IComparer<UserHenchman> DescendingSort()
        {
            return new UserHenchmanDescendingSort();
        }
    }

    /// <summary>
    /// Comparer for sorting by Rank, highest first, then by ascending HenchmanId. Both arguments
    /// and their Henchman must be non-null.
    /// </summary>
    public class UserHenchmanDescendingSort : IComparer<UserHenchman>
    {
        public int Compare(UserHenchman userHenchman1, UserHenchman userHenchman2)
        {
            // Higher rank comes first. Rank 5 against rank 3 returns -1.
            if (userHenchman1.Henchman.Rank > userHenchman2.Henchman.Rank)
            {
                return -1;
            }
            else if ((userHenchman1.Henchman.Rank == userHenchman2.Henchman.Rank) && (userHenchman1.Henchman.HenchmanId < userHenchman2.Henchman.HenchmanId))
            {
                // On equal rank, the lower id comes first. Two rank-3 entries with ids 2 and 7
                // return -1, and swapping them returns 1 below.
                return -1;
            }
            else if ((userHenchman1.Henchman.Rank == userHenchman2.Henchman.Rank) && (userHenchman1.Henchman.HenchmanId > userHenchman2.Henchman.HenchmanId))
            {
                return 1;
            }
            else if (userHenchman1.Henchman.Rank < userHenchman2.Henchman.Rank)
            {
                // Lower rank goes after. Rank 2 against rank 4 returns 1.
                return 1;
            } else {
                // Reached only when both rank and id are equal, so the two entries sort as equal.
                return 0;
            }
        }
    }
}
