/*
 * Declares only the instance state of the partial UserService class, with no methods. The state is
 * made of lookup tables keyed by int or string id, lists of per-user records, paired buff values,
 * status flags, timing values, a SQLite connection with a unit of work, and a few public
 * constants. Because partial declarations compile into one type, every field here belongs to the
 * same UserService object as its other parts. Fields without an initializer start at C# defaults:
 * null for collections and objects, 0 for numbers and false for flags.
 */
using UnityEngine;
using System.Collections.Generic;

using Melsatra.Data;
using Melsatra.Data.Logic;
using SQLite4Unity3d;
using ZALNOLOR.Business;
using Newtonsoft.Json;
using ZALNOLOR.Logic;
using System.Reflection;
using System.Collections.ObjectModel;
using UnityEngine.Purchasing;

using Melsatra.AdsService;
using Melsatra.AdsService.Logic;
using ZALNOLOR.Util;
using ZALNOLOR.Managers;

namespace ZALNOLOR.Services
{
    public partial class UserService
    {
        /// <summary>
        /// Achievement definitions are a plain list, so finding one by id means scanning it, while
        /// the per-user records on the next line are looked up by a string key.
        /// </summary>
        private List<Achievement> _AchievementList;
        private Dictionary<string, UserAchievement> _UserAchievementDict;

        #region Agent

        /// <summary>
        /// Agent definitions are keyed by int id. Filling a Dictionary with Add throws on a
        /// repeated key, so each id maps to one Agent.
        /// </summary>
        private Dictionary<int, Agent> _AgentDict;       
        private UserAgent _UserAgent;
        /// <summary>
        /// A public const has its value, 100, copied into each assembly that reads it at compile
        /// time. Changing it needs those readers rebuilt.
        /// </summary>
        public const int BASE_USER_COIN = 100;

        #region Buff

        /* earn buff */
        private float _earnBoostUpGroup = 1;
        /// <summary>
        /// Each buff comes as a pair. The underscore field starts at 1, the neutral factor for
        /// multiplication, so a base of 50 times 1 stays 50. Its partner without an underscore has
        /// no initializer and starts at 0.
        /// </summary>
        private float earnBoostUpGroup;

        private float _earnCoinPeriodDownGroup = 1;
        private float earnCoinPeriodDownGroup;

        private float _earnIntelPeriodDownGroup = 1;
        private float earnIntelPeriodDownGroup;

        /* boss buff */
        private float _bossTapUp = 1;
        private float bossTapUp;

        /* player buff */
        private float _offlineCoinCapUp = 1;
        private float offlineCoinCapUp;
        private float _mailCoinAmountUp = 1;
        private float mailCoinAmountUp;

        /* henchman buff */
        private float _combatUpGroup = 1;
        private float combatUpGroup;
        private float _healthUpGroup = 1;
        private float healthUpGroup;
        /// <summary>
        /// Unlike the float buffs, this int starts at 0, the neutral value for addition. The other
        /// int buffs below, for henchman recovery and evil leader duration, start at 0 as well.
        /// </summary>
        private int _heatAddition = 0;
        private int heatAddition;
        private float _agentPeriodDown = 1;
        private float agentPeriodDown;
        private float _rank4ChanceUp = 1;
        private float rank4ChanceUp;
        private float _rank5ChanceUp = 1;
        private float rank5ChanceUp;
        private float _rank6ChanceUp = 1;
        private float rank6ChanceUp;

        /* refresh buff */
        private float _stockRefreshPeriodDown = 1;
        private float stockRefreshPeriodDown;

        private float _resourceRefreshPeriodDown = 1;
        private float resourceRefreshPeriodDown;

        /* reduction buff */
        private float _bossSkillCooldownDown = 1;
        private float bossSkillCooldownDown;

        private int _henchmanRecoveryDownGroup = 0;
        private int henchmanRecoveryDownGroup;

        private float _evilLeaderCooldownDown = 1;
        private float evilLeaderCooldownDown;

        private int _evilLeaderDurationUp = 0;
        private int evilLeaderDurationUp;

        /// <summary>
        /// The applied buffs are kept as a list of UserBuff records, separate from the paired
        /// values above.
        /// </summary>
        private List<UserBuff> _UserBuffList;
        #endregion


        #endregion

        #region Decoration
        private Dictionary<int, Decoration> _DecorationDict;
        private Dictionary<int, UserDecoration> _UserDecorationDict;
        private List<UserDecorationSpot> _UserDecorationSpotList;
        #endregion

        #region Event

