/*
 * Keeps the player's coin, gem, intel and phase token balances on UserData and saves them through
 * UserDataDao.Save after each earn or spend, with those changes serialized on a shared currency
 * lock. The string-keyed CanSpendCurrency, SpendCurrency and EarnCurrency calls forward to the
 * per-balance methods. Gem and intel tap counters count taps made while the player is idle, raise
 * a trigger flag on UserPlayer when a randomized target is reached, and then draw a new target.
 * Offline income builds up in OfflineVaultCoin under a skill-based cap and is passed to a batched
 * coin stack when collected. The config tables are read from their DAOs on first access and then
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using MiniJSON;

using Melsatra;

using ZALNOLOR.Business;
using ZALNOLOR.Models;
using ZALNOLOR.Views;

namespace ZALNOLOR.Services
{
    public partial class UserService
    {
        /// <summary>
        /// Guards only the batched coin stack in AddMassiveEarnCoin; it is separate from the lock
        /// taken by balance changes, so queuing a batch never waits on an earn or spend.
        /// </summary>
        private static object _massiveEarnCoinLock = new object();
        
        // API
        public bool CheckFirstLaunch()
        {
            // Returns true on every call until InitGame sets Inited, and each of those calls
            // overwrites LaunchTime, so the 12-hour retention window counts from the last launch
            // before initialization.
            if (!UserData.Inited)
            {
                UserData.LaunchTime = DateTime.Now;
                UserData.SignOutTime = DateTime.Now;

                UserData.LaunchVersion = ApplicationDetails.CurrentDetails.ApplicationVersion;
                UserDataDao.Save(UserData);
                
                // Initialize setting values.
                PlayerPrefs.SetFloat("music_volume", 1);
                PlayerPrefs.SetFloat("sound_volume", 1);
                PlayerPrefs.SetFloat("notification_enabled", 1f);

                // Writes the default settings to storage right away rather than waiting for
                // Unity's own save on quit.
                PlayerPrefs.Save();

                return true;
            }
            else
            {
                // Mark as retained once 12 hours have passed since the first launch.
                if (DateTime.Now.Subtract(UserData.LaunchTime).TotalHours >= 12 && !UserStats.Retained)
                {
                    // Flips only once because of the !Retained check; for example, a launch 12.5
                    // hours after LaunchTime sets it, while one after 11 hours does not.
                    UserStats.Retained = true;
                    UserStatsDao.Save(UserStats);
                }
                return false;
            }
        }

        /// <summary>
        /// Setting Inited here is what makes later CheckFirstLaunch calls take the retention branch
        /// instead of resetting the launch data.
        /// </summary>
        public void InitGame(string playerName, int playerCharacterId)
        {
            UserPlayer.PlayerCharacterId = playerCharacterId;
            UserPlayer.PlayerName = playerName;
            UserPlayerDao.Save(UserPlayer);

            UserData.Inited = true;
            UserDataDao.Save(UserData);

            CommitDatabase();

            StatisticsService.LogInitGame();
        }
        
        /// <summary>
        /// Stores both the wall-clock time and the game clock, so the next session has both values
        /// for the moment the player left.
        /// </summary>
        public void UpdateSignOutTime()
        {
            UserData.SignOutTime = DateTime.Now;
            UserData.GameTime = GameTime.CurrentGameTime;

            UserDataDao.Save(UserData);
        }
        
        // Payment related.
        public bool CanSpendCurrency(string currencyType, long amount)
        {
            // Matching is an exact, case-sensitive string compare, and any type not listed falls
            // through to false.
            switch (currencyType)
            {
                case "Coin":
                    return UserData.UserCoin >= amount;
                case "Gem":
                    return UserData.UserGem >= amount;
                case "Intel":
                    return UserData.UserIntel >= amount;
                case "PhaseToken":
                    return UserData.UserPhaseToken >= amount;
                
            }
            return false;
        }
        
        /// <summary>
        /// An unknown currency type is ignored silently, and nothing checks the balance here, so
        /// callers must ask CanSpendCurrency first.
        /// </summary>
        public void SpendCurrency(string currencyType, long amount)
        {
            switch (currencyType)
            {
                case "Coin":
                    SpendCoin(amount);
                    break;
                case "Gem":
                    SpendGem(amount);
                    break;
                case "Intel":
                    SpendIntel(amount);
                    break;
                case "PhaseToken":
                    SpendPhaseToken(amount);
                    break;
            }
        }

        public void EarnCurrency(string currencyType, long amount)
        {
            switch (currencyType)
            {
                // Goes through EarnCoin with updateEvilLeader left false, so coin earned through
                // this path never feeds UpdateEvilLeaderAmount.
                case "Coin":
                    EarnCoin(amount);
                    break;
                case "Gem":
                    EarnGem(amount);
                    break;
                case "Intel":
                    EarnIntel(amount);
                    break;
                case "PhaseToken":
                    EarnPhaseToken(amount);
                    break;
            }
        }
        
        // Coin
        public bool CanSpendCoin(long amount)
        {
            // Reads the balance without taking the currency lock.
            return UserData.UserCoin >= amount;
        }
        
        public void SpendCoin(long amount)
        {
            lock (_currencyLock)
            {
                // A negative amount is only logged and still applied, so spending -50 raises the
                // balance by 50.
                if (amount < 0) Debug.LogWarning("spend coin negative amount: " + amount);
                
                // Does not check for sufficient funds, so the balance can go below zero if
                // CanSpendCoin was skipped.
                UserData.UserCoin -= amount;
                UserDataDao.Save(UserData);
            }
        }
        
        public void EarnCoin(long amount, bool updateEvilLeader = false)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("earn coin negative amount: " + amount);
                
                // Saturates instead of overflowing, because the subtraction cannot overflow for a
                // non-negative balance: with UserCoin at MaxValue-10 and amount 25, 10 < 25 and
                // the balance clamps to MaxValue. A negative amount never meets the condition and
                // is simply added.
                if (Int64.MaxValue - UserData.UserCoin < amount)
                {
                    UserData.UserCoin = Int64.MaxValue;
                }
                else
                {
                    UserData.UserCoin += amount;
                }
                UserDataDao.Save(UserData);

                // Passes the requested amount even when the clamp above stored less, and only
                // while the evil leader's ActionType is "Active".
                if (updateEvilLeader && UserEvilLeader.ActionType == "Active") UpdateEvilLeaderAmount(amount);
            }
        }

        public void AddMassiveEarnCoin(long amount)
        {
            lock (_massiveEarnCoinLock)
            {
                // The stack only accumulates here and nothing is added to UserCoin, so queued coin
                // shows up in the balance only when the stack is paid out elsewhere.
                _massiveEarnCoinStack += amount;
                // Recomputed from the running total with a floor of 1: a stack of 1000 gives 25,
                // and a stack of 30 gives 30/40 = 0, which is raised to 1.
                _massiveEarnCoinDivision = Math.Max(1, _massiveEarnCoinStack / 40);
            }
        }

        // Gem
        public bool CanSpendGem(long amount)
        {
            return UserData.UserGem >= amount;
        }
        
        public void SpendGem(long amount)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("spend gem negative amount: " + amount);
                
                UserData.UserGem -= amount;
                UserDataDao.Save(UserData);
            }
        }

        public void EarnGem(long amount)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("earn gem negative amount: " + amount);
                
                // Unlike coin, gems have no overflow clamp.
                UserData.UserGem += amount;
                UserDataDao.Save(UserData);
            }
        }

        public void ResetGemTapCount()
        {
            // Resetting the count here starts a fresh cycle whenever a new target is drawn.
            UserData.CurrentGemTapCount = 0;
            if (UserPlayerSkillDict[PlayerSkillId.EarnGem].Level > 0)
            {
                // Random.Range with int bounds excludes the max, which is why the config max gets
                // +1. The skill then lowers the target by Amount percent: with a draw of 25 and an
                // Amount of 20, 25 × 0.8 = 20. Math.Round uses banker's rounding, so 22.5 becomes
                // 22.
                UserData.RewardGemTapCount = (int)Math.Round(UnityEngine.Random.Range(GetGeneralConfig("GemTapCountMin"), GetGeneralConfig("GemTapCountMax") + 1) * (1 - (UserPlayerSkillDict[PlayerSkillId.EarnGem].CurrentPlayerSkillUpgrade.Amount / 100f)));
            }
            else
            {
                UserData.RewardGemTapCount = UnityEngine.Random.Range(GetGeneralConfig("GemTapCountMin"), GetGeneralConfig("GemTapCountMax") + 1);
            }
        }
        
        public void UpdateGemTapCount()
        {
            // Taps count only while the player is idle, and any other action leaves the counter
            // unchanged.
            if (UserPlayer.ActionType != "Idle") return;
            
            UserData.CurrentGemTapCount += 1;
            
            // Because the check is >=, a target of 0 (for example from missing config) fires on
            // the very next tap.
            if (UserData.CurrentGemTapCount >= UserData.RewardGemTapCount)
            {
                ResetGemTapCount();
                // The new target is drawn before the flag is raised, so the next cycle starts
                // counting from zero at once.
                UserPlayer.TriggerPopGem = 1;
            }
        }
        
        // Intel

        public bool CanSpendIntel(long amount)
        {
            return UserData.UserIntel >= amount;
        }
        
        public void SpendIntel(long amount)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("spend intel negative amount: " + amount);

                UserData.UserIntel -= amount;
                UserDataDao.Save(UserData);
            }
        }

        public void EarnIntel(long amount)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("earn intel negative amount: " + amount);

                UserData.UserIntel += amount;
                UserDataDao.Save(UserData);
                // Update quest.
                UpdateQuestTask("GetIntel", amount);
            }
        }

        // PhaseToken

        public bool CanSpendPhaseToken(long amount)
        {
            return UserData.UserPhaseToken >= amount;
        }

        public void SpendPhaseToken(long amount)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("spend phase token negative amount: " + amount);

                UserData.UserPhaseToken -= amount;
                UserDataDao.Save(UserData);
            }
        }

        public void EarnPhaseToken(long amount)
        {
            lock (_currencyLock)
            {
                if (amount < 0) Debug.LogWarning("earn phase token negative amount: " + amount);

                // Phase tokens have no overflow clamp and no quest update.
                UserData.UserPhaseToken += amount;
                UserDataDao.Save(UserData);
            }
        }

        public void ResetIntelTapCount()
        {
            UserData.CurrentIntelTapCount = 0;
            if (UserPlayerSkillDict[PlayerSkillId.EarnIntel].Level > 0)
            {
                // Same target formula as the gem counter, using the EarnIntel skill and the intel
                // config keys.
                UserData.RewardIntelTapCount = (int)Math.Round(UnityEngine.Random.Range(GetGeneralConfig("IntelTapCountMin"), GetGeneralConfig("IntelTapCountMax") + 1) * (1 - (UserPlayerSkillDict[PlayerSkillId.EarnIntel].CurrentPlayerSkillUpgrade.Amount / 100f)));
            }
            else
            {
                UserData.RewardIntelTapCount = UnityEngine.Random.Range(GetGeneralConfig("IntelTapCountMin"), GetGeneralConfig("IntelTapCountMax") + 1);
            }
        }
        
        public void UpdateIntelTapCount()
        {
            if (UserPlayer.ActionType != "Idle") return;
            
            UserData.CurrentIntelTapCount += 1;
            
            if (UserData.CurrentIntelTapCount >= UserData.RewardIntelTapCount)
            {
                ResetIntelTapCount();
                UserPlayer.TriggerPopIntel = 1;
            }
        }
        

        public void CollectOfflineVaultCoin()
        {
            // An empty vault is skipped, so no save happens.
            if (UserData.OfflineVaultCoin > 0)
            {
                // Goes through the batched stack rather than EarnCoin, so the balance does not
                // change during this call.
                AddMassiveEarnCoin(UserData.OfflineVaultCoin);
                
                // Cleared and saved right after queuing, so a second collect adds nothing.
                UserData.OfflineVaultCoin = 0;
                
                UserDataDao.Save(UserData);
            }
        }

        public void CheckUpdateMaxProfit(long amount)
        {
            // Only a strictly higher profit counts, so matching the record neither saves nor
            // pushes news.
            if (UserStats.MaxPlayerInvestmentProfit < amount)
            {
                UserStats.MaxPlayerInvestmentProfit = amount;
                UserStatsDao.Save(UserStats);
                
                PushNews("NewMaxProfit");
            }
        }

        [Preload]
        public Dictionary<string, GeneralConfig> GeneralConfigDict
        {
            get
            {
                if (_GeneralConfigDict == null)
                    _GeneralConfigDict = GeneralConfigDao.GetAll().ToDictionary(x => x.Key);
                return _GeneralConfigDict;
            }
        }

        public int GetGeneralConfig (string key)
        {
            if (GeneralConfigDict.ContainsKey(key))
            {
                return GeneralConfigDict[key].Value;
            }
            else 
            {
                // A missing key is logged and read as 0, so for example a missing GemTapCountMax
                // turns the draw into Random.Range(min, 1).
                Debug.Log("general config " + key + " not found!");
                return 0;
            }
        }
        
        [Preload]
        public InitialConfig InitialConfig
        {
            get
            {
                if (_InitialConfig == null)
                    _InitialConfig = InitialConfigDao.GetAll().ToList().First();
                return _InitialConfig;
            }
        }
        
        [Preload]
        public List<RushGemConfig> RushGemConfigList
        {
            get
            {
                if (_RushGemConfigList == null)
                    _RushGemConfigList = RushGemConfigDao.GetAll().ToList();
                return _RushGemConfigList;
            }
        }
        
        public int GetRushGem(int remainTime)
        {
            // Picks the first entry, in DAO order, whose MaxPeriod covers remainTime, so the
            // result is the tightest band only if the rows are sorted by ascending MaxPeriod.
            var rushGemConfig = RushGemConfigList.FirstOrDefault(x => x.MaxPeriod >= remainTime);
            // Times beyond every band use the last entry, and an empty list makes Last throw.
            if (rushGemConfig == null) rushGemConfig = RushGemConfigList.Last();
            
            // Rounds up, so any remaining time costs at least one gem when the multiplier is
            // positive: 0.5 × 7 = 3.5 gives 4.
            return (int)Math.Ceiling(rushGemConfig.GemMultiplier * remainTime);
        }
        
        // Internals.
        public void UpdateFingerDown(bool fingerDown)
        {
            // Set by BackHUDView's tap pointer down and up handlers.
            _fingerDown = fingerDown;
        }
        public void UpdateOfflineVaultCoin(float elapsedOfflineGameTime)
        {
            // Offline periods shorter than 300 game-time seconds add nothing.
            if (elapsedOfflineGameTime < 300) return;
            
            // Offline income ignores buffs because withBuff is false.
            var activeHenchmanEarnCoinPerSecond = GetActiveHenchmanEarnCoinPerSecond(false);
            // The cap is the OfflineCoinCap skill amount scaled by OfflineCoinModifier.
            var offlineVaultCoinMax = UserPlayerSkillDict[PlayerSkillId.OfflineCoinCap].CurrentPlayerSkillUpgrade.Amount * OfflineCoinModifier;
            var offlineVaultCoinInc = activeHenchmanEarnCoinPerSecond * elapsedOfflineGameTime;

            // Adds the new income to the existing vault and clamps the total to the cap, then
            // truncates it to long: at 2 coin/s for 600 s, a vault of 500 and a cap of 1500 gives
            // min(1500, 1700) = 1500. A cap below the current vault lowers it.
            var newOfflineVaultCoin = (long)Math.Min(offlineVaultCoinMax, UserData.OfflineVaultCoin + offlineVaultCoinInc);
            // A result of 0 leaves the vault as it was and skips the save.
            if (newOfflineVaultCoin > 0)
            {
                UserData.OfflineVaultCoin = newOfflineVaultCoin;

                UserDataDao.Save(UserData);
            }
        }
        
        public float GetActiveHenchmanEarnCoinPerSecond(bool withBuff = true)
        {
            var activeHenchmanEarnCoinPerSecond = 0f;
            for (var i = 0; i < ActiveHenchmanList.Count; i++)
            {
                activeHenchmanEarnCoinPerSecond += GetEarnCoinPerSecond(ActiveHenchmanList[i], withBuff);
            }
            
            return activeHenchmanEarnCoinPerSecond;
        }
        
        public float GetEarnCoinPerSecond(UserHenchman userHenchman, bool withBuff = true)
        {
            // A null henchman contributes nothing, so callers can pass empty slots.
            if (userHenchman == null) return 0f;
            
            // Spreads one earn cycle's coin over its EarnCoinPeriod.
            return GetHenchmanEarnCoin(userHenchman, withBuff) / userHenchman.Henchman.EarnCoinPeriod;
        }
        
        // Active based.
        
        public float GetTotalEarnCoinPerMin()
        {
            var totalEarnCoinPerMin = 0f;
            
            foreach (var userHenchman in ActiveHenchmanList)
            {
                // Dividing the period by 60f turns it into minutes: 30 coin every 15 s gives 30 /
                // 0.25 = 120 per minute.
                totalEarnCoinPerMin += GetHenchmanEarnCoin(userHenchman, true) / (userHenchman.Henchman.EarnCoinPeriod / 60f);
            }
            
            return totalEarnCoinPerMin;
        }

        public float GetTotalEarnIntelPerMin()
        {
            var totalEarnIntelPerMin = 0f;
            
            foreach (var userHenchman in ActiveHenchmanList)
            {
                // Same per-minute conversion as the coin total, using the intel amount and
                // EarnIntelPeriod.
                totalEarnIntelPerMin += GetHenchmanEarnIntel(userHenchman, true) / (userHenchman.Henchman.EarnIntelPeriod / 60f);
            }
            
            return totalEarnIntelPerMin;
        }

        public bool HasShowRateUsPopup()
        {
            // Since && binds tighter than ?:, this reads RateUsPopup only when UserStats exists
            // and the FinishDialog tutorial is done, and otherwise returns false.
            return UserStats != null && IsTutorialFinished("FinishDialog") ? UserStats.RateUsPopup : false;
        }

        public bool HasGainFBFollowGem()
        {
            // Returns false until UserStats is loaded.
            return UserStats != null ? UserStats.FBFollowGem : false;
        }
    }
}
