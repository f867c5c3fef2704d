/*
 * Tracks a player's progress on one decoration: how many blueprints are collected and whether it
 * is owned. BlueprintCount and IsOwned notify only on a real change, and nothing here links them,
 * so reaching any count does not set IsOwned by itself.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    using System.ComponentModel;

    public class UserDecoration : INotifyPropertyChanged
    {
        public int DecorationId { get; set; }
        private int _BlueprintCount;
        public int BlueprintCount
        {
            get
            {
                return _BlueprintCount;
            }
            set
            {
                if (this._BlueprintCount != value)
                {
                    this._BlueprintCount = value;
                    this.RaisePropertyChanged("BlueprintCount", this.PropertyChanged);
                }
            }
        }

        private bool _IsOwned;
        public bool IsOwned
        {
            get
            {
                return _IsOwned;
            }
            set
            {
                if (this._IsOwned != value)
                {
                    this._IsOwned = value;
                    this.RaisePropertyChanged("IsOwned", this.PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Raises no event when written.
        /// </summary>
        public float LastUpdateTime { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set without a change notice, so listeners are not told when the linked definition is
        /// attached.
        /// </summary>
        public Decoration Decoration { get; set; }
    }
}
