/*
 * Holds one player's saved state: four currency balances, several remaining-time counters, launch
 * and sign-out times, gacha and tap counters, and the current missions, news and fighting
 * henchman. Balances, OfflineVaultCoin, FightingHenchman and HasAchievementReward notify only on a
 * real change, while StartMission, FinishMission and CurrentNewsRecord notify on every assignment.
 * Plain auto-properties never notify, so listeners only hear about those named here.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    using System;
    using System.ComponentModel;
    using UnityEngine;

    public class UserData : INotifyPropertyChanged
    {
        public int UserId { get; set; }
        private long _UserCoin;
        /// <summary>
        /// Balances are longs, so totals above 2,147,483,647 fit, and nothing here stops a negative
        /// value. Setting UserCoin from 500 to 500 raises nothing; from 500 to 750 it raises one
        /// event named "UserCoin".
        /// </summary>
        public long UserCoin
        {
            get
            {
                return _UserCoin;
            }
            set
            {
                if (this._UserCoin != value)
                {
                    this._UserCoin = value;
                    this.RaisePropertyChanged("UserCoin", this.PropertyChanged);
                }
            }
        }
        private long _UserGem;
        public long UserGem
        {
            get
            {
                return _UserGem;
            }
            set
            {
                if (this._UserGem != value)
                {
                    this._UserGem = value;
                    this.RaisePropertyChanged("UserGem", this.PropertyChanged);
                }
            }
        }
        private long _UserIntel;
        public long UserIntel
        {
            get
            {
                return _UserIntel;
            }
            set
            {
                if (this._UserIntel != value)
                {
                    this._UserIntel = value;
                    this.RaisePropertyChanged("UserIntel", this.PropertyChanged);
                }
            }
        }
        private long _UserPhaseToken;
        public long UserPhaseToken
        {
            get
            {
                return _UserPhaseToken;
            }
            set
            {
                if (this._UserPhaseToken != value)
                {
                    this._UserPhaseToken = value;
                    this.RaisePropertyChanged("UserPhaseToken", this.PropertyChanged);
                }
            }
        }
        public bool Inited { get; set; }
        /// <summary>
        /// LaunchTime and SignOutTime are DateTime values, while GameTime and LastUpdateTime are
        /// floats, so the two kinds of time are held in separate fields.
        /// </summary>
        public DateTime LaunchTime { get; set; }
        public string LaunchVersion { get; set; }
        public float GameTime { get; set; } // 초 단위
        public DateTime SignOutTime { get; set; }
        public int StartMissionRemainTime { get; set; } // 초 단위
        public int FinishMissionRemainTime { get; set; }
        public int NewsRemainTime { get; set; }
        public int HenchmanSleepRemainTime { get; set; }
        public int AdsGemRemainTime { get; set; }
        /// <summary>
        /// Behaves like the balances: a long that notifies only when the stored value differs.
        /// </summary>
        private long _OfflineVaultCoin;
        public long OfflineVaultCoin
        {
            get
            {
                return _OfflineVaultCoin;
            }
            set
            {
                if (this._OfflineVaultCoin != value)
                {
                    this._OfflineVaultCoin = value;
                    this.RaisePropertyChanged("OfflineVaultCoin", this.PropertyChanged);
                }
            }
        }
        // 다음 4급 확률을 위한 값
        public int GemGachaRank4Count { get; set; }
        public int EventGachaDuplicateCount { get; set; }
        public int WakeUpHenchmanRemainTime { get; set; }
        // 기타
        public float LastUpdateTime { get; set; }
        /// <summary>
        /// No equality check: assigning the same UserMission object again still raises
        /// StartMission, so reassigning it makes listeners re-read it after its contents change.
        /// </summary>
        private UserMission _StartMission;
        public UserMission StartMission
        {
            get
            {
                return _StartMission;
            }
            set
            {
                _StartMission = value;
                this.RaisePropertyChanged("StartMission", this.PropertyChanged);
            }
        }
        /// <summary>
        /// Same rule as StartMission: every assignment notifies, even with the object already held.
        /// </summary>
        private UserMission _FinishMission;
        public UserMission FinishMission
        {
            get
            {
                return _FinishMission;
            }
            set
            {
                _FinishMission = value;
                this.RaisePropertyChanged("FinishMission", this.PropertyChanged);
            }
        }
        // 싸우고 있는 부하 null 값 부하 기상중
        private UserHenchman _FightingHenchman;
        /// <summary>
        /// Only a value that != reports as different fires, so setting the same henchman again is
        /// silent.
        /// </summary>
        public UserHenchman FightingHenchman
        {
            get
            {
                return _FightingHenchman;
            }
            set
            {
                if (this._FightingHenchman != value)
                {
                    this._FightingHenchman = value;
                    this.RaisePropertyChanged("FightingHenchman", this.PropertyChanged);
                }
            }
        }

        private UserNewsRecord _CurrentNewsRecord;
        /// <summary>
        /// Every assignment notifies, like the mission slots, so reassigning the same record still
        /// refreshes listeners.
        /// </summary>
        public UserNewsRecord CurrentNewsRecord
        {
            get
            {
                return _CurrentNewsRecord;
            }
            set
            {
                _CurrentNewsRecord = value;
                this.RaisePropertyChanged("CurrentNewsRecord", this.PropertyChanged);
            }
        }
        // 인텔 보상
        public int CurrentIntelTapCount { get; set; }
        /// <summary>
        /// The current and reward tap counts are plain ints that raise no events; nothing here
        /// compares them.
        /// </summary>
        public int RewardIntelTapCount { get; set; }

        /// <summary>
        /// The gem pair mirrors the intel pair above and also changes silently.
        /// </summary>
        public int CurrentGemTapCount { get; set; }
        public int RewardGemTapCount { get; set; }
        private bool _HasAchievementReward;
        public bool HasAchievementReward
        {
            get
            {
                return _HasAchievementReward;
            }
            set
            {
                // Fires only when the flag flips, so setting true while already true is silent.
                if (this._HasAchievementReward != value)
                {
                    this._HasAchievementReward = value;
                    this.RaisePropertyChanged("HasAchievementReward", this.PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Shared by all the notifying setters above; handlers get this UserData as sender and the
        /// property's name as a string.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
