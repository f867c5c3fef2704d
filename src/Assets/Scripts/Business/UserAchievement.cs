/*
 * Tracks a player's progress on one achievement and tells listeners when Rating or Amount changes.
 * Both setters compare first, so assigning the value already held raises nothing;
 * UserAchievementId, AchievementType and Achievement change without any notice.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    using System.ComponentModel;

    public class UserAchievement : INotifyPropertyChanged
    {
        public int UserAchievementId { get; set; }
        public string AchievementType { get; set; }
        private int _Rating;
        public int Rating
        {
            get
            {
                return _Rating;
            }
            set
            {
                if (this._Rating != value)
                {
                    this._Rating = value;
                    this.RaisePropertyChanged("Rating", this.PropertyChanged);
                }
            }
        }
        private long _Amount;
        public long Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                if (this._Amount != value)
                {
                    this._Amount = value;
                    this.RaisePropertyChanged("Amount", this.PropertyChanged);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set without a change event, so listeners are not told when the linked definition is
        /// attached or replaced.
        /// </summary>
        public Achievement Achievement { get; set; }
    }
}
