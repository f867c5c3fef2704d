/*
 * Keeps the player's timed side characters and tap skills as small state machines, and lazily
 * caches the quest tables. An evil leader raid, a travelling salesman, a recommended henchman, the
 * player's tap state and each player skill are each a record loaded on first access from its DAO.
 * An Init method creates the record if it is missing. An Update…Action method then moves it
 * between string action types, resets ActionRemainTime from general config and saves it. NPC
 * transitions are serialized on _npcLock and skill timers on _playerSkillLock. The salesman and
 * the recommended henchman are each only allowed to trigger while the other is in "Cooldown".
 * Skill upgrades and activations feed UpdateCurrentEarnCoin, which caches the per-tap coin value
 * that boss taps pay out.
 */
using ZALNOLOR.Business;
using ZALNOLOR.Config;
using ZALNOLOR.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Tapjoy;

namespace ZALNOLOR.Services
{
    public partial class UserService
    {
        #region 狀態計時器運算

        /*
         * 
         * 反派進擊運算
         * UserEvilLeader - Cooldown - ActivateTrigger - 反派進擊請求 - 0
         * UserEvilLeader - Active - DefeatTrigger - 反派進擊結果 - 討伐數 - 0
         * UserEvilLeader - Leave - ComeTransition - 反派進擊來襲畫面 - 計時器 - 3
         * UserEvilLeader - LeaveTransition - CooldownTransition
         * 
         */
        public EvilLeader GetNextEvilLeader(bool completed)
        {
            // Picks the next raid leader after the current one ends. The completed flag decides
            // which branch runs: the upper branch can move forward, the lower one can only stay or
            // drop back. Indices come from UnityEngine.Random.Range with int arguments, whose
            // maximum is exclusive, so each "+ 1" makes the upper bound inclusive.
            var currentEvilLeader = GetEvilLeader(UserEvilLeader.Index);
            var index = currentEvilLeader.Index;

            if (completed)
            {
                // NextRequireAmount was projected by the "Leave" transition from how fast the last
                // leader fell. The first leader, in list order, whose requirement reaches that
                // projection becomes the base. If none does, the last leader is the base.
                var evilLeader = EvilLeaderList.FirstOrDefault(x => x.RequireAmount >= UserEvilLeader.NextRequireAmount) ?? EvilLeaderList.Last();
                // Rolls from the base index up to EvilLeaderIndexUp above it, capped at the last
                // leader's index. Example: base 5, IndexUp 2 gives Range(5, 8), so 5, 6 or 7.
                index = Math.Min(UnityEngine.Random.Range(evilLeader.Index, evilLeader.Index + GetGeneralConfig("EvilLeaderIndexUp") + 1), EvilLeaderList.Last().Index);
            }
            else
            {
                // On failure the index is rolled from EvilLeaderIndexDown below the current one up
                // to the current one. Example: current 4, IndexDown 2 gives Range(2, 5), so 2 to
                // 4. The result is then floored at 1 so the index can't fall below the first
                // leader.
                index = UnityEngine.Random.Range(currentEvilLeader.Index - GetGeneralConfig("EvilLeaderIndexDown"), currentEvilLeader.Index + 1);

                if (index < 1)
                {
                    index = 1;
                }
            }

            //單次跳關限制
            if (index - currentEvilLeader.Index > currentEvilLeader.StepUpLimit)
            {
                // Only upward jumps are clamped; a drop from the failure branch is never limited
                // here. Example: current 3, StepUpLimit 2, rolled 7: 7 - 3 = 4 > 2, so leader 5 is
                // returned instead.
                Debug.Log("current index:" + currentEvilLeader.Index + " next index: " + (currentEvilLeader.Index + currentEvilLeader.StepUpLimit));
                return GetEvilLeader(currentEvilLeader.Index + currentEvilLeader.StepUpLimit);
            }

            Debug.Log("current index:" + currentEvilLeader.Index + " next index: " + index);
            return GetEvilLeader(index);
        }

        /// <summary>
        /// Reads the first stored raid record on first access and caches it. This stays null until
        /// InitUserEvilLeader has created a record.
        /// </summary>
        [Preload]
        public UserEvilLeader UserEvilLeader
        {
            get
            {

                if (_UserEvilLeader == null)
                {
                    _UserEvilLeader = UserEvilLeaderDao.GetAll().FirstOrDefault();
                }
                return _UserEvilLeader;
            }
        }

        /// <summary>
        /// Seeds a raid record at leader 1 in "Cooldown" with no time left. It is created only when
        /// the backing field is still empty; the property getter is what fills that field from
        /// storage.
        /// </summary>
        public void InitUserEvilLeader()
        {
            if (_UserEvilLeader == null)
            {
                _UserEvilLeader = new UserEvilLeader()
                {
                    Index = 1,
                    Amount = 0,
                    RequireAmount = GetEvilLeader(1).RequireAmount,
                    ActionType = "Cooldown",
                    ActionRemainTime = 0
                };

                UserEvilLeaderDao.Create(_UserEvilLeader);
            }
        }

