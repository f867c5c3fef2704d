/*
 * Holds the live state of one agent: which agent it is, its action state and timer, its health,
 * its attack range and its latest attack trigger, damage and critical flag. Most setters raise
 * PropertyChanged only on a real change, but TriggerAttack, CombatDamage and IsCriticalDamage
 * raise it on every assignment. Total health, attack range and the two timestamps change silently.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    using System.ComponentModel;

    public class UserAgent : INotifyPropertyChanged
    {
        public int UserAgentId { get; set; }
        private int _AgentId;
        public int AgentId
        {
            get
            {
                return _AgentId;
            }
            set
            {
                if (this._AgentId != value)
                {
                    this._AgentId = value;
                    this.RaisePropertyChanged("AgentId", this.PropertyChanged);
                }
            }
        }
        /// <summary>
        /// ActionType is a free string; no constants for it appear in this class.
        /// </summary>
        private string _ActionType;
        public string ActionType
        {
            get
            {
                return _ActionType;
            }
            set
            {
                if (this._ActionType != value)
                {
                    this._ActionType = value;
                    this.RaisePropertyChanged("ActionType", this.PropertyChanged);
                }
            }
        }
        private int _ActionRemainTime;
        public int ActionRemainTime
        {
            get
            {
                return _ActionRemainTime;
            }
            set
            {
                if (this._ActionRemainTime != value)
                {
                    this._ActionRemainTime = value;
                    this.RaisePropertyChanged("ActionRemainTime", this.PropertyChanged);
                }
            }
        }
        /// <summary>
        /// Nothing here keeps CurrentHealth between 0 and TotalHealth, and TotalHealth itself
        /// raises no event, so a listener sees health drops but not a changed maximum.
        /// </summary>
        private int _CurrentHealth;
        public int CurrentHealth
        {
            get
            {
                return _CurrentHealth;
            }
            set
            {
                if (this._CurrentHealth != value)
                {
                    this._CurrentHealth = value;
                    this.RaisePropertyChanged("CurrentHealth", this.PropertyChanged);
                }
            }
        }
        public int TotalHealth { get; set; }
        // 공격력 계산의 용이성을 위해 저장해둠
        public int CombatMin { get; set; }
        public int CombatMax { get; set; }
        /// <summary>
        /// Both timestamps are floats that raise no event when written.
        /// </summary>
        public float LastUpdateTime { get; set; }
        public float LastUpdateFightTime { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private Agent _Agent;
        public Agent Agent
        {
            get
            {
                return _Agent;
            }
            set
            {
                if (this._Agent != value)
                {
                    this._Agent = value;
                    this.RaisePropertyChanged("Agent", this.PropertyChanged);
                }
            }
        }
        private bool _TriggerAttack;
        public bool TriggerAttack
        {
            get
            {
                return _TriggerAttack;
            }
            set
            {
                // No equality check, so setting true twice in a row notifies twice; each
                // assignment reaches listeners as its own signal.
                this._TriggerAttack = value;
                this.RaisePropertyChanged("TriggerAttack", this.PropertyChanged);
            }
        }
        private int _CombatDamage;
        public int CombatDamage
        {
            get
            {
                return _CombatDamage;
            }
            set
            {
                // Two hits of equal size each notify, because the value is never compared with the
                // old one.
                this._CombatDamage = value;
                this.RaisePropertyChanged("CombatDamage", this.PropertyChanged);
            }
        }
        private bool _IsCriticalDamage;
        public bool IsCriticalDamage
        {
            get
            {
                return _IsCriticalDamage;
            }
            set
            {
                // A listener reacting to any of these three reads whatever the other two hold at
                // that moment, so the order in which they are assigned decides what it sees.
                this._IsCriticalDamage = value;
                this.RaisePropertyChanged("IsCriticalDamage", this.PropertyChanged);
            }
        }
    }
}
