/*
 * Holds the user's henchman logic: the roster of idle and seated henchmen, their derived stats,
 * their lifecycle and their action state machine. Idle henchmen sit in a lazily built list ordered
 * by rank; seated ones sit in ActiveHenchmanList, keyed to spots. Unlock, dismiss, assign and
 * action changes run under _henchmanLock, save through the DAOs, and keep both lists in step
 * before calling OnActiveHenchmanChanged or OnHenchmanAvailabilityChanged. Henchmen returning from
 * quests pass through a queue of ids that UpdateQuestReturnHenchman drains one at a time once
 * CanTriggerQuestReturn allows it. Gacha and rank configs are loaded into dictionaries on first
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models;
using UnityEngine;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{

		/// <summary>
		/// Built on first read from UserHenchmanDict: owned henchmen with no spot, highest rank
		/// first. After that the cached list is only changed by the add and remove helpers, and
		/// assigning null makes the next read rebuild it.
		/// </summary>
		public List<UserHenchman> IdleHenchmanList {
			get {
				if (_IdleHenchmanList == null) {
					_IdleHenchmanList = UserHenchmanDict.Values
						.Where(x => GetUserHenchmanSpot(x) == null && x.IsOwned)
						.OrderByDescending(x => x.Henchman.Rank)
						.ToList();
				}
				return _IdleHenchmanList;
			}
			set { _IdleHenchmanList = value; }
		}

		/// <summary>
		/// A henchman already in the list is not added twice. The list is re-sorted with
		/// DescendingSort after every call, even when nothing was added.
		/// </summary>
		public void AddToIdleHenchmanList(UserHenchman userHenchman) {
			if (!IdleHenchmanList.Contains(userHenchman)) {
				IdleHenchmanList.Add(userHenchman);
			}
			IdleHenchmanList.Sort(UserHenchman.DescendingSort());
		}

		/// <summary>
		/// Removing a henchman that is not listed changes nothing, but the list is still re-sorted.
		/// </summary>
		public void RemoveFromIdleHenchmanList(UserHenchman userHenchman) {
			if (IdleHenchmanList.Contains(userHenchman)) {
				IdleHenchmanList.Remove(userHenchman);
			}
			IdleHenchmanList.Sort(UserHenchman.DescendingSort());
		}

		/// <summary>
		/// Wraps around, so the first henchman's previous is the last. The henchman must be in a
		/// non-empty list: First() throws on an empty list, and IndexOf returning -1 would give
		/// index -2.
		/// </summary>
		public UserHenchman GetPrevIdleHenchman(UserHenchman userHenchman) {
			if (userHenchman == IdleHenchmanList.First()) {
				return IdleHenchmanList.Last();
			}
			return IdleHenchmanList[IdleHenchmanList.IndexOf(userHenchman) - 1];
		}

		/// <summary>
		/// Mirrors GetPrevIdleHenchman. With three idle henchmen, the one at index 2 wraps to index
		/// 0.
		/// </summary>
		public UserHenchman GetNextIdleHenchman(UserHenchman userHenchman) {
			if (userHenchman == IdleHenchmanList.Last()) {
				return IdleHenchmanList.First();
			}
			return IdleHenchmanList[IdleHenchmanList.IndexOf(userHenchman) + 1];
		}

		/// <summary>
		/// Cycles in seat order, not in list order, by sorting on spot number. Every active
		/// henchman must have a spot, because GetUserHenchmanSpot(x).Spot is read without a null
		/// check.
		/// </summary>
		public UserHenchman GetPrevActiveHenchman(UserHenchman userHenchman) {
			List<UserHenchman> activeHenchmanListBySpot = ActiveHenchmanList
				.OrderBy(x => GetUserHenchmanSpot(x).Spot)
				.ToList();
			if (userHenchman == activeHenchmanListBySpot.First()) {
				return activeHenchmanListBySpot.Last();
			}
			return activeHenchmanListBySpot[activeHenchmanListBySpot.IndexOf(userHenchman) - 1];
		}

		public UserHenchman GetNextActiveHenchman(UserHenchman userHenchman) {
			List<UserHenchman> activeHenchmanListBySpot = ActiveHenchmanList
				.OrderBy(x => GetUserHenchmanSpot(x).Spot)
				.ToList();
			if (userHenchman == activeHenchmanListBySpot.Last()) {
				return activeHenchmanListBySpot.First();
			}
			return activeHenchmanListBySpot[activeHenchmanListBySpot.IndexOf(userHenchman) + 1];
		}

		/// <summary>
		/// Rounds through decimal to two places, half away from zero, then caps at 0.95. For
		/// example, 0.455 becomes 0.46, and 0.97 is capped to 0.95.
		/// </summary>
		public float GetBaseAccuracy(UserHenchman userHenchman) {
			float accuracy = (float) Math.Round((decimal) userHenchman.CurrentHenchmanUpgrade.Accuracy, 2, MidpointRounding.AwayFromZero);
			return accuracy > 0.95f ? 0.95f : accuracy;
		}

		/// <summary>
		/// The type bonus applies only to "Coin" henchmen, and AccuracyModifier is added before
		/// rounding. Base 0.5 with multiplier 1.2 and modifier 0.05 gives 0.6 + 0.05 = 0.65.
		/// </summary>
		public float GetInvestmentAccuracy(UserHenchman userHenchman) {
			float bonus = userHenchman.Henchman.HenchmanType == "Coin" ? userHenchman.Henchman.BonusAccuracyMultiplier : 1f;
			float accuracy = userHenchman.CurrentHenchmanUpgrade.Accuracy * bonus;
			accuracy = (float) Math.Round((decimal) (accuracy + AccuracyModifier(userHenchman)), 2, MidpointRounding.AwayFromZero);
			return accuracy > 0.95f ? 0.95f : accuracy;
		}

		/// <summary>
		/// Same formula as GetInvestmentAccuracy, but the bonus multiplier applies only to "Combat"
		/// henchmen.
		/// </summary>
		public float GetResourceAccuracy(UserHenchman userHenchman) {
			float bonus = userHenchman.Henchman.HenchmanType == "Combat" ? userHenchman.Henchman.BonusAccuracyMultiplier : 1f;
			float accuracy = userHenchman.CurrentHenchmanUpgrade.Accuracy * bonus;
			accuracy = (float) Math.Round((decimal) (accuracy + AccuracyModifier(userHenchman)), 2, MidpointRounding.AwayFromZero);
			return accuracy > 0.95f ? 0.95f : accuracy;
		}

		/// <summary>
		/// Same formula again, with the bonus limited to "Intel" henchmen.
		/// </summary>
		public float GetBlueprintAccuracy(UserHenchman userHenchman) {
			float bonus = userHenchman.Henchman.HenchmanType == "Intel" ? userHenchman.Henchman.BonusAccuracyMultiplier : 1f;
			float accuracy = userHenchman.CurrentHenchmanUpgrade.Accuracy * bonus;
			accuracy = (float) Math.Round((decimal) (accuracy + AccuracyModifier(userHenchman)), 2, MidpointRounding.AwayFromZero);
			return accuracy > 0.95f ? 0.95f : accuracy;
		}

		/// <summary>
		/// Applies the bonus multiplier whatever the type unless withBonus is false. The modifier
		/// is added before rounding, and the result is capped at 0.95.
		/// </summary>
		public float GetActiveAccuracy(UserHenchman userHenchman, bool withBonus = true) {
			float accuracy = AccuracyModifier(userHenchman) + userHenchman.CurrentHenchmanUpgrade.Accuracy * (withBonus ? userHenchman.Henchman.BonusAccuracyMultiplier : 1f);
			accuracy = (float) Math.Round((decimal) accuracy, 2, MidpointRounding.AwayFromZero);
			return accuracy > 0.95f ? 0.95f : accuracy;
		}

		/// <summary>
		/// Math.Round with no mode rounds halves to even, so a scaled value of 2.5 becomes 2 and
		/// 3.5 becomes 4.
		/// </summary>
		public int GetCombatMin(UserHenchman userHenchman) {
			return (int) Math.Round(userHenchman.CurrentHenchmanUpgrade.CombatMin * CombatModifier(userHenchman));
		}

		public int GetCombatMax(UserHenchman userHenchman) {
			return (int) Math.Round(userHenchman.CurrentHenchmanUpgrade.CombatMax * CombatModifier(userHenchman));
		}

		public int GetHealth(UserHenchman userHenchman) {
			return (int) Math.Round(userHenchman.CurrentHenchmanUpgrade.Health * HealthModifier(userHenchman));
		}

		/// <summary>
		/// With withBuff false this returns the raw upgrade rate, without EarnBoostModifier.
		/// </summary>
		public float GetHenchmanEarnCoin(UserHenchman userHenchman, bool withBuff = true) {
			if (withBuff) {
				return userHenchman.CurrentHenchmanUpgrade.EarnCoin * EarnBoostModifier(userHenchman);
			}
			return userHenchman.CurrentHenchmanUpgrade.EarnCoin;
		}

		public float GetHenchmanEarnIntel(UserHenchman userHenchman, bool withBuff = true) {
			if (withBuff) {
				return userHenchman.CurrentHenchmanUpgrade.EarnIntel * EarnBoostModifier(userHenchman);
			}
			return userHenchman.CurrentHenchmanUpgrade.EarnIntel;
		}

		public float GetHenchmanMovementSpeed(UserHenchman userHenchman) {
			return userHenchman.Henchman.MovementSpeed * MovementSpeedModifier(userHenchman);
		}

		/// <summary>
		/// The spot returned by GetUserHenchmanSpot is dereferenced directly, so the spot number
		/// must exist.
		/// </summary>
		public UserHenchman GetUserHenchmanBySpot(int spot) {
			UserHenchmanSpot userHenchmanSpot = GetUserHenchmanSpot(spot);
			return GetUserHenchman(userHenchmanSpot.HenchmanId);
		}

		#region Henchman

		/// <summary>
		/// Resets timers and flags for a fresh level-1 henchman and saves it. It then loads the
		/// current and next upgrade rows for level 1. A free spot seats the henchman right away;
		/// otherwise it joins the idle list. This path ends with CommitUnitOfWork, unlike the other
		/// operations here.
		/// </summary>
		public void UnlockHenchman(UserHenchman userHenchman) {
			lock (_henchmanLock) {
				UserHenchmanSpot userHenchmanSpot = GetFreshHenchmanSpot();
				userHenchman.ActionType = "Idle";
				userHenchman.ActionRemainTime = GetHenchmanAnimationTime("Idle");
				userHenchman.Level = 1;
				userHenchman.EarnCoinRemainTime = userHenchman.Henchman.EarnCoinPeriod;
				userHenchman.EarnIntelRemainTime = userHenchman.Henchman.EarnIntelPeriod;
				userHenchman.EarnGemRemainTime = userHenchman.Henchman.EarnGemPeriod;
				userHenchman.IsNew = true;
				userHenchman.IsOwned = true;
				UserHenchmanDao.Save(userHenchman);

				UpdateHenchmanInfo(userHenchman, userHenchman.Level);
				UpdateHenchmanSkillInfo(userHenchman);

				if (userHenchmanSpot != null) {
					userHenchmanSpot.UserHenchman = userHenchman;
					userHenchmanSpot.HenchmanId = userHenchman.HenchmanId;
					userHenchmanSpot.Show = true;
					UserHenchmanSpotDao.Save(userHenchmanSpot);
					ActiveHenchmanList.Add(userHenchman);
					OnActiveHenchmanChanged();
				}
				else {
					AddToIdleHenchmanList(userHenchman);
				}

				// Unlocking restarts the shared sleep cooldown from the current henchman-count
				// config.
				UserData.HenchmanSleepRemainTime = GetCurrentHenchmanCountConfig().HenchmanSleepCooldownTime;
				UserDataDao.Save(UserData);

				// Ranks 1 to 3 are announced as normal henchmen, and higher ranks as premium.
				if (userHenchman.Henchman.Rank <= 3) {
					PushNews("EarnNormalHenchman", false, userHenchman.HenchmanId);
				}
				else {
					PushNews("EarnPremiumHenchman", false, userHenchman.HenchmanId);
				}
				// Unlocking the recommended henchman moves the recommendation into "Cooldown".
				if (userHenchman.HenchmanId == UserRecommendHenchman.HenchmanId) {
					UpdateRecommendHenchmanAction("Cooldown");
				}

				CommitUnitOfWork();
			}
		}

		/// <summary>
		/// Returns without effect when the player can't afford the upgrade. The cost is read from
		/// NextHenchmanUpgrade before UpdateHenchmanInfo replaces it; reversing that order would
		/// charge the cost of the level after. Level is then copied from the new upgrade row, so it
		/// matches the row that was actually found.
		/// </summary>
		public void UpgradeHenchman(UserHenchman userHenchman) {
			if (!CanSpendCurrency(userHenchman.NextHenchmanUpgrade.UpgradeCurrencyType, userHenchman.NextHenchmanUpgrade.UpgradeCurrencyCost)) {
				return;
			}
			SpendCurrency(userHenchman.NextHenchmanUpgrade.UpgradeCurrencyType, userHenchman.NextHenchmanUpgrade.UpgradeCurrencyCost);
			UpdateStatsAction("HenchmanUpgradeCoinSpent", userHenchman.NextHenchmanUpgrade.UpgradeCurrencyCost);

			UpdateHenchmanInfo(userHenchman, userHenchman.Level + 1);
			UpdateAchievementAmount("HenchmanLevelUpCount", 1L);
			userHenchman.Level = userHenchman.CurrentHenchmanUpgrade.Level;
			UserHenchmanDao.Save(userHenchman);
			UpdateQuestTask("UpgradeHenchman", 1L);
		}

		/// <summary>
		/// Any level of 0 or below is treated as level 1 when loading the current and next upgrade
		/// rows.
		/// </summary>
		private void UpdateHenchmanInfo(UserHenchman userHenchman, int level) {
			if (level > 0) {
				userHenchman.CurrentHenchmanUpgrade = GetHenchmanUpgrade(userHenchman.Henchman.GrowthType, level);
				userHenchman.NextHenchmanUpgrade = GetNextHenchmanUpgrade(userHenchman.Henchman.GrowthType, level);
			}
			else {
				userHenchman.CurrentHenchmanUpgrade = GetHenchmanUpgrade(userHenchman.Henchman.GrowthType, 1);
				userHenchman.NextHenchmanUpgrade = GetNextHenchmanUpgrade(userHenchman.Henchman.GrowthType, 1);
			}
		}

		/// <summary>
		/// Saves only when the IsNew flag actually changes, so repeat reads cause no writes.
		/// </summary>
		public void ReadHenchman(UserHenchman userHenchman) {
			if (userHenchman.IsNew) {
				userHenchman.IsNew = false;
				UserHenchmanDao.Save(userHenchman);
			}
		}

		/// <summary>
		/// Does nothing if the henchman holds no spot. Otherwise it frees the spot, moves the
		/// henchman from the active list to the idle list and refreshes the active-dependent state.
		/// With active false, the move happens without news or the leave stat.
		/// </summary>
		public void DismissHenchman(UserHenchman userHenchman, bool active = true) {
			lock (_henchmanLock) {
				UserHenchmanSpot userHenchmanSpot = GetUserHenchmanSpot(userHenchman);
				if (userHenchmanSpot != null) {
					userHenchmanSpot.UserHenchman = null;
					userHenchmanSpot.HenchmanId = 0;
					UserHenchmanSpotDao.Save(userHenchmanSpot);

					ActiveHenchmanList.Remove(userHenchman);
					AddToIdleHenchmanList(userHenchman);

					OnActiveHenchmanChanged();

					if (active) {
						PushNews("SendOnVacation", false, userHenchman.Henchman.HenchmanId);
						UpdateStatsAction("NoPayLeaveCount", 1L);
					}
				}
			}
		}

		/// <summary>
		/// Seats the henchman in the given spot, moves it from the idle list to the active list and
		/// fires the active-change hook. All of this runs under the henchman lock.
		/// </summary>
		public void AssignHenchman(UserHenchman userHenchman, UserHenchmanSpot userHenchmanSpot) {
			lock (_henchmanLock) {
				userHenchmanSpot.UserHenchman = userHenchman;
				userHenchmanSpot.HenchmanId = userHenchman.HenchmanId;
				UserHenchmanSpotDao.Save(userHenchmanSpot);
				ActiveHenchmanList.Add(userHenchman);
				RemoveFromIdleHenchmanList(userHenchman);

				OnActiveHenchmanChanged();
			}
		}

		/// <summary>
		/// Weighted random pick among seated henchmen in an idle state, using DefenceChanceModifier
		/// as the weight. With weights 1 and 3 (sum 4) and a roll of 2.5, the first is skipped and
		/// 1.5 remains, so the second (weight 3) is picked. With no eligible henchman the loop is
		/// empty and null is returned.
		/// </summary>
		public UserHenchman GetDefenceHenchman() {
			float sum = ActiveHenchmanList
				.Where(x => x.ActionType == "Idle" || x.ActionType == "IdleFrenzy" || x.ActionType == "IdleStop")
				.Sum(x => DefenceChanceModifier(x));
			float random = UnityEngine.Random.value * sum;
			foreach (UserHenchman userHenchman in ActiveHenchmanList.Where(x => x.ActionType == "Idle" || x.ActionType == "IdleFrenzy" || x.ActionType == "IdleStop")) {
				float increment = DefenceChanceModifier(userHenchman);
				if (random <= increment) {
					return userHenchman;
				}
				random -= increment;
			}
			return null;
		}

		/// <summary>
		/// Gems are spent only when the henchman is "Wounded"; in any other state the call does
		/// nothing.
		/// </summary>
		public void RecoverHenchman(UserHenchman userHenchman, int recoverGem) {
			if (userHenchman.ActionType == "Wounded") {
				SpendGem(recoverGem);
				UpdateHenchmanAction(userHenchman, "Idle");
			}
		}

		/// <summary>
		/// Each case sets the remaining time and the new action type. The henchman is saved once
		/// after the switch, all under _henchmanLock. Unknown action types get zero time.
		/// </summary>
		public void UpdateHenchmanAction(UserHenchman userHenchman, string actionType) {
			lock (_henchmanLock) {
				switch (actionType) {
					case "Idle":
						userHenchman.ActionRemainTime = GetHenchmanAnimationTime("Idle");
						userHenchman.ActionType = actionType;
						OnHenchmanAvailabilityChanged();
						break;
					case "IdleSleep":
						// The sleep lock nests inside the henchman lock. Sleeping restarts the
						// shared sleep cooldown and clears the player's wake-up flag.
						lock (_henchmanSleepLock) {
							UserData.HenchmanSleepRemainTime = GetCurrentHenchmanCountConfig().HenchmanSleepCooldownTime;
							UserDataDao.Save(UserData);

							userHenchman.ActionRemainTime = 0;
							userHenchman.ActionType = actionType;
							UserPlayer.WakeUpFlag = false;
						}
						break;
					case "IdleFrenzy":
						// The frenzy base of 5 is scaled by FrenzyModifier and rounded half to
						// even.
						userHenchman.ActionRemainTime = (int) Math.Round(GetHenchmanAnimationTime("IdleFrenzy") * FrenzyModifier(userHenchman));
						userHenchman.ActionType = actionType;
						break;
					case "IdleStop":
						userHenchman.ActionRemainTime = GetHenchmanAnimationTime("IdleStop");
						userHenchman.ActionType = actionType;
						break;
					case "IdleAwake":
						// Waking holds the henchman for a fixed 2 and restarts the shared sleep
						// cooldown.
						userHenchman.ActionRemainTime = 2;
						userHenchman.ActionType = actionType;
						UserData.HenchmanSleepRemainTime = GetCurrentHenchmanCountConfig().HenchmanSleepCooldownTime;
						UserDataDao.Save(UserData);
						break;
					case "Disabled":
						userHenchman.ActionRemainTime = userHenchman.Henchman.FailDisablePeriod;
						userHenchman.ActionType = actionType;
						break;
					case "AgentWin":
					case "HenchmanWin":
						// Both win actions hold for a fixed 6.
						userHenchman.ActionRemainTime = 6;
						userHenchman.ActionType = actionType;
						break;
					case "Wounded":
						// The recovery modifier is added to the henchman's RecoverPeriod, not
						// multiplied.
						userHenchman.ActionRemainTime = userHenchman.Henchman.RecoverPeriod + HenchmanRecoveryModifier(userHenchman);
						userHenchman.ActionType = actionType;
						break;
					case "StartMissionComeTransition":
					case "FinishMissionComeTransition":
						userHenchman.ActionRemainTime = 0;
						userHenchman.ActionType = actionType;

						// Mission transitions change what is available, so the start, finish and
						// idle flags are recomputed.
						OnHenchmanAvailabilityChanged();
						break;
					case "QuestStartTransition":
						userHenchman.ActionRemainTime = 0;
						userHenchman.ActionType = actionType;
						UserPlayer.QuestStartTransitionHenchmanId = userHenchman.HenchmanId;
						break;
					case "QuestStart":
						userHenchman.ActionRemainTime = 0;
						userHenchman.ActionType = actionType;
						// Starts the quest-return dialog tutorial only if it has neither started
						// nor finished.
						if (!IsTutorialStarted("QuestReturnDialog") && !IsTutorialFinished("QuestReturnDialog")) {
							CheckStartTutorial("QuestReturnDialog");
						}
						break;
					case "QuestReturnTransition":
						userHenchman.ActionRemainTime = 0;
						userHenchman.ActionType = actionType;
						// Queues the id so that UpdateQuestReturnHenchman can later release it as
						// the next returning henchman.
						EnqueueQuestReturnHenchmanId(userHenchman.HenchmanId);
						UpdateHasQuestReturn();
						break;
					case "QuestReturn":
						userHenchman.ActionRemainTime = 0;
						userHenchman.ActionType = actionType;
						// A nonzero QuestReturnHenchmanId makes CanTriggerQuestReturn return false
						// until it is cleared.
						UserPlayer.QuestReturnHenchmanId = userHenchman.HenchmanId;
						Debug.Log("quest return henchman id = " + UserPlayer.QuestReturnHenchmanId);
						UpdateHasQuestReturn();
						if (!IsTutorialStarted("QuestButton3") && !IsTutorialFinished("QuestButton3")) {
							CheckStartTutorial("QuestButton3");
						}
						break;
					default:
						userHenchman.ActionRemainTime = 0;
						userHenchman.ActionType = actionType;
						break;
				}
				UserHenchmanDao.Save(userHenchman);
			}
		}

		public int GetHenchmanAnimationTime(string actionType) {
			switch (actionType) {
				case "Idle":
					// Unity's integer Random.Range excludes the maximum, so Idle lasts 6 or 7 and
					// IdleStop lasts 3 or 4.
					return UnityEngine.Random.Range(6, 8);
				case "IdleStop":
					return UnityEngine.Random.Range(3, 5);
				case "IdleFrenzy":
					return 5;
				default:
					return 0;
			}
		}

		/// <summary>
		/// The transition that brought the henchman back picks its next state: a failed mission
		/// leads to Disabled, an agent win to Wounded, and anything else to Idle.
		/// </summary>
		public void HenchmanArriveSeat(UserHenchman userHenchman) {
			if (userHenchman.ActionType == "FinishMissionLeaveTransitionFail") {
				UpdateHenchmanAction(userHenchman, "Disabled");
			}
			else if (userHenchman.ActionType == "AgentWinTransition") {
				UpdateHenchmanAction(userHenchman, "Wounded");
			}
			else {
				UpdateHenchmanAction(userHenchman, "Idle");
			}
			UserHenchmanDao.Save(userHenchman);
		}

		/// <summary>
		/// Full recompute after the set of seated henchmen changes. OnHenchmanAvailabilityChanged
		/// below runs only the availability subset.
		/// </summary>
		public void OnActiveHenchmanChanged() {
			UpdateHenchmanSkillAmount();
			UpdateCurrentEarnCoin();
			UpdateWakeUpHenchmanPeriod();
			UpdateCanStartMission();
			UpdateCanFinishMission();
			UpdateHasIdleActiveHenchman();
		}

		public void OnHenchmanAvailabilityChanged() {
			UpdateCanStartMission();
			UpdateCanFinishMission();
			UpdateHasIdleActiveHenchman();
		}

		#endregion

		#region QuestReturnHenchman

		public void EnqueueQuestReturnHenchmanId(int henchmanId) {
			// Each id appears in the queue at most once, however often it is enqueued.
			if (!HenchmanIdQueue.Contains(henchmanId)) {
				HenchmanIdQueue.Enqueue(henchmanId);
			}
		}
		public int DequeueQuestReturnHenchmanId() {
			if (HenchmanIdQueue.Count > 0) {
				return HenchmanIdQueue.Dequeue();
			}
			// 0 means the queue was empty; callers check for a value above 0.
			return 0;
		}
		/// <summary>
		/// Blocked while the quest-return dialog tutorial is running, while a return or return
		/// transition is in progress, or while the evil leader or agent is not in "Cooldown".
		/// </summary>
		public bool CanTriggerQuestReturn() {
			if (IsTutorialStarted("QuestReturnDialog")) {
				return false;
			}
			return UserPlayer.QuestReturnHenchmanId == 0 && UserPlayer.QuestReturnTransitionHenchmanId == 0 && UserEvilLeader.ActionType == "Cooldown" && UserAgent.ActionType == "Cooldown";
		}
		public void UpdateQuestReturnHenchman() {
			// One dequeue per allowed check, under _questReturnLock. An empty queue writes 0,
			// which leaves no transition pending.
			lock (_questReturnLock) {
				if (CanTriggerQuestReturn()) {
					UserPlayer.QuestReturnTransitionHenchmanId = DequeueQuestReturnHenchmanId();
					if (UserPlayer.QuestReturnTransitionHenchmanId > 0) {
						Debug.Log("send quest return henchman " + UserPlayer.QuestReturnTransitionHenchmanId);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Keyed by CoinGachaCount; ToDictionary throws if two rows share a count.
		/// </summary>
		[Preload]
		public Dictionary<int, CoinGachaConfig> CoinGachaConfigDict {
			get {
				if (_CoinGachaConfigDict == null) {
					_CoinGachaConfigDict = CoinGachaConfigDao.GetAll().ToDictionary(x => x.CoinGachaCount);
				}
				return _CoinGachaConfigDict;
			}
		}

		/// <summary>
		/// A pull count with no row of its own falls back to the last entry of the dictionary.
		/// </summary>
		public CoinGachaConfig GetCurrentCoinGachaConfig() {
			if (CoinGachaConfigDict.ContainsKey(UserStats.HenchmanCoinGachaCount)) {
				return CoinGachaConfigDict[UserStats.HenchmanCoinGachaCount];
			}
			return CoinGachaConfigDict.Values.Last();
		}

		[Preload]
		public Dictionary<int, HenchmanRankConfig> HenchmanRankConfigDict {
			get {
				if (_HenchmanRankConfigDict == null) {
					_HenchmanRankConfigDict = HenchmanRankConfigDao.GetAll().ToDictionary(x => x.Rank);
				}
				return _HenchmanRankConfigDict;
			}
		}

		/// <summary>
		/// Looks the rank up with the dictionary indexer, so an unknown rank throws
		/// KeyNotFoundException.
		/// </summary>
		public HenchmanRankConfig GetHenchmanRankConfig(int rank) {
			return HenchmanRankConfigDict[rank];
		}
	}
}