        /// <summary>
        /// Maps a string key to a set of int ids. A HashSet holds each id once, so adding an id
        /// that is already there leaves the set unchanged.
        /// </summary>
        private Dictionary<string, HashSet<int>> _AllEventReferenceId;

        private Dictionary<int, EventData> _EventDataDict;
        private List<UserEvent> _UserEventList;

        #endregion

        #region Henchman

        /// <summary>
        /// These public fields have no initializer, so the period starts at 0 and every flag below
        /// starts false until code assigns them.
        /// </summary>
        public int WakeUpHenchmanPeriod;

        public bool HasQuestReturn;
        public bool HasQuestStarted;
        public bool CanStartMission;
        public bool CanFinishMission;
        public bool HasIdleActiveHenchman;

        private Dictionary<int, HenchmanCountConfig> _HenchmanCountConfigDict;     
        private Dictionary<int, Henchman> _HenchmanDict;
        private List<HenchmanUpgrade> _HenchmanUpgradeList;

        private ObservableDictionary<int, UserHenchman> _UserHenchmanDict;
        private List<UserHenchman> _ActiveHenchmanList;
        private List<UserHenchman> _IdleHenchmanList;


        private Dictionary<int, CoinGachaConfig> _CoinGachaConfigDict;
        private Dictionary<int, HenchmanRankConfig> _HenchmanRankConfigDict;

        private List<HenchmanSkill> _HenchmanSkillList;
        private List<HenchmanSkillLevel> _HenchmanSkillLevelList;

        private List<UserHenchmanSpot> _UserHenchmanSpotList;
        #endregion

        #region PlayerInvestment

        private List<PlayerInvestment> _PlayerInvestmentList;
        private List<UserPlayerInvestment> _UserPlayerInvestmentList;
        /// <summary>
        /// ObservableCollection raises CollectionChanged on each add, remove, replace, move or
        /// clear. Subscribers therefore see changes to the owned investments, which the plain List
        /// of all user investments above would not report.
        /// </summary>
        private ObservableCollection<UserPlayerInvestment> _OwnedPlayerInvestmentList;
        private List<PlayerInvestmentPattern> _PlayerInvestmentPatternList;
        #endregion

        #region InitTime
        private int _initTime;
        #endregion

        #region Text

        #region Henchman
        private List<HenchmanText> _HenchmanTextList;
        private HenchmanText _henchmanText;
        #endregion

        #region Agent
        private List<AgentText> _AgentTextList;
        private AgentText _agentText;
        #endregion
        #region Npc
        private List<NpcText> _NpcTextList;
        private NpcText _npcText;
        #endregion
        #region UI
        /// <summary>
        /// UI text is the only text table in this group held as a dictionary, keyed by string. The
        /// henchman, agent, npc, other and tutorial texts are lists that need a scan to find an
        /// entry.
        /// </summary>
        private Dictionary<string, UIText> _UITextDict;
        #endregion
        #region Other
        private List<OtherText> _OtherTextList;
        private OtherText _otherText;
        #endregion
        #region Tutorial

        private List<TutorialText> _TutorialTextList;
        private TutorialText _tutorialText;
        #endregion

        #endregion

        #region News
        private List<News> _NewsList;

        #region Schedule

        private List<ScheduleNotification> _ScheduleNotificationList;
        private ScheduleNotification _scheduleNotification;

        #endregion

        #endregion

        #region Ads
        private IAdsService _adsService; 
        #endregion

        #region Mail
        private List<Mail> _MailList;

        private UserMail _UserMail;
        private int _lastMailId;
        #endregion

        #region Mission
        private List<MissionZone> _MissionZoneList;
        private List<Mission> _MissionList;
        #endregion

        #region UserMission
        private List<UserMission> _UserMissionList;
        #endregion

        #region News
        private List<NewsConfig> _NewsConfigList;
        /// <summary>
        /// A public const fixed at 10. Like the other constants, it is compiled into the code that
        /// reads it.
        /// </summary>
        public const int NEWS_RECORD_COUNT = 10;
        private List<UserNewsRecord> _UserNewsRecordList;

        #endregion

        #region Npc
        private List<EvilLeader> _EvilLeaderList;
        private UserEvilLeader _UserEvilLeader;
        #endregion

        #region Salesman
        private UserSalesman _UserSalesman;
        private UserRecommendHenchman _UserRecommendHenchman;
        #endregion      

        #region Player

