/*
 * Caches catalog data and player records for decorations, events and henchmen, and changes and
 * saves the player's side of them. Each cached property reads all rows from its Dao on first
 * access, keeps them in a backing field, and links each player record to its catalog row by id.
 * The Init methods add a player record for every catalog entry that lacks one, so they depend on
 * both caches loading. Building EventDataDict also fills AllEventReferenceId, so event-item checks
 * only see data once the event cache has been read. Purchases and gacha rolls spend currency,
 * update and save records, then report achievements, news and stats.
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
		public float GetUserBuffAmount(string buffType)
		{
			// Adds up Amount over every buff of the given type, so stacked buffs combine (0.1 and
			// 0.2 give 0.3) and an unknown type gives 0.
			return UserBuffList.Where(x => x.BuffType == buffType).Sum(x => x.Amount);
		}

		#region Decoration

		[Preload]
		public Dictionary<int, Decoration> DecorationDict
		{
			get
			{
				if (_DecorationDict == null)
				{
					_DecorationDict = DecorationDao.GetAll().ToDictionary(x => x.DecorationId);
				}
				return _DecorationDict;
			}
		}

		public Decoration GetDecoration(int decorationId)
		{
			if (DecorationDict.ContainsKey(decorationId))
			{
				return DecorationDict[decorationId];
			}
			return null;
		}

		public long GetDecorationDiscountPrice(Decoration decoration)
		{
			// The cast truncates toward zero, so an amount of 99 at a discount of 0.5 gives 49,
			// not 50.
			return (long) (decoration.CurrencyAmount * UserSalesman.Discount);
		}

		public bool HasEnoughBlueprintCount(int decorationId)
		{
			UserDecoration userDecoration = GetUserDecoration(decorationId);
			if (userDecoration == null)
			{
				Debug.LogWarning("decoration not found - " + decorationId);
				return false;
			}
			// Blueprints are enough once the count reaches the requirement;
			// UpdateDecorationBlueprintCount never stores more than that.
			return userDecoration.BlueprintCount >= userDecoration.Decoration.RequireBlueprintCount;
		}

		public void UpdateDecorationBlueprintCount(Decoration decoration, int count = 1)
		{
			UserDecoration userDecoration = GetUserDecoration(decoration.DecorationId);
			userDecoration.BlueprintCount += count;
			// Clamps at the requirement, so with 5 required, 4 held and 3 added the stored count
			// is 5.
			if (userDecoration.BlueprintCount > userDecoration.Decoration.RequireBlueprintCount)
			{
				userDecoration.BlueprintCount = userDecoration.Decoration.RequireBlueprintCount;
			}
			UserDecorationDao.Save(userDecoration);
		}

		public void BuyDecoration(Decoration decoration, bool fromSalesman = false)
		{
			if (fromSalesman)
			{
				// The same discount formula is used again below for stats, so the spent and
				// recorded amounts match.
				SpendCurrency(decoration.CurrencyType, GetDecorationDiscountPrice(decoration));
			}
			else
			{
				SpendCurrency(decoration.CurrencyType, decoration.CurrencyAmount);
			}
			UserDecoration userDecoration = GetUserDecoration(decoration.DecorationId);
			userDecoration.IsOwned = true;
			UserDecorationDao.Save(userDecoration);

			// The bought decoration replaces whatever occupies the spot for its type.
			UserDecorationSpot userDecorationSpot = GetUserDecorationSpot(decoration.DecorationType);
			userDecorationSpot.Decoration = decoration;
			userDecorationSpot.DecorationId = decoration.DecorationId;
			UserDecorationSpotDao.Save(userDecorationSpot);

			// The salesman also leaves when his active offer is the same decoration bought through
			// the normal shop.
			if (fromSalesman || (UserSalesman.ActionType == "Active" && UserSalesman.DecorationId == decoration.DecorationId))
			{
				UpdateSalesmanAction("LeaveTransition");
			}
			
			UpdateAchievementAmount("CollectDecoration", 1);
			PushNews("BuyDecoration", true, 0, 0, 0, decoration.DecorationId);
			if (decoration.CurrencyType == "Coin")
			{
				UpdateStatsAction("DecorationCoinSpent", fromSalesman ? GetDecorationDiscountPrice(decoration) : decoration.CurrencyAmount);
			}
			else if (decoration.CurrencyType == "Gem")
			{
				UpdateStatsAction("DecorationGemSpent", fromSalesman ? GetDecorationDiscountPrice(decoration) : decoration.CurrencyAmount);
			}
		}

		[Preload]
		public Dictionary<int, UserDecoration> UserDecorationDict
		{
			get
			{
				if (_UserDecorationDict == null)
				{
					// Each record is linked to its catalog row; a record whose id is missing from
					// the catalog gets a null Decoration.
					_UserDecorationDict = UserDecorationDao.GetAll().ToDictionary(x => x.DecorationId);
					foreach (UserDecoration userDecoration in _UserDecorationDict.Values)
					{
						userDecoration.Decoration = GetDecoration(userDecoration.DecorationId);
					}
				}
				return _UserDecorationDict;
			}
		}

		public void InitUserDecoration()
		{
			// Records that already exist are skipped, so repeated calls only add decorations new
			// to the catalog. A new record starts owned when its catalog entry is marked Default.
			foreach (Decoration decoration in DecorationDict.Values)
			{
				if (!UserDecorationDict.ContainsKey(decoration.DecorationId))
				{
					UserDecoration userDecoration = new UserDecoration()
					{
						DecorationId = decoration.DecorationId,
						IsOwned = decoration.Default
					};
					UserDecorationDao.Create(userDecoration);
					UserDecorationDict.Add(userDecoration.DecorationId, userDecoration);
					userDecoration.Decoration = GetDecoration(userDecoration.DecorationId);
				}
			}
		}

		public UserDecoration GetUserDecoration(int decorationId)
		{
			if (UserDecorationDict.ContainsKey(decorationId))
			{
				return UserDecorationDict[decorationId];
			}
			return null;
		}

		[Preload]
		public List<UserDecorationSpot> UserDecorationSpotList
		{
			get
			{
				if (_UserDecorationSpotList == null)
				{
					_UserDecorationSpotList = UserDecorationSpotDao.GetAll().ToList();
				}
				return _UserDecorationSpotList;
			}
		}

		public UserDecorationSpot GetUserDecorationSpot(string decorationType)
		{
			return UserDecorationSpotList.FirstOrDefault(x => x.DecorationType == decorationType);
		}

		public void InitUserDecorationSpot()
		{
			// Builds one spot per distinct decoration type found in the catalog.
			foreach (string decorationType in DecorationDict.Values.Select(x => x.DecorationType).Distinct())
			{
				// The first catalog entry of the type, in dictionary enumeration order, decides
				// both the starting decoration and CanRemove for the spot.
				Decoration defaultDecoration = DecorationDict.Values.First(x => x.DecorationType == decorationType);
				UserDecorationSpot userDecorationSpot = GetUserDecorationSpot(decorationType);
				if (userDecorationSpot == null)
				{
					userDecorationSpot = new UserDecorationSpot()
					{
						DecorationId = defaultDecoration.Default ? defaultDecoration.DecorationId : 0,
						DecorationType = decorationType
					};
					UserDecorationSpotDao.Create(userDecorationSpot);
					UserDecorationSpotList.Add(userDecorationSpot);
				}
				// Runs for existing spots too, so links and CanRemove are refreshed from the
				// catalog on every call.
				userDecorationSpot.Decoration = GetDecoration(userDecorationSpot.DecorationId);
				userDecorationSpot.CanRemove = defaultDecoration.CanRemove;
			}
		}

		public void AssignDecoration(UserDecoration userDecoration, UserDecorationSpot userDecorationSpot)
		{
			// Spot changes are made under the same lock the henchman code uses, so readers holding
			// that lock never see a half-updated spot.
			lock (_henchmanLock)
			{
				if (userDecoration != null)
				{
					userDecorationSpot.Decoration = userDecoration.Decoration;
					userDecorationSpot.DecorationId = userDecoration.DecorationId;

					// Placing a decoration that earns currency restarts its countdown to the full
					// cooldown, so swapping decorations doesn't keep leftover progress.
					if (userDecorationSpot.Decoration.EarnCurrencyAmount > 0)
					{
						userDecorationSpot.EarnCurrencyRemainTime = userDecorationSpot.Decoration.EarnCooldownTime;
					}
				}
				else
				{
					// Passing a null decoration clears the spot to id 0.
					userDecorationSpot.Decoration = null;
					userDecorationSpot.DecorationId = 0;
				}
				UserDecorationSpotDao.Save(userDecorationSpot);
			}
		}

		/// <summary>
		/// Maps an event item type to the reference ids that appear in any event. It starts empty
		/// and is filled only by the EventDataDict getter.
		/// </summary>
		public Dictionary<string, HashSet<int>> AllEventReferenceId
		{
			get
			{
				if (_AllEventReferenceId == null)
				{
					_AllEventReferenceId = new Dictionary<string, HashSet<int>>();
				}
				return _AllEventReferenceId;
			}
		}

		public bool IsEventItem(Decoration decoration)
		{
			// Returns false for everything until EventDataDict has been read, because that is what
			// fills the reference sets.
			return AllEventReferenceId.ContainsKey("Decoration") && AllEventReferenceId["Decoration"].Contains(decoration.DecorationId);
		}

		public bool IsEventItem(Henchman henchman)
		{
			return AllEventReferenceId.ContainsKey("Henchman") && AllEventReferenceId["Henchman"].Contains(henchman.HenchmanId);
		}

		[Preload]
		public Dictionary<int, EventData> EventDataDict
		{
			get
			{
				if (_EventDataDict == null)
				{
					// Groups event items by EventId, creating an EventData on the first item of
					// each event, and records every item's reference id under its type.
					_EventDataDict = new Dictionary<int, EventData>();
					IEnumerable<EventItem> eventItemList = EventItemDao.GetAll();
					foreach (EventItem eventItem in eventItemList)
					{
						if (!_EventDataDict.ContainsKey(eventItem.EventId))
						{
							_EventDataDict[eventItem.EventId] = new EventData();
							_EventDataDict[eventItem.EventId].EventId = eventItem.EventId;
						}
						_EventDataDict[eventItem.EventId].EventItemList.Add(eventItem);

						if (!AllEventReferenceId.ContainsKey(eventItem.EventItemType))
						{
							AllEventReferenceId[eventItem.EventItemType] = new HashSet<int>();
						}
						AllEventReferenceId[eventItem.EventItemType].Add(eventItem.ReferenceId);
					}
				}
				return _EventDataDict;
			}
		}

		public EventData GetEventData(int eventId)
		{
			if (EventDataDict.ContainsKey(eventId))
			{
				return EventDataDict[eventId];
			}
			return null;
		}

		/// <summary>
		/// Rolls one non-bonus event item by weight, spends the gacha token cost, grants or
		/// upgrades the result and saves it. The ref arguments return the affected henchman or
		/// decoration, and duplicateEventItem reports a result that gave nothing new and was
		/// compensated instead.
		/// </summary>
		public EventItem GachaEventItem(EventData eventData, ref UserHenchman userHenchman, ref UserDecoration userDecoration, ref bool duplicateEventItem)
		{
			duplicateEventItem = false;
			// Random.Range with ints excludes its maximum, so the added one makes the configured
			// max reachable; with min 3 and max 5 the threshold is 3, 4 or 5.
			int distinctRange = UnityEngine.Random.Range(GetGeneralConfig("DistinctGachaEventItemMin"), GetGeneralConfig("DistinctGachaEventItemMax") + 1);
			List<EventItem> eventItemPool = null;
			// Once enough rolls in a row gave nothing new, the pool is narrowed to unowned items
			// and the streak restarts; if everything is owned the full non-bonus pool is used.
			if (UserData.EventGachaDuplicateCount >= distinctRange)
			{
				UserData.EventGachaDuplicateCount = 0;
				eventItemPool = eventData.EventItemList.Where(x => x.Rarity != "Bonus" &&
					((x.EventItemType == "Henchman" && GetUserHenchman(x.ReferenceId).IsOwned == false) ||
					(x.EventItemType == "Decoration" && GetUserDecoration(x.ReferenceId).IsOwned == false))).ToList();
				if (eventItemPool.Count == 0)
				{
					eventItemPool = eventData.EventItemList.Where(x => x.Rarity != "Bonus").ToList();
				}
			}
			else
			{
				eventItemPool = eventData.EventItemList.Where(x => x.Rarity != "Bonus").ToList();
			}

			float weightTotal = 0f;
			foreach (EventItem eventItem in eventItemPool)
			{
				weightTotal += eventItem.Weight;
			}
			// Walks the pool subtracting weights until the remainder fits an item. With weights 2,
			// 3, 5 and a random value of 0.45 the target is 4.5; it exceeds 2, leaves 2.5, which
			// fits 3, so the second item wins. If the pool is empty nothing is spent and null is
			// returned.
			float randomWeight = UnityEngine.Random.value * weightTotal;
			foreach (var eventItem in eventItemPool)
			{
				if (randomWeight <= eventItem.Weight)
				{
					// Currency is spent only once an item has been chosen.
					SpendCurrency("PhaseToken", GetGeneralConfig("GachaPhaseTokenAmount"));
					if (eventItem.EventItemType == "Henchman")
					{
						userHenchman = GetUserHenchman(eventItem.ReferenceId);
						if (userHenchman.IsOwned)
						{
							// An owned henchman gains a skill level up to 5; at 5 the roll counts
							// as a duplicate. Both cases extend the streak used by the threshold
							// above.
							if (userHenchman.SkillLevel < 5)
							{
								userHenchman.SkillLevel += 1;
								UserHenchmanDao.Save(userHenchman);
								UpdateHenchmanSkillInfo(userHenchman);
								UpdateHenchmanSkillAmount();
							}
							else
							{
								duplicateEventItem = true;
							}
							UserData.EventGachaDuplicateCount += 1;
						}
						else
						{
							// A new henchman or decoration ends the streak.
							UnlockHenchman(userHenchman);
							UserData.EventGachaDuplicateCount = 0;
						}

					}
					else if (eventItem.EventItemType == "Decoration")
					{
						userDecoration = GetUserDecoration(eventItem.ReferenceId);
						if (userDecoration.IsOwned)
						{
							duplicateEventItem = true;
							UserData.EventGachaDuplicateCount += 1;
						}
						else
						{
							userDecoration.IsOwned = true;
							UserDecorationDao.Save(userDecoration);
							UserDecorationSpot userDecorationSpot = GetUserDecorationSpot(userDecoration.Decoration.DecorationType);
							userDecorationSpot.Decoration = userDecoration.Decoration;
							userDecorationSpot.DecorationId = userDecoration.DecorationId;
							UserDecorationSpotDao.Save(userDecorationSpot);

							UpdateAchievementAmount("CollectDecoration", 1);
							PushNews("BuyDecoration", true, 0, 0, 0, userDecoration.DecorationId);

							UserData.EventGachaDuplicateCount = 0;
						}
					}
					// Saves the streak counter, which every branch above changes.
					UserDataDao.Save(UserData);

					if (duplicateEventItem)
					{
						string currencyType = string.Empty;
						int currencyAmount = 0;
						// Duplicates are paid with the fixed compensation amount.
						GachaEventItemCompensation(ref currencyType, ref currencyAmount);
						EarnCurrency(currencyType, currencyAmount);
					}
					return eventItem;
				}
				else
				{
					randomWeight -= eventItem.Weight;
				}
			}
			
			return null;
		}

		public void GachaEventItemCompensation(ref string currencyType, ref int currencyAmount)
		{
			currencyType = "Gem";
			currencyAmount = 10;
		}

		public bool CanCollectEventBonusItem(EventData eventData)
		{
			// True only when the bonus has not yet been collected and every non-bonus item of the
			// event is owned. An event with no bonus item still returns true once everything is
			// owned.
			foreach (EventItem eventItem in eventData.EventItemList)
			{
				if (eventItem.Rarity == "Bonus")
				{
					UserEvent userEvent = GetUserEvent(eventData.EventId);
					if (userEvent.BonusCollected)
					{
						return false;
					}
				}
				else
				{
					if (eventItem.EventItemType == "Henchman" && !GetUserHenchman(eventItem.ReferenceId).IsOwned)
					{
						return false;
					}
					if (eventItem.EventItemType == "Decoration" && !GetUserDecoration(eventItem.ReferenceId).IsOwned)
					{
						return false;
					}
				}
			}
			return true;
		}

		public void CollectEventBonusItem(EventData eventData)
		{
			// The bonus item's reference id is always looked up as a henchman, whatever its
			// EventItemType.
			EventItem eventItem = eventData.EventItemList.FirstOrDefault(x => x.Rarity == "Bonus");
			UserHenchman userHenchman = GetUserHenchman(eventItem.ReferenceId);
			if (userHenchman.IsOwned)
			{
				// An owned henchman at skill level 5 gets nothing more, but the bonus is still
				// marked collected.
				if (userHenchman.SkillLevel < 5)
				{
					userHenchman.SkillLevel += 1;
					UserHenchmanDao.Save(userHenchman);
					UpdateHenchmanSkillInfo(userHenchman);
					UpdateHenchmanSkillAmount();
				}
			}
			else
			{
				UnlockHenchman(userHenchman);
			}

			UserEvent userEvent = GetUserEvent(eventData.EventId);
			userEvent.BonusCollected = true;
			UserEventDao.Save(userEvent);
		}

		[Preload]
		public List<UserEvent> UserEventList
		{
			get
			{
				if (_UserEventList == null)
				{
					_UserEventList = UserEventDao.GetAll().ToList();
					foreach (UserEvent userEvent in _UserEventList)
					{
						// Links each saved event record to its event data; records for events no
						// longer present get null.
						userEvent.EventData = GetEventData(userEvent.EventId);
					}
				}
				return _UserEventList;
			}
		}

		public void InitUserEvent()
		{
			foreach (EventData eventData in EventDataDict.Values)
			{
				// Adds an uncollected record for each event that has none; existing records and
				// their BonusCollected flag are left alone.
				if (!UserEventList.Any(x => x.EventId == eventData.EventId))
				{
					UserEvent userEvent = new UserEvent()
					{
						EventId = eventData.EventId,
						BonusCollected = false
					};
					UserEventDao.Create(userEvent);
					UserEventList.Add(userEvent);
					userEvent.EventData = eventData;
				}
			}
		}

		public UserEvent GetUserEvent(int eventId)
		{
			return UserEventList.FirstOrDefault(x => x.EventId == eventId);
		}

		#endregion

		#region Henchman

		/// <summary>
		/// Recomputes every derived henchman and quest flag from the current lists; callers rely on
		/// these flags staying in step with the data.
		/// </summary>
		public void UpdateGlobalFlags()
		{
			UpdateWakeUpHenchmanPeriod();
			UpdateHasIdleActiveHenchman();
			UpdateCanStartMission();
			UpdateCanFinishMission();
			UpdateHasQuestStarted();
			UpdateHasQuestReturn();
		}

		public void UpdateWakeUpHenchmanPeriod()
		{
			// Among active henchmen with skill 137, the one with the smallest skill amount sets
			// the period; with none the period is 0.
			UserHenchman userHenchman = ActiveHenchmanList.Where(x => x.HenchmanSkill != null && x.HenchmanSkill.HenchmanSkillId == 137).OrderBy(x => x.HenchmanSkillLevel.Amount).FirstOrDefault();
			WakeUpHenchmanPeriod =  userHenchman != null ? (int)userHenchman.HenchmanSkillLevel.Amount : 0;
			// Only a finished or unset countdown is restarted, so a timer already running keeps
			// its remaining time.
			if (UserData.WakeUpHenchmanRemainTime == 0)
			{
				UserData.WakeUpHenchmanRemainTime = WakeUpHenchmanPeriod;
			}
		}

		public void UpdateHasQuestReturn()
		{
			HasQuestReturn = UserHenchmanDict.Values.Any(x => x.ActionType == "QuestReturnTransition" || x.ActionType == "QuestReturn");
		}

		public void UpdateHasQuestStarted()
		{
			HasQuestStarted = UserQuestSlotDict.Values.Any(x => x.ActionType == "Started");
		}

		public void UpdateCanStartMission()
		{
			// True when no active henchman is in any start-mission phase and at least one idle
			// henchman (Idle, IdleFrenzy or IdleStop) is not holding a mission.
			CanStartMission = (
				!ActiveHenchmanList.Any(x => x.ActionType == "StartMissionComeTransition" || x.ActionType == "StartMission" || x.ActionType == "StartMissionLeaveTransition") &&
				ActiveHenchmanList.Any(x => !IsHoldingMission(x) && (x.ActionType == "Idle" || x.ActionType == "IdleFrenzy" || x.ActionType == "IdleStop"))
			);
		}

		public void UpdateCanFinishMission()
		{
			// The mirror of the start check: no henchman in a finish-mission phase and at least
			// one idle henchman that does hold a mission.
			CanFinishMission = (
				!ActiveHenchmanList.Any(x => x.ActionType == "FinishMissionComeTransition" || x.ActionType == "FinishMission" || x.ActionType == "FinishMissionLeaveTransition" || x.ActionType == "FinishMissionLeaveTransitionFail") &&
				ActiveHenchmanList.Any(x => IsHoldingMission(x) && (x.ActionType == "Idle" || x.ActionType == "IdleFrenzy" || x.ActionType == "IdleStop"))
			);
		}

		public void UpdateHasIdleActiveHenchman()
		{
			HasIdleActiveHenchman = ActiveHenchmanList.Any(x => x.ActionType == "Idle" || x.ActionType == "IdleFrenzy" || x.ActionType == "IdleStop");
		}
		
		[Preload]
		public Dictionary<int, HenchmanCountConfig> HenchmanCountConfigDict
		{
			get
			{
				if (_HenchmanCountConfigDict == null)
				{
					_HenchmanCountConfigDict = HenchmanCountConfigDao.GetAll().ToDictionary(x => x.ActiveHenchmanCount);
				}
				return _HenchmanCountConfigDict;
			}
		}

		public HenchmanCountConfig GetCurrentHenchmanCountConfig()
		{
			// Looks up the config row keyed by the exact active henchman count; for any other
			// count it falls back to the last entry in enumeration order. Last throws if no
			// configs were loaded.
			if (HenchmanCountConfigDict.ContainsKey(ActiveHenchmanList.Count))
			{
				return HenchmanCountConfigDict[ActiveHenchmanList.Count];
			}
			return HenchmanCountConfigDict.Values.Last();
		}

		[Preload]
		public Dictionary<int, Henchman> HenchmanDict
		{
			get
			{
				if (_HenchmanDict == null)
				{
					// Catalog entries whose Platform is "IOS" are left out, so they never get
					// player records or appear in lookups.
					_HenchmanDict = HenchmanDao.GetAll().Where(x => x.Platform != "IOS").ToDictionary(x => x.HenchmanId);
				}
				return _HenchmanDict;
			}
		}

		public Henchman GetHenchman(int henchmanId)
		{
			if (HenchmanDict.ContainsKey(henchmanId))
			{
				return HenchmanDict[henchmanId];
			}
			return null;
		}

		public Henchman GetRandomPremiumHenchman()
		{
			// Shuffles rank 4 and 5 henchmen by random sort keys and takes the first; returns null
			// when there are none.
			return HenchmanDict.Values.Where(x => x.Rank == 4 || x.Rank == 5).OrderBy((x => UnityEngine.Random.value)).FirstOrDefault();
		}

		[Preload]
		public List<HenchmanUpgrade> HenchmanUpgradeList
		{
			get
			{
				if (_HenchmanUpgradeList == null)
				{
					_HenchmanUpgradeList = HenchmanUpgradeDao.GetAll().ToList();
				}
				return _HenchmanUpgradeList;
			}
		}

		public HenchmanUpgrade GetHenchmanUpgrade(string growType, int level)
		{
			return HenchmanUpgradeList.FirstOrDefault(x => x.GrowthType == growType && x.Level == level);
		}

		public HenchmanUpgrade GetNextHenchmanUpgrade(string growType, int level)
		{
			// Returns null once the given level is the highest defined for that growth type.
			return HenchmanUpgradeList.FirstOrDefault(x => x.GrowthType == growType && x.Level == level + 1);
		}

		[Preload]
		public ObservableDictionary<int, UserHenchman> UserHenchmanDict
		{
			get
			{
				if (_UserHenchmanDict == null)
				{
					// The loaded records are wrapped in an ObservableDictionary, and each is
					// linked to its catalog henchman and has its level and skill info computed
					// before first use.
					_UserHenchmanDict = new ObservableDictionary<int, UserHenchman>(
						UserHenchmanDao.GetAll().ToDictionary(x => x.HenchmanId)
					);
					foreach (UserHenchman userHenchman in _UserHenchmanDict.Values)
					{
						userHenchman.Henchman = GetHenchman(userHenchman.HenchmanId);
						UpdateHenchmanInfo(userHenchman, userHenchman.Level);
						UpdateHenchmanSkillInfo(userHenchman);
					}
				}
				return _UserHenchmanDict;
			}
		}

		// Henchman

		public bool IsHenchmanOwned(int henchmanId)
		{
			if (UserHenchmanDict.ContainsKey(henchmanId))
			{
				return UserHenchmanDict[henchmanId].IsOwned;
			}
			return false;
		}

		public UserHenchman GetUserHenchman(int henchmanId)
		{
			if (UserHenchmanDict.ContainsKey(henchmanId))
			{
				return UserHenchmanDict[henchmanId];
			}
			return null;
		}

		public int GetHenchmanCount(int rank)
		{
			// Counts every record of the rank, owned or not; the overloads below count owned ones
			// only.
			return UserHenchmanDict.Values.Count(x => x.Henchman.Rank == rank);
		}

		public int GetOwnedHenchmanCount(int rank)
		{
			return UserHenchmanDict.Values.Count(x => x.Henchman.Rank == rank && x.IsOwned);
		}

		public int GetOwnedHenchmanCount(string henchmanType)
		{
			return UserHenchmanDict.Values.Count(x => x.Henchman.HenchmanType == henchmanType && x.IsOwned);
		}

		public void InitUserHenchman()
		{
			foreach (Henchman henchman in HenchmanDict.Values)
			{
				// A new record starts unowned, idle, at skill level 1, and is linked and computed
				// just like a loaded one.
				if (!UserHenchmanDict.Values.Any(x => x.HenchmanId == henchman.HenchmanId))
				{
					UserHenchman userHenchman = new UserHenchman()
					{
						HenchmanId = henchman.HenchmanId,
						SkillLevel = 1,
						IsOwned = false,
						ActionType = "Idle"
					};
					UserHenchmanDao.Create(userHenchman);
					UserHenchmanDict.Add(henchman.HenchmanId, userHenchman);
					userHenchman.Henchman = henchman;
					UpdateHenchmanInfo(userHenchman, userHenchman.Level);
					UpdateHenchmanSkillInfo(userHenchman);
				}
			}
		}

		public List<UserHenchman> ActiveHenchmanList
		{
			get
			{
				if (_ActiveHenchmanList == null)
				{
					// Active means owned and placed in a henchman spot. The list is built on first
					// read and kept; this getter doesn't rebuild it when ownership or spots
					// change.
					_ActiveHenchmanList = UserHenchmanDict.Values.Where(x => GetUserHenchmanSpot(x) != null && x.IsOwned).ToList();
				}
				return _ActiveHenchmanList;
			}
		}

		#endregion
	}
}
