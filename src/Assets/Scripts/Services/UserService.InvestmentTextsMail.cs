/*
 * Extends the user service with three groups of behaviour. The first buys, sells and unlocks
 * player investments and adds config-test tools for their price patterns. The second picks and
 * localizes text entries from cached tables by the current language. The third cycles the mail
 * offer between a cooldown state and a weighted random present. Each table loads from its DAO on
 * first property access and is then kept in a private field. Investment changes run under
 * _playerInvestmentLock and mail actions under _mailLock, and each saves the changed record
 * through its DAO.
 */
using Melsatra.AdsService;
using ZALNOLOR.Business;
using ZALNOLOR.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZALNOLOR.Services
{
    public partial class UserService
    {
        #region PlayerInvestment

        /// <summary>
        /// True when at least one entry of this investment type is still locked and its unlock
        /// amount is no more than the user's coin balance; the check always compares against
        /// UserCoin, whatever UnlockCurrencyType the entry names.
        /// </summary>
        public bool CanUnlockPlayerInvestment(string investmentType)
        {
            return UserPlayerInvestmentList.Any(x => x.PlayerInvestment.InvestmentType == investmentType
                && !x.Unlocked && x.PlayerInvestment.UnlockCurrencyAmount <= UserData.UserCoin);
        }

        public void UnlockPlayerInvestment(UserPlayerInvestment userPlayerInvestment)
        {
            lock (_playerInvestmentLock)
            {
                // Spends first, then marks the entry unlocked and saves it, then posts a news item
                // carrying the investment id.
                SpendCurrency(userPlayerInvestment.PlayerInvestment.UnlockCurrencyType, userPlayerInvestment.PlayerInvestment.UnlockCurrencyAmount);
                userPlayerInvestment.Unlocked = true;
                UserPlayerInvestmentDao.Save(userPlayerInvestment);
                PushNews("UnlockPlayerInvestment", false, 0, userPlayerInvestment.PlayerInvestment.PlayerInvestmentId);
            }
        }

        public void BuyPlayerInvestment(UserPlayerInvestment userPlayerInvestment, int shareCount = 1)
        {
            lock (_playerInvestmentLock)
            {
                // Clamps the request to the room left under the maximum; for example, a maximum of
                // 10 with 7 owned and a request of 5 buys only 3.
                var maxShareCount = GetMaxShareCount(userPlayerInvestment.PlayerInvestment);
                var balancedShareCount = shareCount <= maxShareCount - userPlayerInvestment.ShareCount ?
                    shareCount : maxShareCount - userPlayerInvestment.ShareCount;
                // Cost is current price times UnitPerShare times the clamped share count,
                // truncated to long.
                SpendCoin((long)(userPlayerInvestment.CurrentPrice * userPlayerInvestment.PlayerInvestment.UnitPerShare * balancedShareCount));//從使用者扣除資產
                // A zero buy price means nothing is held yet, so the current price becomes the
                // cost basis as it is.
                if (userPlayerInvestment.BuyPrice == 0)
                {
                    userPlayerInvestment.BuyPrice = userPlayerInvestment.CurrentPrice;
                }
                else if (userPlayerInvestment.BuyPrice != userPlayerInvestment.CurrentPrice)
                {
                    // Weighted average of old and new lots, computed before ShareCount grows
                    // because it needs the old count; holding 4 at 10 and buying 2 at 16 gives (40
                    // + 32) / 6 = 12.
                    userPlayerInvestment.BuyPrice = (userPlayerInvestment.BuyPrice * userPlayerInvestment.ShareCount + userPlayerInvestment.CurrentPrice * balancedShareCount) / (userPlayerInvestment.ShareCount + balancedShareCount);
                }
                userPlayerInvestment.ShareCount += balancedShareCount;
                UserPlayerInvestmentDao.Save(userPlayerInvestment);
                // Adds to the owned list only while shares are held and no entry with the same
                // InvestmentId is there, so repeat buys add no duplicates.
                if (userPlayerInvestment.ShareCount > 0 && !OwnedPlayerInvestmentList.Any(x => x.InvestmentId == userPlayerInvestment.InvestmentId))
                {
                    OwnedPlayerInvestmentList.Add(userPlayerInvestment);
                }
            }
        }

        public void SellPlayerInvestment(UserPlayerInvestment userPlayerInvestment, int lotCount = 1)
        {
            lock (_playerInvestmentLock)
            {
                // Clamps the sale to the shares held, so asking for 5 when 3 are owned sells 3.
                var balancedShareCount = lotCount <= userPlayerInvestment.ShareCount ?
                    lotCount : userPlayerInvestment.ShareCount;
                // Proceeds use the current price; for example, price 15, UnitPerShare 100 and 2
                // shares pay 3000.
                var shareValue = (long)(userPlayerInvestment.CurrentPrice * userPlayerInvestment.PlayerInvestment.UnitPerShare * balancedShareCount);
                // Profit is measured against the average buy price and goes negative when the
                // price fell; with a buy price of 12 in the example above it is (15 - 12) * 100 *
                // 2 = 600.
                var shareProfit = (long)((userPlayerInvestment.CurrentPrice - userPlayerInvestment.BuyPrice) * userPlayerInvestment.PlayerInvestment.UnitPerShare * balancedShareCount);

                // The sell counters move only when the price differs from the buy price, and only
                // for Stock and Resource; other types update no stat.
                if (userPlayerInvestment.BuyPrice != userPlayerInvestment.CurrentPrice)
                {
                    switch (userPlayerInvestment.PlayerInvestment.InvestmentType)
                    {
                        case "Stock":
                            UpdateStatsAction("StockSellCount", balancedShareCount);
                            break;
                        case "Resource":
                            UpdateStatsAction("ResourceSellCount", balancedShareCount);
                            break;
                    }
                }
                // Coins are credited before the share count drops and the record is saved.
                EarnCoin(shareValue);//從使用者增加資產
                userPlayerInvestment.ShareCount -= balancedShareCount;
                UserPlayerInvestmentDao.Save(userPlayerInvestment);
                if (shareProfit > 0)//only set record when user got a profit
                {
                    CheckUpdateMaxProfit(shareProfit);
                    UpdateQuestTask("GetPlayerTradeProfitCount", 1);
                }
                // Once every share is sold the entry leaves the owned list, mirroring the add in
                // BuyPlayerInvestment.
                if (userPlayerInvestment.ShareCount == 0 && OwnedPlayerInvestmentList.Any(x => x.InvestmentId == userPlayerInvestment.InvestmentId))
                {
                    OwnedPlayerInvestmentList.Remove(userPlayerInvestment);
                }
            }
        }

        /// <summary>
        /// Sums market value over all entries with shares, using the same price times UnitPerShare
        /// times count formula as buying and selling, truncated per entry.
        /// </summary>
        public long GetTotalPlayerInvestmentValue()
        {
            long totalValue = 0;
            foreach (UserPlayerInvestment userPlayerInvestment in UserPlayerInvestmentList)
            {
                if (userPlayerInvestment.ShareCount > 0)
                {
                    totalValue += (long)(userPlayerInvestment.CurrentPrice * userPlayerInvestment.PlayerInvestment.UnitPerShare * userPlayerInvestment.ShareCount);
                }
            }
            return totalValue;
        }

        [Preload]
        public List<PlayerInvestmentPattern> PlayerInvestmentPatternList
        {
            get
            {
                // Loaded on first access only; later reads return the same cached list.
                if (_PlayerInvestmentPatternList == null)
                {
                    _PlayerInvestmentPatternList = PlayerInvestmentPatternDao.GetAll().ToList();
                }
                return _PlayerInvestmentPatternList;
            }
        }

        /// <summary>
        /// 玩家投資項目的圖表算法
        /// </summary>
        public PlayerInvestmentPattern GetPlayerInvestmentPattern(PlayerInvestment playerInvestment, PlayerInvestmentPattern prevPattern)
        {
            if (prevPattern != null)
            {
                // Shuffles by a random sort key and takes the first, so the next pattern is random
                // but never the previous one; returns null when the investment has no other
                // pattern.
                return PlayerInvestmentPatternList.Where(x => x.InvestmentId == playerInvestment.PlayerInvestmentId
                    && x.PlayerInvestmentPatternId != prevPattern.PlayerInvestmentPatternId).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            }
            else
            {
                // With no previous pattern any pattern of this investment may be picked, or null
                // if it has none.
                return PlayerInvestmentPatternList.Where(x => x.InvestmentId == playerInvestment.PlayerInvestmentId).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            }
        }

        public PlayerInvestmentPattern GetPlayerInvestmentPattern(int investmentId, int pattern)
        {
            // Exact lookup by investment id and pattern number; null when no such pattern exists.
            return PlayerInvestmentPatternList.Where(x => x.InvestmentId == investmentId && x.Pattern == pattern).FirstOrDefault();
        }

        public void ConfigTest_ChangePattern(UserPlayerInvestment userPlayerInvestment, int pattern, int remainCount)
        {
            lock (_playerInvestmentLock)
            {
                PlayerInvestmentPattern investmentPattern = GetPlayerInvestmentPattern(userPlayerInvestment.InvestmentId, pattern);
                // An unknown pattern number only logs a warning and leaves the investment
                // unchanged.
                if (investmentPattern == null)
                {
                    UnityEngine.Debug.LogWarning("no such pattern");
                    return;
                }
                userPlayerInvestment.PlayerInvestmentPattern = investmentPattern;
                userPlayerInvestment.CurrentPattern = pattern;
                // A remain count of 0 means the pattern's own RefreshCount is used.
                userPlayerInvestment.RemainPatternCount = remainCount == 0 ? investmentPattern.RefreshCount : remainCount;
                UserPlayerInvestmentDao.Save(userPlayerInvestment);
            }
        }

        public void ConfigTest_RefreshPrice(UserPlayerInvestment userPlayerInvestment)
        {
            lock (_playerInvestmentLock)
            {
                // Runs one price refresh on demand, under the same lock as the trading methods.
                RefreshPlayerInvestmentPrice(userPlayerInvestment, 1);
            }
        }

        public void ConfigTest_GenerateFile(UserPlayerInvestment userPlayerInvestment, int refreshCount)
        {
            // Needs a selected investment; with none it only logs a hint and writes no file.
            if (userPlayerInvestment == null)
            {
                UnityEngine.Debug.LogWarning("open PlayerInvestmentPanelView to use");
                return;
            }
            lock (_playerInvestmentLock)
            {
                // A relative file name, so it resolves against the process working directory.
                string FileName = "investment_" + userPlayerInvestment.InvestmentId.ToString() + ".txt";
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                StreamWriter sw = File.CreateText(FileName);
                int count = refreshCount;
                float tempPrice = 0f;
                // The first price is computed with 0 as the previous price and becomes the first
                // line of the file.
                float resultPrice = GetPlayerInvestmentPrice(userPlayerInvestment, 0f);
                // Resets the shared _initTime so each generated series starts from time 0.
                _initTime = 0;
                // Writes exactly refreshCount lines; a count of 0 or less leaves the file empty.
                while (count > 0)
                {
                    count--;
                    // Each line holds the price, a tab, then the pattern number in effect at that
                    // step.
                    sw.WriteLine(resultPrice.ToString() + "\t" + userPlayerInvestment.CurrentPattern.ToString());
                    _initTime += userPlayerInvestment.PlayerInvestment.InvestmentRefreshTime;
                    // Before the next price is computed, Unity's random generator is reseeded with
                    // the accumulated refresh time.
                    UnityEngine.Random.seed = _initTime;
                    tempPrice = resultPrice;
                    resultPrice = GetPlayerInvestmentPrice(userPlayerInvestment, tempPrice);
                }
                sw.Close();
                UnityEngine.Debug.Log(FileName + " generated");
            }
        }

        #endregion

        #region Language

        /// <summary>
        /// The setter ignores an unchanged value and saves nothing; SetLanguage is the path that
        /// writes the preference.
        /// </summary>
        public string CurrentLanguage
        {
            get
            {
                return _CurrentLanguage;
            }
            set
            {
                if (_CurrentLanguage == value)
                {
                    return;
                }
                _CurrentLanguage = value;
            }
        }

        public void InitLanguage()
        {
            // With no saved preference, the system language picks a code: the two Chinese
            // variants, French and Russian each get their own code and every other language falls
            // back to EN.
            if (!PlayerPrefs.HasKey("language"))
            {
                if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    SetLanguage("zhTW");
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                {
                    SetLanguage("zhCN");
                }
                else if (Application.systemLanguage == SystemLanguage.French)
                {
                    SetLanguage("FR");
                }
                else if (Application.systemLanguage == SystemLanguage.Russian)
                {
                    SetLanguage("Russian");
                }
                else
                {
                    SetLanguage("EN");
                }
            }
            else
            {
                // A saved preference is restored as stored, and SetLanguage writes it back again.
                var cacheLanguage = PlayerPrefs.GetString("language");
                SetLanguage(cacheLanguage);
            }
        }
        public void SetLanguage(string language)
        {
            CurrentLanguage = language;
            // Stored under the "language" key and flushed at once so the choice survives a
            // restart.
            PlayerPrefs.SetString("language", CurrentLanguage);
            PlayerPrefs.Save();
        }

        [Preload]
        public List<HenchmanText> HenchmanTextList
        {
            get
            {
                if (_HenchmanTextList == null)
                {
                    _HenchmanTextList = HenchmanTextDao.GetAll().ToList();
                }
                return _HenchmanTextList;
            }
        }
        public string GetHenchmanText(string henchmanTextType, int henchmanId = 0)
        {
            // A positive henchman id limits the pick to that henchman's lines; 0 or less picks
            // among every henchman's lines of this type.
            if (henchmanId > 0)
            {
                // The random sort key makes the line vary between calls; the pick is kept in
                // _henchmanText.
                _henchmanText = HenchmanTextList.Where(x => x.HenchmanTextType == henchmanTextType
                && x.HenchmanId ==  henchmanId).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            }
            else
            { 
            _henchmanText = HenchmanTextList.Where(x => x.HenchmanTextType == henchmanTextType).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            }
            if (_henchmanText != null)
            {
                // The language codes match those set in InitLanguage; any other value falls
                // through to the empty string, as does a missing line.
                switch (CurrentLanguage)
                {
                    case "EN":
                        return _henchmanText.TextEN;
                    case "zhTW":
                        return _henchmanText.TextZHTW;
                    case "zhCN":
                        return _henchmanText.TextZHCN;
                    case "FR":
                        return _henchmanText.TextFrench;
                    case "Russian":
                        return _henchmanText.TextRussian;
                }
            }
            return string.Empty;
        }

        [Preload]
        public List<AgentText> AgentTextList
        {
            get
            {
                if (_AgentTextList == null)
                {
                    _AgentTextList = AgentTextDao.GetAll().ToList();
                }
                return _AgentTextList;
            }
        }
        public string GetAgentText(string agentTextType, int agentId = 0)
        {
            // Same rule as henchman text: a positive agent id narrows the pick, otherwise every
            // agent's lines of this type compete.
            if (agentId > 0)
            {
                _agentText = AgentTextList.Where(x => x.AgentTextType == agentTextType
                && x.AgentId == agentId).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            }
            else
            {
                _agentText = AgentTextList.Where(x => x.AgentTextType == agentTextType).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            }
            if (_agentText != null)
            {
                // Unknown language codes or no matching line yield the empty string.
                switch (CurrentLanguage)
                {
                    case "EN":
                        return _agentText.TextEN;
                    case "zhTW":
                        return _agentText.TextZHTW;
                    case "zhCN":
                        return _agentText.TextZHCN;
                    case "FR":
                        return _agentText.TextFrench;
                    case "Russian":
                        return _agentText.TextRussian;
                }
            }
            return string.Empty;
        }

        [Preload]
        public List<NpcText> NpcTextList
        {
            get
            {
                if (_NpcTextList == null)
                {
                    _NpcTextList = NpcTextDao.GetAll().ToList();
                }
                return _NpcTextList;
            }
        }
        public string GetNpcText(string npcTextType, string characterType)
        {
            // Both the text type and the character type must match; one matching line is chosen at
            // random.
            _npcText = NpcTextList.Where(x => x.NpcTextType == npcTextType
                && x.CharacterType == characterType).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            if (_npcText != null)
            {
                switch (CurrentLanguage)
                {
                    case "EN":
                        return _npcText.TextEN;
                    case "zhTW":
                        return _npcText.TextZHTW;
                    case "zhCN":
                        return _npcText.TextZHCN;
                    case "FR":
                        return _npcText.TextFrench;
                    case "Russian":
                        return _npcText.TextRussian;
                }
            }
            return string.Empty;
        }

        [Preload]
        public Dictionary<string, UIText> UITextDict
        {
            get
            {
                if (_UITextDict == null)
                {
                    // Keyed by UITextName; ToDictionary throws if two rows share a name.
                    _UITextDict = UITextDao.GetAll().ToDictionary(x => x.UITextName);
                }
                return _UITextDict;
            }
        }
        public string GetUIText(string uiTextName)
        {
            // A missing name or an unlisted language returns the empty string instead of throwing.
            if (_UITextDict.ContainsKey(uiTextName))
            {
                switch (CurrentLanguage)
                {
                    case "EN":
                        return UITextDict[uiTextName].TextEN;
                    case "zhTW":
                        return UITextDict[uiTextName].TextZHTW;
                    case "zhCN":
                        return UITextDict[uiTextName].TextZHCN;
                    case "FR":
                        return UITextDict[uiTextName].TextFrench;
                    case "Russian":
                        return UITextDict[uiTextName].TextRussian;
                }
            }
            return string.Empty;
        }

        [Preload]
        public List<OtherText> OtherTextList
        {
            get
            {
                if (_OtherTextList == null)
                {
                    _OtherTextList = OtherTextDao.GetAll().ToList();
                }
                return _OtherTextList;
            }
        }
        public string GetOtherText(string otherTextType, int referenceId)
        {
            // Unlike the line pickers above, this lookup is deterministic: it takes the first row
            // matching both type and reference id.
            _otherText = OtherTextList.Where(x => x.OtherTextType == otherTextType
                && x.ReferenceId == referenceId).FirstOrDefault();
            if (_otherText != null)
            {
                switch (CurrentLanguage)
                {
                    case "EN":
                        return _otherText.TextEN;
                    case "zhTW":
                        return _otherText.TextZHTW;
                    case "zhCN":
                        return _otherText.TextZHCN;
                    case "FR":
                        return _otherText.TextFrench;
                    case "Russian":
                        return _otherText.TextRussian;
                }
            }
            return string.Empty;
        }

        [Preload]
        public List<TutorialText> TutorialTextList
        {
            get
            {
                if (_TutorialTextList == null)
                {
                    _TutorialTextList = TutorialTextDao.GetAll().ToList();
                }
                return _TutorialTextList;
            }
        }
        public string GetTutorialText(string tutorialName)
        {
            // Also deterministic, taking the first row with this tutorial name.
            _tutorialText = TutorialTextList.Where(x => x.TutorialName == tutorialName).FirstOrDefault();
            if (_tutorialText != null)
            {
                switch (CurrentLanguage)
                {
                    case "EN":
                        return _tutorialText.TextEN;
                    case "zhTW":
                        return _tutorialText.TextZHTW;
                    case "zhCN":
                        return _tutorialText.TextZHCN;
                    case "FR":
                        return _tutorialText.TextFrench;
                    case "Russian":
                        return _tutorialText.TextRussian;
                }
            }
            return string.Empty;
        }

        [Preload]
        public List<News> NewsList
        {
            get
            {
                if (_NewsList == null)
                {
                    _NewsList = NewsDao.GetAll().ToList();
                }
                return _NewsList;
            }
        }
        public News GetNews(int newsId)
        {
            // Returns null for an unknown news id.
            return NewsList.Where(x => x.NewsId == newsId).FirstOrDefault();
        }
        public string GetNewsText(News news)
        {
            // An unlisted language returns the empty string.
            switch (CurrentLanguage)
            {
                case "EN":
                    return news.TextEN;
                case "zhTW":
                    return news.TextZHTW;
                case "zhCN":
                    return news.TextZHCN;
                case "FR":
                    return news.TextFrench;
                case "Russian":
                    return news.TextRussian;
                default:
                    return string.Empty;
            }
        }

        [Preload]
        public List<ScheduleNotification> ScheduleNotificationList
        {
            get
            {
                if (_ScheduleNotificationList == null)
                {
                    _ScheduleNotificationList = ScheduleNotificationDao.GetAll().ToList();
                }
                return _ScheduleNotificationList;
            }
        }
        public string GetRandomScheduleNotification()
        {
            // Picks one notification at random from the whole table.
            _scheduleNotification = ScheduleNotificationList.OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            if (_scheduleNotification != null)
            {
                switch (CurrentLanguage)
                {
                    // French and Russian share the English text here; only the two Chinese codes
                    // have their own columns.
                    case "EN":
                    case "FR":
                    case "Russian":
                        return _scheduleNotification.TextEN;
                    case "zhTW":
                        return _scheduleNotification.TextZHTW;
                    case "zhCN":
                        return _scheduleNotification.TextZHCN;
                }
            }
            return string.Empty;
        }

        #endregion

        #region Mail

        private IAdsService AdsService
        {
            get
            {
                // Resolved lazily from Melsatra.SC; while nothing is registered, each access tries
                // again and may still return null.
                if (_adsService == null)
                {
                    Melsatra.SC.TryResolve(out _adsService);
                }
                return _adsService;
            }
        }

        /// <summary>
        /// True only when an ads service was resolved and it reports ads for the default ad zone
        /// key.
        /// </summary>
        public bool AdsEnabled { get { return AdsService != null && AdsService.HasAds(ZALNOLORApplicationDetails.CurrentDetails.DefaultAdZoneKey); } }

        [Preload]
        public List<Mail> MailList
        {
            get
            {
                if (_MailList == null)
                {
                    _MailList = MailDao.GetAll().ToList();
                }
                return _MailList;
            }
        }

        public Mail GetMail(int mailId)
        {
            // Returns null for an unknown id, including the 0 that the cooldown state stores.
            return MailList.Where(x => x.MailId == mailId).FirstOrDefault();
        }


        [Preload]
        public UserMail UserMail
        {
            get
            {
                if (_UserMail == null)
                {
                    // Takes the first stored row; stays null until InitUserMail creates one.
                    _UserMail = UserMailDao.GetAll().FirstOrDefault();
                }
                return _UserMail;
            }
        }

        public void InitUserMail()
        {
            // Checks the backing field; when it is empty, a cooldown record with the configured
            // wait and no mail is created and stored.
            if (_UserMail == null)
            {
                _UserMail = new UserMail
                {
                    MailId = 0,
                    Mail = null,
                    ActionType = "Cooldown",
                    ActionRemainTime = GetGeneralConfig("MailCooldownTime"),
                };
                UserMailDao.Create(_UserMail);
            }
            else
            {
                // For an existing record, the Mail object is re-linked from the cached mail table
                // by the stored MailId.
                _UserMail.Mail = GetMail(_UserMail.MailId);
            }
        }

        public void UpdateMailAction(string actionType, bool noAds = false)
        {
            switch (actionType)
            {
                // Cooldown clears the offered mail and amount and restarts the timer from the
                // MailCooldownTime config.
                case "Cooldown":
                    UserMail.MailId = 0;
                    UserMail.Mail = null;
                    UserMail.Amount = 0;
                    UserMail.ActionRemainTime = GetGeneralConfig("MailCooldownTime");
                    UserMail.ActionType = actionType;
                    UserMailDao.Save(UserMail);
                    break;
                case "Present":
                    // Without ads, or when asked to skip them, only mails that need no ad can be
                    // chosen.
                    if (!AdsEnabled || noAds)
                    {
                        //no ads version
                        var mailNoAdsTotalWeight = MailList.Where(x => !x.WatchAds).Sum(x => x.Weight);
                        // Roulette pick: a roll in the total weight range walks the list,
                        // subtracting each weight it passes; weights 5, 3, 2 and a roll of 0.65
                        // give 6.5, which passes the first mail (1.5 left) and lands on the
                        // second.
                        var no_ads_chance = UnityEngine.Random.value * mailNoAdsTotalWeight;
                        Debug.Log("no ads: chance = " + no_ads_chance + " , total = " + mailNoAdsTotalWeight);
                        foreach (Mail mail in MailList.Where(x => !x.WatchAds))
                        {
                            if (no_ads_chance <= mail.Weight)
                            {
                                UserMail.Mail = mail;
                                UserMail.MailId = mail.MailId;
                                UserMail.AdsWatched = false;
                                break;
                            }
                            else
                            {
                                no_ads_chance -= mail.Weight;
                            }
                        }
                    }
                    else if (UserData.AdsGemRemainTime == 0)
                    {
                        var ads_mail = MailList.Where(x => x.MailType == "GemDrop" && x.WatchAds).OrderByDescending(x => x.Amount).FirstOrDefault();
                        UserMail.Mail = ads_mail;
                        UserMail.MailId = ads_mail.MailId;
                        UserMail.AdsWatched = false;
                        UserData.AdsGemRemainTime = GetGeneralConfig("AdsGemCooldownTime");
                        UserDataDao.Save(UserData);
                    }
                    else
                    {
                        //normal version
                        var mailAdsTotalWeight = MailList.Where(x => !(x.MailType == "GemDrop" && x.WatchAds) && x.MailId != _lastMailId).Sum(x => x.Weight);
                        var temp = UnityEngine.Random.value;
                        var ads_chance = temp * mailAdsTotalWeight;
                        Debug.Log("temp = " + temp + " , chance = " + ads_chance + " , total = " + mailAdsTotalWeight);
                        foreach (Mail mail in MailList.Where(x => !(x.MailType == "GemDrop" && x.WatchAds) && x.MailId != _lastMailId))
                        {
                            if (ads_chance <= mail.Weight)
                            {
                                UserMail.Mail = mail;
                                UserMail.MailId = mail.MailId;
                                UserMail.AdsWatched = false;
                                break;
                            }
                            else
                            {
                                ads_chance -= mail.Weight;
                            }
                        }
                    }
                    // Amount is set by mail type; other types keep the amount already stored.
                    switch (UserMail.Mail.MailType)
                    {
                        case "CoinDrop":
                            // Coin rewards scale with the player's max coin and are then capped;
                            // Amount 0.1, modifier 1 and max coin 50000 give 5000, which a drawn
                            // cap of 3000 cuts to 3000.
                            UserMail.Amount = (long)(UserMail.Mail.Amount * MailCoinAmountModifier * GetMaxCoin());
                            var cap = CommonUIFunction.RandomRange(UserMail.Mail.MinCoinCap, UserMail.Mail.MaxCoinCap);
                            if (UserMail.Amount > cap)
                            {
                                UserMail.Amount = cap;
                            }
                            break;
                        case "GemDrop":
                            // Gem rewards take the mail's Amount truncated to an int.
                            UserMail.Amount = (int)UserMail.Mail.Amount;
                            break;
                    }
                    UserMail.ActionType = actionType;
                    UserMailDao.Save(UserMail);
                    // The id is kept so the next normal-branch roll skips it.
                    _lastMailId = UserMail.MailId; //disable same mail
                    Debug.Log("AdsGemRemainTime = " + UserData.AdsGemRemainTime.ToString() + " , mailId = " + UserMail.MailId);
                    break;
            }
        }

        public void RejectUserMail()
        {
            lock (_mailLock)
            {
                // Rejecting just sends the mail back to cooldown, under the mail lock.
                UpdateMailAction("Cooldown");
            }
        }

        public void WatchAdsUserMail()
        {
            lock (_mailLock)
            {
                // Records the watched ad and counts a video view; no reward is granted here.
                UserMail.AdsWatched = true;
                UserMailDao.Save(UserMail);
                UpdateStatsAction("VideoViews");
            }
        }

        public void ActiveUserMail()
        {
            lock (_mailLock)
            {
                // A mail with a positive Duration becomes a buff, any other pays out at once; the
                // reward step runs before cooldown because cooldown clears UserMail.Mail.
                if (UserMail.Mail.Duration > 0)
                {
                    AddUserBuff(UserMail.Mail);
                    UpdateMailAction("Cooldown");
                }
                else
                {
                    CollectMailReward();
                    UpdateMailAction("Cooldown");
                }
                // Every activation, buff or payout, adds one to the mail collect achievement.
                UpdateAchievementAmount("MailCollectCount");
            }
        }

        #endregion
    }
}
