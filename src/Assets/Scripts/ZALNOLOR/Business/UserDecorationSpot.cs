/*
 * Holds the player's state for one decoration spot as an object that listeners can observe through
 * PropertyChanged. DecorationId, Show and EarnCurrencyRemainTime raise the event only when their
 * value really changes. The Trigger properties raise it on every assignment, so a repeated amount
 * still reaches listeners. Decoration, DecorationType, LastUpdateTime and CanRemove are plain
 * auto-properties and change without any notification.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserDecorationSpot : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties. Inside this class only their properties
        /// write them, so the change check and the event always stay together.
        /// </summary>
        private int _DecorationId;
        private bool _Show;
        private int _EarnCurrencyRemainTime;
        private int _TriggerEarnCoin;
        private int _TriggerEarnIntel;
        private int _TriggerPopGem;

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public Decoration Decoration { get; set; }

        public UserDecorationSpot()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserDecorationSpotId { get; set; }

        public int DecorationId
        {
            get
            {
                return _DecorationId;
            }

            set
            {
                // An equal value returns early. Assigning 4 and then 4 again raises one event, not
                // two.
                if (_DecorationId == value)
                {
                    return;
                }

                _DecorationId = value;
                // The property name is passed to RaisePropertyChanged as a string literal. A
                // listener filtering on "DecorationId" depends on this text matching, so renaming
                // the property means updating the literal too.
                this.RaisePropertyChanged("DecorationId", PropertyChanged);
            }
        }

        /// <summary>
        /// Plain auto-property. Changing it raises no event.
        /// </summary>
        public string DecorationType { get; set; }

        public bool Show
        {
            get
            {
                return _Show;
            }

            set
            {
                if (_Show == value)
                {
                    return;
                }

                _Show = value;
                this.RaisePropertyChanged("Show", PropertyChanged);
            }
        }


        public int EarnCurrencyRemainTime
        {
            get
            {
                return _EarnCurrencyRemainTime;
            }

            set
            {
                if (_EarnCurrencyRemainTime == value)
                {
                    return;
                }

                _EarnCurrencyRemainTime = value;
                this.RaisePropertyChanged("EarnCurrencyRemainTime", PropertyChanged);
            }
        }

        /// <summary>
        /// Stored without notification. Nothing in this class reads or updates it, so its value is
        /// whatever the last writer set.
        /// </summary>
        public float LastUpdateTime { get; set; }

        public int TriggerEarnCoin
        {
            get
            {
                return _TriggerEarnCoin;
            }

            // There is no equality check here. Assigning 10 twice raises two events, so each
            // assignment acts as its own trigger even when the amount repeats.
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

        /// <summary>
        /// Plain flag with no notification. Listeners bound to PropertyChanged will not see it
        /// change.
        /// </summary>
        public bool CanRemove { get; set; }
    }
}
