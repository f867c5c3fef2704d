/*
 * Records whether the bonus for one event has been collected. PropertyChanged is declared, but
 * every property is a plain auto-property, so changes raise nothing.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserEvent : INotifyPropertyChanged
    {

        // ///////////////////////////////////////////////////////////////////////////////////
        // Foreign keys

        public EventData EventData { get; set; }

        public UserEvent()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int EventId { get; set; }

        public bool BonusCollected { get; set; }
    }

}
