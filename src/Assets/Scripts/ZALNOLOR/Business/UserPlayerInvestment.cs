/*
 * Holds the player's position and price state for one investment: share count, buy price, current
 * price, four chart prices, a pattern with its remaining count, a refresh countdown, an unlock
 * flag and a linked news id. Most numeric properties notify only on a real change, while
 * CurrentPrice notifies on every set. The ChartPrice values, LastUpdateTime and StepLogCount
 * change silently.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserPlayerInvestment : INotifyPropertyChanged
    {
        private int _ShareCount;
        private float _BuyPrice;
        private float _CurrentPrice;
        private int _RemainRefreshTime;
        private int _CurrentPattern;
        private int _RemainPatternCount;
        private bool _Unlocked;
        private int _NewsId;

        /// <summary>
        /// Created with each instance, so it starts empty rather than null. It is a public field,
        /// and editing its entries raises no notification.
        /// </summary>
        public Dictionary<int, int> StepLogCount = new Dictionary<int, int>();

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public PlayerInvestment PlayerInvestment { get; set; }
        /// <summary>
        /// Navigation references set by outside code. Changing CurrentPattern or NewsId does not
        /// update them.
        /// </summary>
        public PlayerInvestmentPattern PlayerInvestmentPattern { get; set; }
        public News News { get; set; }

        public UserPlayerInvestment()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserPlayerInvestmentId { get; set; }

        public int InvestmentId { get; set; }

        public int ShareCount
        {
            get
            {
                return _ShareCount;
            }

            set
            {
                if (_ShareCount == value)
                {
                    return;
                }

                _ShareCount = value;
                this.RaisePropertyChanged("ShareCount", PropertyChanged);
            }
        }

        public float BuyPrice
        {
            get
            {
                return _BuyPrice;
            }

            set
            {
                // Float equality is exact. 1.5 replaced by 1.5 is skipped, but any tiny difference
                // from rounding counts as a change and notifies.
                if (_BuyPrice == value)
                {
                    return;
                }

                _BuyPrice = value;
                this.RaisePropertyChanged("BuyPrice", PropertyChanged);
            }
        }

        /// <summary>
        /// Four separate price slots with no notification and no link to CurrentPrice. Updating
        /// CurrentPrice leaves them as they were.
        /// </summary>
        public float ChartPrice1 { get; set; }

        public float ChartPrice2 { get; set; }

        public float ChartPrice3 { get; set; }

        public float ChartPrice4 { get; set; }

        public float CurrentPrice
        {
            get
            {
                return _CurrentPrice;
            }

            // There is no guard, so every price update notifies, even when the price is unchanged.
            set
            {
                _CurrentPrice = value;
                this.RaisePropertyChanged("CurrentPrice", PropertyChanged);
            }
        }

        public int RemainRefreshTime
        {
            get
            {
                return _RemainRefreshTime;
            }

            set
            {
                // Guarded. Setting the countdown to the same value, such as 0 twice, raises one
                // event.
                if (_RemainRefreshTime == value)
                {
                    return;
                }

                _RemainRefreshTime = value;
                this.RaisePropertyChanged("RemainRefreshTime", PropertyChanged);
            }
        }

        public int CurrentPattern
        {
            get
            {
                return _CurrentPattern;
            }

            set
            {
                if (_CurrentPattern == value)
                {
                    return;
                }

                _CurrentPattern = value;
                this.RaisePropertyChanged("CurrentPattern", PropertyChanged);
            }
        }

        /// <summary>
        /// Guarded int with no lower bound enforced here, so negative values are accepted.
        /// </summary>
        public int RemainPatternCount
        {
            get
            {
                return _RemainPatternCount;
            }

            set
            {
                if (_RemainPatternCount == value)
                {
                    return;
                }

                _RemainPatternCount = value;
                this.RaisePropertyChanged("RemainPatternCount", PropertyChanged);
            }
        }

        public bool Unlocked
        {
            get
            {
                return _Unlocked;
            }

            set
            {
                if (_Unlocked == value)
                {
                    return;
                }

                _Unlocked = value;
                this.RaisePropertyChanged("Unlocked", PropertyChanged);
            }
        }

        /// <summary>
        /// The stored id changes on its own. The News reference above is not reloaded when it
        /// changes.
        /// </summary>
        public int NewsId
        {
            get
            {
                return _NewsId;
            }

            set
            {
                if (_NewsId == value)
                {
                    return;
                }

                _NewsId = value;
                this.RaisePropertyChanged("NewsId", PropertyChanged);
            }
        }

        public float LastUpdateTime { get; set; }
    }
}
