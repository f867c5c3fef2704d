/*
 * Records one published news item for the player, with the game time of publication and ids for a
 * henchman, an investment and a decoration. All properties are plain, so changes raise no
 * PropertyChanged event.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserNewsRecord : INotifyPropertyChanged
    {
        public News News { get; set; }

        public UserNewsRecord()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserNewsRecordId { get; set; }

        public int NewsId { get; set; }

        /// <summary>
        /// Kept as a float game time, not a system date.
        /// </summary>
        public float PublishGameTime { get; set; }

        public int HenchmanId { get; set; }

        public int InvestmentId { get; set; }

        public long InvestmentAmount { get; set; }

        public int DecorationId { get; set; }
    }
}
