/*
 * Holds the player's state for one skill: its level, the current and next upgrade records, an
 * action with its countdown, and a lock flag. Level, ActionType, ActionRemainTime and Locked
 * notify only on a real change. ToString prints just the skill id, which keeps log lines short.
 */
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Business
{
    public class UserPlayerSkill : INotifyPropertyChanged
    {
        private int _Level;
        private string _ActionType;
        private int _ActionRemainTime;
        private bool _Locked;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public PlayerSkill PlayerSkill { get; set; }
        /// <summary>
        /// Plain references with no notification. Changing Level does not move them to match.
        /// </summary>
        public PlayerSkillUpgrade CurrentPlayerSkillUpgrade { get; set; }
        public PlayerSkillUpgrade NextPlayerSkillUpgrade { get; set; }

        public UserPlayerSkill()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int PlayerSkillId { get; set; }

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

        /// <summary>
        /// Guarded flag. Locking an already locked skill raises nothing.
        /// </summary>
        public bool Locked
        {
            get
            {
                return _Locked;
            }

            set
            {
                if (_Locked == value)
                {
                    return;
                }

                _Locked = value;
                this.RaisePropertyChanged("Locked", PropertyChanged);
            }
        }

        /// <summary>
        /// Only PlayerSkillId appears in the output. For id 7 it returns "[UserPlayerSkill:
        /// PlayerSkillId=7]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[UserPlayerSkill: PlayerSkillId={0}]", PlayerSkillId);
        }
    }
}
