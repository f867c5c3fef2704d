/*
 * Defines the buff kinds as strings and a per-player buff record with a kind, remaining time and
 * strength. UserBuff raises PropertyChanged for BuffType, RemainTime and Amount only when the
 * value actually changes; the two timestamp floats change silently.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    using System.ComponentModel;
    public class BuffType
    {
        /// <summary>
        /// None is a real string value, so a record holding it is not the same as one whose
        /// BuffType is null.
        /// </summary>
        public const string None = "None";
        public const string MajorTrade = "MajorTrade";
        public const string CoinHold = "CoinHold";
        /// <summary>
        /// MajorTrade and AutoEarnCoin use the same strings as the MailType constants, so a
        /// comparison between the two classes' values matches.
        /// </summary>
        public const string AutoEarnCoin = "AutoEarnCoin";
    }
    public class UserBuff : INotifyPropertyChanged
    {
        public int UserBuffId { get; set; }
        // Buff 타입
        private string _BuffType;
        public string BuffType
        {
            get
            {
                return _BuffType;
            }
            set
            {
                // Strings are compared by value here, so assigning an equal string built elsewhere
                // raises nothing.
                if (this._BuffType != value)
                {
                    this._BuffType = value;
                    this.RaisePropertyChanged("BuffType", this.PropertyChanged);
                }
            }
        }

        
        private int _RemainTime;
        public int RemainTime
        {
            get
            {
                return _RemainTime;
            }
            set
            {
                if (this._RemainTime != value)
                {
                    this._RemainTime = value;
                    this.RaisePropertyChanged("RemainTime", this.PropertyChanged);
                }
            }
        }

        private float _Amount;
        public float Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                // Floats are compared exactly, so even a tiny rounding difference counts as a
                // change and notifies.
                if (this._Amount != value)
                {
                    this._Amount = value;
                    this.RaisePropertyChanged("Amount", this.PropertyChanged);
                }
            }
        }
        public float LastUpdateTime { get; set; }
        /// <summary>
        /// LastCoinHoldTime is kept apart from LastUpdateTime, and neither raises an event when
        /// written.
        /// </summary>
        public float LastCoinHoldTime { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