        #region Skill
        private List<PlayerSkill> _PlayerSkillList;
        private List<PlayerSkillUpgrade> _PlayerSkillUpgradeList;
        private Dictionary<int, UserPlayerSkill> _UserPlayerSkillDict;
        #endregion      
        private UserPlayer _UserPlayer;
        /// <summary>
        /// Held as long rather than int, so these totals can pass int's maximum of 2,147,483,647
        /// without wrapping, up to about 9.2 quintillion.
        /// </summary>
        private long _currentBossTap;
        private long _currentCoinHold;
        #endregion

        #region Quest

        #region QuestTaskType
        private List<QuestTaskType> _QuestTaskTypeList;

        #endregion

        #region QuestTask
        private Dictionary<int, QuestTask> _QuestTaskDict;
        #endregion

        private Dictionary<int, Quest> _QuestDict;

        #region UserQuestTask
        private List<UserQuestTask> _UserQuestTaskList;
        #endregion

        #region UserQuest
        private Dictionary<int, UserQuest> _UserQuestDict;
        #endregion

        #region DynamicQuest
        private Dictionary<int, DynamicQuest> _DynamicQuestDict;
        #endregion

        #region QuestSlot
        private Dictionary<int, QuestSlot> _QuestSlotDict;
        #endregion

        #region UserQuestSlot
        private Dictionary<int, UserQuestSlot> _UserQuestSlotDict;

        /// <summary>
        /// A public const fixed at 4, compiled into its readers like the other constants.
        /// </summary>
        public const int QUEST_TASK_COUNT = 4;
        #endregion

        #endregion

        #region Store
        private List<StoreProduct> _StoreProductList;
        private List<StoreProductBundle> _StoreProductBundleList;
        /// <summary>
        /// Store product records are keyed by int, while bundle records stay in a list, so a bundle
        /// lookup means a scan.
        /// </summary>
        private Dictionary<int, UserStoreProduct> _userStoreProductDictionary;
        private List<UserStoreProductBundle> _UserStoreProductBundleList;

        #endregion

        #region Tracker
        /// <summary>
        /// All six tracker switches start false, since none has an initializer.
        /// </summary>
        private bool _enableNews;
        private bool _enableMail;
        private bool _enableNpc;
        private bool _enableEvilLeader;
        private bool _enableAgent;
        private bool _enableMission;        

        #endregion

        #region Tutorial

        private Dictionary<string, UserTutorial> _UserTutorialDictionary;

        #endregion    

        /// <summary>
        /// Public float times with no initializer, so each starts at 0 until assigned.
        /// </summary>
        public float LastCommitUnitOfWorkTime;
        public float LastCommitDatabaseTime;
        public float LastSendStatsTime;

        // dirty bits
        private bool _ShouldCommitUnitOfWork;
        /// <summary>
        /// Like the flag above it, these three dirty bits start false, so nothing is marked pending
        /// when the object is created.
        /// </summary>
        private bool _ShouldCommitDatabase;
        private bool _ShouldSendStats;
        private bool _ShouldTopoSort;

        /// <summary>
        /// Plain int counters that start at 0.
        /// </summary>
        private int _massiveCount;
        private int _tapCountPerSecond;

        private int _lastStartMissionHenchmanId;

        // server time
        private float _serverTime;

        // services
        private StatisticsService _StatisticsService;
        private TapjoyService _TapjoyService;
        private SoundManager _SoundManager;

        // persistence
        private IUnitOfWork _UnitOfWork;
        /// <summary>
        /// The raw SQLite4Unity3d connection is held beside the unit of work above.
        /// </summary>
        private SQLiteConnection _Connection;

        // preload properties
        private List<PropertyInfo> _PreloadPropertyList;

        /// <summary>
        /// Single stats and data objects for the user, null until assigned.
        /// </summary>
        private UserStats _UserStats;
        private UserData _UserData;

        // massive tap data
        private float _lastMassiveEarnCoinUpdateTime;
        /// <summary>
        /// These massive tap values are long, as the coin totals are, so large amounts do not wrap
        /// at int's limit. The float time on the line above starts at 0.
        /// </summary>
        private long _massiveEarnCoinDivision;
        private long _massiveEarnCoinStack;

        #region General Config

        /// <summary>
        /// General settings are keyed by string, while the initial config is a single object and
        /// the rush gem settings are a list.
        /// </summary>
        private Dictionary<string, GeneralConfig> _GeneralConfigDict;
        private InitialConfig _InitialConfig;
        private List<RushGemConfig> _RushGemConfigList;

        #endregion

        #region TouchsenseDemo
        /// <summary>
        /// Starts false, since a bool field with no initializer defaults to false.
        /// </summary>
        private bool _fingerDown; 
        #endregion
    }
}