        /// <summary>
        /// Moves the raid record to the given action type and persists it. Each branch sets the
        /// timer or amounts the next phase reads. Any type not listed only has its name stored.
        /// </summary>
        public void UpdateEvilLeaderAction(string actionType)
        {
            switch (actionType)
            {
                case "Active":
                    {
                        UserEvilLeader.Amount = 0;
                        // The full raid length is the configured duration plus
                        // EvilLeaderDurationModifier. The "Leave" branch compares against this
                        // same sum to tell how much of the raid was used.
                        UserEvilLeader.ActionRemainTime = GetGeneralConfig("EvilLeaderDuration") + EvilLeaderDurationModifier;
                        UserEvilLeader.ActionType = actionType;
                        UserEvilLeaderDao.Save(UserEvilLeader);

                        CheckStartTutorial("EvilLeaderDialog");
                        break;
                    }
                case "Leave":
                    {
                        // If the timer is still at the full duration, the raid ended with no time
                        // used. The projection is then RequireAmount * 50, which also avoids
                        // dividing by zero in the formula below.
                        if (UserEvilLeader.ActionRemainTime == GetGeneralConfig("EvilLeaderDuration") + EvilLeaderDurationModifier)
                        {
                            UserEvilLeader.NextRequireAmount = UserEvilLeader.RequireAmount * 50;
                        }
                        else
                        {
                            // Projects what could have been reached over the full raid at the pace
                            // achieved: RequireAmount divided by the fraction of time used.
                            // Example: RequireAmount 1000, duration 60, 15 left: 1000 / (1 - 0.25)
                            // = 1333. GetNextEvilLeader reads this projection when choosing a
                            // leader.
                            UserEvilLeader.NextRequireAmount = (long)(UserEvilLeader.RequireAmount / (1f - ((float)UserEvilLeader.ActionRemainTime / (GetGeneralConfig("EvilLeaderDuration") + EvilLeaderDurationModifier))));
                        }

                        // Sets the short timer that the state table above lists as 3 for the
                        // raid's leave step.
                        UserEvilLeader.ActionRemainTime = 3;
                        UserEvilLeader.ActionType = actionType;
                        UserEvilLeaderDao.Save(UserEvilLeader);
                        break;
                    }
                case "Cooldown":
                    {
                        // Rolls a whole cooldown between the min and max config values, inclusive,
                        // then scales and rounds it. Example: min 300, max 600, roll 450, modifier
                        // 0.8 gives 360.
                        UserEvilLeader.ActionRemainTime = (int)Math.Round(UnityEngine.Random.Range(GetGeneralConfig("EvilLeaderMinCooldownTime"), GetGeneralConfig("EvilLeaderMaxCooldownTime") + 1) * EvilLeaderCooldownModifier);
                        UserEvilLeader.ActionType = actionType;
                        UserEvilLeaderDao.Save(UserEvilLeader);

                        CheckStartTutorial("HenchmanMenuDialog");
                        break;
                    }
                case "ComeTransition":
                    {
                        // Success means the previous leader's Amount reached its RequireAmount. A
                        // defeat through UpdateEvilLeaderAmount sets Amount equal to
                        // RequireAmount, so a defeat counts as completed. The chosen leader's
                        // requirement replaces the old one and progress restarts at 0.
                        var nextEvilLeader = GetNextEvilLeader(UserEvilLeader.Amount >= UserEvilLeader.RequireAmount);
                        UserEvilLeader.Index = nextEvilLeader.Index;
                        UserEvilLeader.Amount = 0;
                        UserEvilLeader.RequireAmount = nextEvilLeader.RequireAmount;
                        UserEvilLeader.ActionType = actionType;
                        UserEvilLeaderDao.Save(UserEvilLeader);
                        break;
                    }
                case "LeaveTransition":
                    {
                        // Success is judged by the same Amount against RequireAmount test used in
                        // "ComeTransition". Only a success feeds the achievement counter and the
                        // quest task.
                        if (UserEvilLeader.Amount >= UserEvilLeader.RequireAmount)
                        {
                            PushNews("EvilLeaderSuccess");
                            UpdateAchievementAmount("EvilLeaderSuccessCount", 1);
                            UpdateQuestTask("GetEvilLeader", 1);
                        }
                        else
                        {
                            PushNews("EvilLeaderFail");
                        }

                        UserEvilLeader.ActionType = actionType;
                        UserEvilLeaderDao.Save(UserEvilLeader);
                        break;
                    }
                default:
                    {
                        UserEvilLeader.ActionType = actionType;
                        UserEvilLeaderDao.Save(UserEvilLeader);
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds damage only while the raid is "Active". Progress stops at RequireAmount, and
        /// reaching it ends the raid. Example: RequireAmount 100, Amount 90: adding 5 passes 100 -
        /// 5 = 95 &gt; 90, so Amount becomes 95. Adding 15 fails the test, so Amount is clamped to
        /// 100 and "Leave" runs.
        /// </summary>
        public void UpdateEvilLeaderAmount(long amount)
        {
            if (UserEvilLeader.ActionType == "Active")
            {
                lock (_npcLock)
                {
                    if (UserEvilLeader.RequireAmount - amount > UserEvilLeader.Amount)
                    {
                        UserEvilLeader.Amount += amount;
                    }
                    else
                    {
                        UserEvilLeader.Amount = UserEvilLeader.RequireAmount;
                        UpdateEvilLeaderAction("Leave");
                    }
                }
            }
        }

        /// <summary>
        /// Ends an active raid early through the same "Leave" branch. Amount is left as it is, so
        /// the next leader is chosen as not completed unless the requirement was already met.
        /// </summary>
        public void GiveUpEvilLeader()
        {
            lock (_npcLock)
            {
                if (UserEvilLeader.ActionType == "Active")
                {
                    UpdateEvilLeaderAction("Leave");
                }
            }
        }

        /// <summary>
        /// A raid may start only when the agent record is in "Cooldown" and no quest return is
        /// pending. It also may not start while any started quest slot has less than 45 left on its
        /// timer.
        /// </summary>
        public bool CanTriggerEvilLeader()
        {
            return UserAgent.ActionType == "Cooldown" && !HasQuestReturn
                && !UserQuestSlotDict.Values.Any(x => x.ActionType == "Started" && x.ActionRemainTime < 45);
        }

        /*
         * 
         * 推流商運算
         * UserSalesman - Cooldown - ActivateTrigger - 檢查反派，Pop-up 請求 - 當前商品 - 0
         * UserSalesman - Active - DefeatTrigger - 檢查反派， Pop-up 關閉 - 當前商品
         * UserSalesman - Leave - 
         * 
         */
        [Preload]
        public UserSalesman UserSalesman
        {
            // Lazily loads the first stored salesman record, exactly as the raid getter does.
            get
            {
                if (_UserSalesman == null)
                {
                    _UserSalesman = UserSalesmanDao.GetAll().FirstOrDefault();
                }
                return _UserSalesman;
            }
        }

        /// <summary>
        /// A new salesman record starts in "Cooldown" with the full configured cooldown and no
        /// offer. A loaded record instead gets its Decoration object resolved again from
        /// DecorationId.
        /// </summary>
        public void InitUserSalesman()
        {
            if (_UserSalesman == null)
            {
                _UserSalesman = new UserSalesman()
                {
                    DecorationId = 0,
                    Decoration = null,
                    ActionType = "Cooldown",
                    ActionRemainTime = GetGeneralConfig("SalesmanCooldownTime")
                };

                UserSalesmanDao.Create(_UserSalesman);
            }
            else
            {
                _UserSalesman.Decoration = GetDecoration(_UserSalesman.DecorationId);
            }
        }

        /// <summary>
        /// Changes the salesman's state under _npcLock. "Active" only takes effect once the timer
        /// has reached 0, and it either opens an offer or falls back to "Cooldown".
        /// </summary>
        public void UpdateSalesmanAction(string actionType)
        {
            lock (_npcLock)
            {
                switch (actionType)
                {
                    case "Cooldown":
                        {
                            // Clears the offer and its discount so that no stale decoration stays
                            // attached during the cooldown.
                            UserSalesman.Decoration = null;
                            UserSalesman.DecorationId = 0;
                            UserSalesman.Discount = 0;
                            UserSalesman.ActionRemainTime = GetGeneralConfig("SalesmanCooldownTime");
                            UserSalesman.ActionType = "Cooldown";
                            UserSalesmanDao.Save(UserSalesman);
                            break;
                        }
                    case "Active":
                        {
                            // The outer check accepts any unowned, non-event decoration, including
                            // those with zero SalesmanWeight. If the check fails, the state is
                            // left unchanged.
                            if (UserSalesman.ActionRemainTime == 0 && UserDecorationDict.Values.Any(x => !x.IsOwned && !IsEventItem(x.Decoration)))
                            {
                                // Weighted draw over unowned, non-event decorations with positive
                                // weight. The roll lies in [0, total], and each weight is
                                // subtracted until the roll fits inside one. Example: weights 2,
                                // 5, 3 with roll 6.4: 6.4 > 2 leaves 4.4, and 4.4 <= 5 picks the
                                // second decoration.
                                var total = UserDecorationDict.Values.Where(x => !x.IsOwned && x.Decoration.SalesmanWeight > 0 && !IsEventItem(x.Decoration)).Sum(x => x.Decoration.SalesmanWeight);
                                var random = UnityEngine.Random.value * total;
                                var winner = default(UserDecoration);
                                foreach (var userDecoration in UserDecorationDict.Values.Where(x => !x.IsOwned && x.Decoration.SalesmanWeight > 0 && !IsEventItem(x.Decoration)))
                                {
                                    if (random <= userDecoration.Decoration.SalesmanWeight)
                                    {
                                        winner = userDecoration;
                                        break;
                                    }

                                    random -= userDecoration.Decoration.SalesmanWeight;
                                }

                                // The winner is null when every candidate had zero weight, because
                                // the total is then 0. In that case the salesman goes back to
                                // "Cooldown" instead of opening an empty offer.
                                if (winner != null)
                                {
                                    UserSalesman.Decoration = winner.Decoration;
                                    UserSalesman.DecorationId = winner.Decoration.DecorationId;
                                    // The discount is drawn in steps of 0.1 between the
                                    // decoration's min and max, inclusive. Example: min 0.2, max
                                    // 0.5 gives minD 2 and maxD 5, so Range(2, 6) times 0.1 yields
                                    // 0.2 to 0.5.
                                    var minD = (int)Mathf.Round(UserSalesman.Decoration.SalesmanMinDiscount * 10);
                                    var maxD = (int)Mathf.Round(UserSalesman.Decoration.SalesmanMaxDiscount * 10);
                                    UserSalesman.Discount = UnityEngine.Random.Range(minD, maxD + 1) * 0.1f;
                                    UserSalesman.ActionRemainTime = GetGeneralConfig("SalesmanPeriod");
                                    UserSalesman.ActionType = "Active";
                                    UserSalesmanDao.Save(UserSalesman);
                                }
                                else
                                {
                                    UserSalesman.Decoration = null;
                                    UserSalesman.DecorationId = 0;
                                    UserSalesman.Discount = 0;
                                    UserSalesman.ActionRemainTime = GetGeneralConfig("SalesmanCooldownTime");
                                    UserSalesman.ActionType = "Cooldown";
                                    UserSalesmanDao.Save(UserSalesman);
                                }
                            }

                            break;
                        }
                    default:
                        {
                            UserSalesman.ActionType = actionType;
                            UserSalesmanDao.Save(UserSalesman);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The salesman may trigger only while the recommended henchman is in "Cooldown", and
        /// CanTriggerRecommendHenchman checks the reverse. Together the two checks keep both from
        /// being triggered at once.
        /// </summary>
        public bool CanTriggerSalesman()
        {
            return UserRecommendHenchman.ActionType == "Cooldown";
        }

        /*
         * 
         * 狗頭軍師
         * UserRecommendHenchman - Cooldown - ActivateTrigger - 簡介POP-UP出現 - 推薦小弟 - 0
         * UserRecommendHenchman - Active - DefeatTrigger - POP-UP同時關閉 - 推薦小弟
         * UserRecommendHenchman - Leave
         * 
         */
        [Preload]
        public UserRecommendHenchman UserRecommendHenchman
        {
            // Lazily loads the first stored recommended-henchman record.
            get
            {
                if (_UserRecommendHenchman == null)
                {
                    _UserRecommendHenchman = UserRecommendHenchmanDao.GetAll().FirstOrDefault();
                }
                return _UserRecommendHenchman;
            }
        }

        /// <summary>
        /// A new record waits a fixed 600 before its first recommendation. Later cooldowns use the
        /// RecommendHenchmanCooldownTime config instead. A loaded record gets its Henchman object
        /// resolved again from HenchmanId.
        /// </summary>
        public void InitUserRecommendHenchman()
        {
            if (_UserRecommendHenchman == null)
            {
                _UserRecommendHenchman = new UserRecommendHenchman()
                {
                    HenchmanId = 0,
                    Henchman = null,
                    ActionType = "Cooldown",
                    ActionRemainTime = 600
                };

                UserRecommendHenchmanDao.Create(_UserRecommendHenchman);
            }
            else
            {
                _UserRecommendHenchman.Henchman = GetHenchman(_UserRecommendHenchman.HenchmanId);
            }
        }

        /// <summary>
        /// Drives the recommendation under _npcLock. "ComeTransition" picks a henchman without
        /// touching the timer, and "Active" then opens it. That order is needed, because "Active"
        /// drops back to "Cooldown" when no henchman has been picked.
        /// </summary>
        public void UpdateRecommendHenchmanAction(string actionType)
        {
            lock (_npcLock)
            {
                switch (actionType)
                {
                    case "Cooldown":
                        {
                            UserRecommendHenchman.Henchman = null;
                            UserRecommendHenchman.HenchmanId = 0;
                            UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanCooldownTime");
                            UserRecommendHenchman.ActionType = "Cooldown";
                            UserRecommendHenchmanDao.Save(UserRecommendHenchman);
                            break;
                        }
                    case "Active":
                        {
                            // Opens the recommendation only if the timer is at 0, a henchman was
                            // picked and the player still doesn't own it. If it was bought in
                            // between, the record resets to "Cooldown".
                            if (UserRecommendHenchman.ActionRemainTime == 0 && UserRecommendHenchman.Henchman != null && !GetUserHenchman(UserRecommendHenchman.HenchmanId).IsOwned)
                            {
                                UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanPeriod");
                                UserRecommendHenchman.ActionType = "Active";
                                UserRecommendHenchmanDao.Save(UserRecommendHenchman);
                            }
                            else
                            {
                                UserRecommendHenchman.Henchman = null;
                                UserRecommendHenchman.HenchmanId = 0;
                                UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanCooldownTime");
                                UserRecommendHenchman.ActionType = "Cooldown";
                                UserRecommendHenchmanDao.Save(UserRecommendHenchman);
                            }

                            break;
                        }
                    case "ComeTransition":
                        {
                            // Acts only once the timer has reached 0. With no unowned henchman
                            // that has a RecommendGem above 0, the record is left as it is.
                            if (UserRecommendHenchman.ActionRemainTime == 0)
                            {
                                if (UserHenchmanDict.Values.Any(x => !x.IsOwned && x.Henchman.RecommendGem > 0))
                                {
                                    // Ordering by a fresh random value for each element shuffles
                                    // the candidates, so the first one is a uniform random pick.
                                    var winner = UserHenchmanDict.Values.Where(x => !x.IsOwned && x.Henchman.RecommendGem > 0).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
                                    if (winner != null)
                                    {
                                        UserRecommendHenchman.Henchman = winner.Henchman;
                                        UserRecommendHenchman.HenchmanId = winner.Henchman.HenchmanId;
                                        UserRecommendHenchman.ActionType = actionType;
                                        UserRecommendHenchmanDao.Save(UserRecommendHenchman);
                                    }
                                    else
                                    {
                                        UserRecommendHenchman.Henchman = null;
                                        UserRecommendHenchman.HenchmanId = 0;
                                        UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanCooldownTime");
                                        UserRecommendHenchman.ActionType = "Cooldown";
                                        UserRecommendHenchmanDao.Save(UserRecommendHenchman);
                                    }
                                }
                            }

                            break;
                        }
                    default:
                        {
                            UserRecommendHenchman.ActionType = actionType;
                            UserRecommendHenchmanDao.Save(UserRecommendHenchman);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The reverse gate of CanTriggerSalesman.
        /// </summary>
        public bool CanTriggerRecommendHenchman()
        {
            return UserSalesman.ActionType == "Cooldown";
        }

        /*
         * 
         * 玩家計算
         * 點擊增加資源
         * 指頭運算
         * UserTap - Idle - TapTrigger - 判斷資源是否有達到 - 增加現金動畫
         * UserTap - Disabled - 如果按下要在現金動畫上增加 Floating指示
         * 
         */
        [Preload]
        public UserPlayer UserPlayer
        {
            // Lazily loads the first stored player tap record.
            get
            {
                if (_UserPlayer == null)
                {
                    _UserPlayer = UserPlayerDao.GetAll().FirstOrDefault();
                }
                return _UserPlayer;
            }
        }

        /// <summary>
        /// A new player record starts "Idle" with no timer.
        /// </summary>
        public void InitUserPlayer()
        {
            if (_UserPlayer == null)
            {
                _UserPlayer = new UserPlayer()
                {
                    ActionType = "Idle",
                    ActionRemainTime = 0
                };

                UserPlayerDao.Create(_UserPlayer);
            }
        }

        /// <summary>
        /// "Disabled" sets its timer to PlayerDisablePeriod. "Idle" and any other type only change
        /// the name, leaving the timer as it is. All cases save under _npcLock.
        /// </summary>
        public void UpdatePlayerAction(string actionType)
        {
            lock (_npcLock)
            {
                switch (actionType)
                {
                    case "Idle":
                        {
                            UserPlayer.ActionType = "Idle";
                            UserPlayerDao.Save(UserPlayer);
                            break;
                        }
                    case "Disabled":
                        {
                            UserPlayer.ActionRemainTime = GetGeneralConfig("PlayerDisablePeriod");
                            UserPlayer.ActionType = "Disabled";
                            UserPlayerDao.Save(UserPlayer);
                            break;
                        }
                    default:
                        {
                            UserPlayer.ActionType = actionType;
                            UserPlayerDao.Save(UserPlayer);
                            break;
                        }
                }
            }
        }

        /*
         * 
         * 玩家技能
         * UserPlayerSkill - Idle - ActivateTrigger - 判斷資源是否有達到 - 0
         * UserPlayerSkill - Active - ExecuteTrigger - 去計算效益 減少Remain - Remain
         * UserPlayerSkill - Cooldown - CooldownTrigger - 去計算效益 - remain
         * 
         */
        [Preload]
        public List<PlayerSkill> PlayerSkillList
        {
            // Skill definitions are loaded from storage once and kept for the session.
            get
            {
                if (_PlayerSkillList == null)
                {
                    _PlayerSkillList = PlayerSkillDao.GetAll().ToList();
                }
                return _PlayerSkillList;
            }
        }

        /// <summary>
        /// Returns null when no definition has the id.
        /// </summary>
        public PlayerSkill GetPlayerSkill(int playerSkillId)
        {
            return PlayerSkillList.FirstOrDefault(x => x.PlayerSkillId == playerSkillId);
        }

        [Preload]
        public List<PlayerSkillUpgrade> PlayerSkillUpgradeList
        {
            // Per-level upgrade rows are loaded once and kept for the session.
            get
            {
                if (_PlayerSkillUpgradeList == null)
                {
                    _PlayerSkillUpgradeList = PlayerSkillUpgradeDao.GetAll().ToList();
                }
                return _PlayerSkillUpgradeList;
            }
        }

        /// <summary>
        /// Returns null when no row exists for that skill and level, for example one past the
        /// highest level. NextPlayerSkillUpgrade is then null.
        /// </summary>
        public PlayerSkillUpgrade GetPlayerSkillUpgrade(int skillId, int level)
        {
            return PlayerSkillUpgradeList.FirstOrDefault(x => x.PlayerSkillId == skillId && x.Level == level);
        }

        [Preload]
        public Dictionary<int, UserPlayerSkill> UserPlayerSkillDict
        {
            // Keyed by PlayerSkillId, so a duplicate stored id makes ToDictionary throw. The field
            // is assigned before the loop, so UpdatePlayerSkillLocked can look up parent skills
            // through GetUserPlayerSkill without rebuilding the dictionary. Every stored level is
            // already present when those lookups run.
            get
            {
                if (_UserPlayerSkillDict == null)
                {
                    _UserPlayerSkillDict = UserPlayerSkillDao.GetAll().ToDictionary(x => x.PlayerSkillId);
                    foreach (var userPlayerSkill in _UserPlayerSkillDict.Values)
                    {
                        userPlayerSkill.PlayerSkill = GetPlayerSkill(userPlayerSkill.PlayerSkillId);
                        UpdatePlayerSkillInfo(userPlayerSkill);
                        UpdatePlayerSkillLocked(userPlayerSkill);
                    }
                }
                return _UserPlayerSkillDict;
            }
        }

        /// <summary>
        /// Returns null for a skill the player has no record for. UpdatePlayerSkillLocked treats
        /// that null as "no parent".
        /// </summary>
        public UserPlayerSkill GetUserPlayerSkill(int playerSkillId)
        {
            if (UserPlayerSkillDict.ContainsKey(playerSkillId))
            {
                return UserPlayerSkillDict[playerSkillId];
            }

            return null;
        }

        /// <summary>
        /// Creates a record for each defined skill the player lacks. A skill starts at level 1 when
        /// its level-1 upgrade costs nothing; otherwise it starts at level 0 and must be bought.
        /// </summary>
        public void InitUserPlayerSkill()
        {
            foreach (var playerSkill in PlayerSkillList)
            {
                if (!UserPlayerSkillDict.ContainsKey(playerSkill.PlayerSkillId))
                {
                    var userPlayerSkill = new UserPlayerSkill()
                    {
                        PlayerSkillId = playerSkill.PlayerSkillId,
                        Level = GetPlayerSkillUpgrade(playerSkill.PlayerSkillId, 1).UpgradeCurrencyCost == 0 ? 1 : 0,
                        ActionType = "Idle",
                        ActionRemainTime = 0,
                        PlayerSkill = playerSkill
                    };

                    UpdatePlayerSkillInfo(userPlayerSkill);
                    UpdatePlayerSkillLocked(userPlayerSkill);

                    UserPlayerSkillDao.Create(userPlayerSkill);
                    UserPlayerSkillDict.Add(playerSkill.PlayerSkillId, userPlayerSkill);
                }
            }
        }

        /// <summary>
        /// Charges the next level's cost, then refreshes the upgrade info with offset 1 before
        /// raising Level, so the info matches the new level. Example: level 2 sets Current to level
        /// 3 and Next to level 4, then Level becomes 3.
        /// </summary>
        public void UpgradeUserPlayerSkill(UserPlayerSkill userPlayerSkill)
        {
            var originLevel = userPlayerSkill.Level;

            SpendCurrency(userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType, userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyCost);
            UpdatePlayerSkillInfo(userPlayerSkill, 1);

            userPlayerSkill.Level++;

            UserPlayerSkillDao.Save(userPlayerSkill);

            //Update locked states
            foreach (var child in UserPlayerSkillDict.Values.Where(x => x.PlayerSkill.RequirePlayerSkillId == userPlayerSkill.PlayerSkillId))
            {
                // Skills that require this one may now meet their required level, so their Locked
                // flags are recomputed.
                UpdatePlayerSkillLocked(child);
            }

            //Update news
            if (originLevel == 0)
            {
                // A level of 0 before this upgrade means the skill has just been unlocked.
                PushNews("UnlockPlayerSkill", false);
            }

            //Update current boss tap
            if (userPlayerSkill.PlayerSkillId == PlayerSkillId.BossTap)
            {
                // The boss tap's per-tap value depends on its current upgrade, so the cached
                // payout is recomputed.
                UpdateCurrentEarnCoin();
            }

            // Maps the upgraded skill id to its quest counter; ids with no case here count toward
            // no quest.
            switch (userPlayerSkill.PlayerSkillId)
            {
                case PlayerSkillId.BossTap:
                    UpdateQuestTask("UpgradeBossTap", 1);
                    break;
                case 301:
                    UpdateQuestTask("UpgradeStock", 1);
                    break;
                case 302:
                    UpdateQuestTask("UpgradeResource", 1);
                    break;
            }
        }

        private void UpdatePlayerSkillInfo(UserPlayerSkill userPlayerSkill, int levelOffset = 0)
        {
            // The offset lets UpgradeUserPlayerSkill load the next level's rows before Level
            // itself is incremented.
            userPlayerSkill.CurrentPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level + levelOffset);
            userPlayerSkill.NextPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level + 1 + levelOffset);
        }

        private void UpdatePlayerSkillLocked(UserPlayerSkill userPlayerSkill)
        {
            var parent = GetUserPlayerSkill(userPlayerSkill.PlayerSkill.RequirePlayerSkillId);
            // A skill is locked only when its parent record exists and is below
            // RequirePlayerSkillLevel. Without a matching parent record, the skill is never
            // locked.
            userPlayerSkill.Locked = parent != null && parent.Level < userPlayerSkill.PlayerSkill.RequirePlayerSkillLevel;
        }

        /// <summary>
        /// The boss tap is an instant action: it only counts when the player is "Idle", and it pays
        /// the cached _currentBossTap. Other skills go "Active" for their current upgrade's
        /// Duration and then recompute the earnings.
        /// </summary>
        public void ActivePlayerSkill(UserPlayerSkill userPlayerSkill)
        {
            if (userPlayerSkill == null)
            {
                return;
            }

            if (userPlayerSkill.PlayerSkillId == PlayerSkillId.BossTap)      //boss tap
            {
                if (UserPlayer.ActionType == "Idle")
                {
                    UserPlayer.WakeUpFlag = true;
                    UserPlayer.PopEarnCoin = _currentBossTap;
                    UpdateAchievementAmount("TapCount", 1);
                    UpdateQuestTask("GetBossTap", 1);

                    _tapCountPerSecond++;

                    // A count of 0 is bumped to 1 so that the first tap registers on the player
                    // record right away.
                    if (UserPlayer.TapCountPerSecond == 0)
                    {
                        UserPlayer.TapCountPerSecond = 1;
                    }
                }
            }
            else
            {
                // LastUpdateTime marks the start of the active period.
                userPlayerSkill.LastUpdateTime = CurrentGameTime;
                userPlayerSkill.ActionRemainTime = userPlayerSkill.CurrentPlayerSkillUpgrade.Duration;
                userPlayerSkill.ActionType = "Active";

                UserPlayerSkillDao.Save(userPlayerSkill);

                if (userPlayerSkill.PlayerSkillId == PlayerSkillId.MassiveCoin) //massive coin
                {
                    CheckFinishTutorial("MassiveCoinButton");
                    UpdateAchievementAmount("MassiveCoinCount", 1);
                }
                else if (userPlayerSkill.PlayerSkillId == PlayerSkillId.HenchmanBuff)
                {
                    // Each henchman spot is flagged to trigger the buff.
                    foreach (var spot in UserHenchmanSpotList)
                    {
                        spot.TriggerBuff = true;
                    }
                }

                UserPlayer.ActiveSkillId = userPlayerSkill.PlayerSkillId;
                UpdateCurrentEarnCoin();
            }
        }

        /// <summary>
        /// Advances a skill only once its timer has run out. The order is "Active" to "Cooldown" to
        /// "Idle", and an "Idle" skill is saved unchanged. Calls are serialized on
        /// _playerSkillLock.
        /// </summary>
        public void UpdatePlayerSkill(UserPlayerSkill userPlayerSkill)
        {
            lock (_playerSkillLock)
            {
                if (userPlayerSkill.ActionRemainTime > 0) { }
                else
                {
                    switch (userPlayerSkill.PlayerSkillId)
                    {
                        case PlayerSkillId.MassiveCoin:   //massive coin
                            {
                                if (userPlayerSkill.ActionType == "Active")
                                {
                                    // Massive coin pays out once, when its active period ends,
                                    // with the amount truncated to int.
                                    EarnCoin((int)userPlayerSkill.CurrentPlayerSkillUpgrade.Amount, true);
                                    UserPlayer.TriggerMassiveCoin = (int)userPlayerSkill.CurrentPlayerSkillUpgrade.Amount;
                                }
                                break;
                            }
                    }

                    if (userPlayerSkill.ActionType == "Active")
                    {
                        // The cooldown is the upgrade's CooldownTime scaled by
                        // BossSkillCooldownModifier and rounded. Example: 120 * 0.75 = 90.
                        // Earnings are recomputed because the skill has left "Active".
                        userPlayerSkill.ActionRemainTime = (int)Math.Round(userPlayerSkill.CurrentPlayerSkillUpgrade.CooldownTime * BossSkillCooldownModifier);
                        userPlayerSkill.ActionType = "Cooldown";
                        UpdateCurrentEarnCoin();
                    }
                    else if (userPlayerSkill.ActionType == "Cooldown")
                    {
                        userPlayerSkill.ActionType = "Idle";
                    }

                    UserPlayerSkillDao.Save(userPlayerSkill);
                }
            }
        }

        public void RefreshAllPlayerSkill()
        {
            lock (_playerSkillLock)
            {
                foreach (var userPlayerSkill in UserPlayerSkillDict.Values)
                {
                    // Every skill is returned to "Idle" with no timer, which ends any active
                    // effect or cooldown.
                    userPlayerSkill.ActionType = "Idle";
                    userPlayerSkill.ActionRemainTime = 0;

                    UserPlayerSkillDao.Save(userPlayerSkill);
                }

                UpdateCurrentEarnCoin();
            }
        }

        public void UpdateCurrentEarnCoin()
        {
            // The per-tap value is the boss tap's current amount times BossTapModifier plus the
            // "MajorTrade" buff, rounded. Example: amount 10, modifier 1.0, buff 0.5 gives 15.
            var buffAmount = GetUserBuffAmount("MajorTrade");
            _currentBossTap = (long)Math.Round(UserPlayerSkillDict[PlayerSkillId.BossTap].CurrentPlayerSkillUpgrade.Amount * (BossTapModifier + buffAmount));

            var userBuff = UserBuffList.FirstOrDefault(x => x.BuffType == "CoinHold" && x.RemainTime > 0);
            if (userBuff != null)
            {
                // While a "CoinHold" buff has time left, the hold value is the same product times
                // the buff amount over 10. Example: 15 * 20 / 10 = 30.
                _currentCoinHold = (int)Math.Round(UserPlayerSkillDict[PlayerSkillId.BossTap].CurrentPlayerSkillUpgrade.Amount * (BossTapModifier + buffAmount) * userBuff.Amount / 10f);
            }
        }

        /*
         * 
         * 任務計算
         * UserQuestSlot - Idle - ActivateTrigger - 判斷動態任務是否有哪個低於1/3 X任務生成（Cost）- 任務需求 - X#1~6#0
         * UserQuestSlot - Started - DefeatTrigger - 判斷動態任務是否有一個歸0，則結束 - 任務需求 - X#1$2#0 - SuccessTrigger - 結束任務獎勵 - Bronze$200#1
         * 
         */
        [Preload]
        public List<QuestTaskType> QuestTaskTypeList
        {
            // Task type definitions are loaded once and kept.
            get
            {
                if (_QuestTaskTypeList == null)
                {
                    _QuestTaskTypeList = QuestTaskTypeDao.GetAll().ToList();
                }
                return _QuestTaskTypeList;
            }
        }

        /// <summary>
        /// Returns the first type with a matching TaskType, or null.
        /// </summary>
        public QuestTaskType GetQuestTaskType(string taskType)
        {
            return QuestTaskTypeList.FirstOrDefault(x => x.TaskType == taskType);
        }

        [Preload]
        public Dictionary<int, QuestTask> QuestTaskDict
        {
            // Quest tasks are keyed by QuestTaskId, and a duplicate id makes ToDictionary throw.
            get
            {
                if (_QuestTaskDict == null)
                {
                    _QuestTaskDict = QuestTaskDao.GetAll().ToDictionary(x => x.QuestTaskId);
                }
                return _QuestTaskDict;
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public QuestTask GetQuestTask(int questTaskId)
        {
            if (QuestTaskDict.ContainsKey(questTaskId))
            {
                return QuestTaskDict[questTaskId];
            }

            return null;
        }

        /// <summary>
        /// Tasks belonging to a fixed quest are matched by QuestId.
        /// </summary>
        public List<QuestTask> GetQuestTaskList(Quest quest)
        {
            return QuestTaskDict.Values.Where(x => x.QuestId == quest.QuestId).ToList();
        }

        /// <summary>
        /// Tasks belonging to a generated quest are matched by DynamicQuestId.
        /// </summary>
        public List<QuestTask> GetQuestTaskList(DynamicQuest dynamicQuest)
        {
            return QuestTaskDict.Values.Where(x => x.DynamicQuestId == dynamicQuest.DynamicQuestId).ToList();
        }

        [Preload]
        public List<UserQuestTask> UserQuestTaskList
        {
            // Each loaded user task is linked to its definition. A task whose definition is
            // missing keeps a null QuestTask.
            get
            {
                if (_UserQuestTaskList == null)
                {
                    _UserQuestTaskList = UserQuestTaskDao.GetAll().ToList();

                    foreach (var userQuestTask in _UserQuestTaskList)
                    {
                        userQuestTask.QuestTask = GetQuestTask(userQuestTask.QuestTaskId);
                    }
                }
                return _UserQuestTaskList;
            }
        }

        /// <summary>
        /// A slot's tasks are those whose Slot number matches.
        /// </summary>
        public List<UserQuestTask> GetUserQuestTaskList(UserQuestSlot userQuestSlot)
        {
            return UserQuestTaskList.Where(x => x.Slot == userQuestSlot.Slot).ToList();
        }

        [Preload]
        public Dictionary<int, Quest> QuestDict
        {
            // Quests are keyed by QuestId, and a duplicate id makes ToDictionary throw.
            get
            {
                if (_QuestDict == null)
                {
                    _QuestDict = QuestDao.GetAll().ToDictionary(x => x.QuestId);
                }
                return _QuestDict;
            }
        }

        /// <summary>
        /// Returns null for an unknown quest id.
        /// </summary>
        public Quest GetQuest(int questId)
        {
            if (QuestDict.ContainsKey(questId))
            {
                return QuestDict[questId];
            }

            return null;
        }

        #endregion
    }
}
