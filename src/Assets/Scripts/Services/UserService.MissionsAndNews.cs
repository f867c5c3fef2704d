/*
 * Runs the henchman mission cycle and the news feed for the player, and also handles mail reward
 * collection and lazily cached config tables. A mission slot (one UserMission per spot) moves from
 * "None" to "MissionStart" in StartMission, then to "Holding" in AcceptStartMission, then to
 * "MissionFinish" in FinishMission. It returns to "None" through AcceptFinishMission,
 * RecoverMission or RejectStartMission, while the henchman's action moves through matching come,
 * arrive and leave transitions. UserData.StartMission and UserData.FinishMission hold the slot
 * currently offered to the player, and each is cleared together with a cooldown reset. News
 * records live in a pool of persisted rows: PushNews fills or overwrites a row and either queues
 * it or makes it current, and AssignCurrentNewsRecord takes the next queued record only when no
 * record is current.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Linq;
using System.Collections.Generic;
using ZALNOLOR.Managers;
using ZALNOLOR.Models;
using ZALNOLOR.Business;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{
		/// <summary>
		/// Grants the attached amount of the mail on UserMail according to its type. Coin drops go
		/// through AddMassiveEarnCoin. Gem drops are only pushed to TriggerPopGem (truncated to
		/// int) and recorded in stats, split by whether the mail required watching a video. Any
		/// other mail type grants nothing here.
		/// </summary>
		public void CollectMailReward() {
			if (UserMail.Mail.MailType == "CoinDrop") {
				AddMassiveEarnCoin(UserMail.Amount);
			} else if (UserMail.Mail.MailType == "GemDrop") {
				UserPlayer.TriggerPopGem = (int)UserMail.Amount;
				if (UserMail.Mail.WatchAds) {
					UpdateStatsAction("MailWithVideoGems", UserPlayer.TriggerPopGem);
				} else {
					UpdateStatsAction("MailWithoutVideoGems", UserPlayer.TriggerPopGem);
				}
			}
		}

		/// <summary>
		/// Loaded from the DAO on first read and cached in the backing field. Later reads return
		/// the same list instance, so the table is read once unless the field is reset.
		/// </summary>
		[Preload]
		public	List<MissionZone>	MissionZoneList {
			get {
				if (_MissionZoneList == null) {
					_MissionZoneList = MissionZoneDao.GetAll().ToList();
				}
				return _MissionZoneList;
			}
		}

		/// <summary>
		/// Uses exact float equality on Accuracy, so only a value that matches a table row returns
		/// non-null.
		/// </summary>
		public MissionZone GetMissionZone(float accuracy) {
			return MissionZoneList.FirstOrDefault(x => x.Accuracy == accuracy);
		}

		/// <summary>
		/// Returns a finish zone 1–4 by treating Zone1..Zone3 of the matching row as cumulative
		/// probabilities, with whatever is left going to zone 4. While IsWithinInitialProfitCount
		/// holds, zone 3 is returned outright, which GetMissionZoneMultiplier turns into a 1.5 sell
		/// multiplier.
		/// </summary>
		public int GetRandomMissionZone(float accuracy) {
            if (IsWithinInitialProfitCount()) {
                return 3;
            }
			float randomValue = UnityEngine.Random.value;
			MissionZone missionZone = GetMissionZone(accuracy);
			// With no exact row, falls back to the row with the nearest Accuracy. First throws
			// InvalidOperationException if the table is empty.
			if (missionZone == null) {
				Debug.LogWarning ("Cant find missionzone, accuracy = " + accuracy);
				missionZone = MissionZoneList.OrderBy(x => Math.Abs(x.Accuracy - accuracy)).First();
			}
			Debug.Log("random mission zone with accuracy: " + accuracy);
			// Example: Zone1 0.2, Zone2 0.3, Zone3 0.4. A roll of 0.45 exceeds 0.2 but is within
			// 0.5, giving zone 2. A roll of 0.95 exceeds 0.9 and falls through to zone 4.
			if (randomValue <= missionZone.Zone1) {
				return 1;
			}
			if (randomValue <= missionZone.Zone1 + missionZone.Zone2) {
				return 2;
			}
			if (randomValue <= missionZone.Zone1 + missionZone.Zone2 + missionZone.Zone3) {
				return 3;
			}
			return 4;
		}

		/// <summary>
		/// Sell-price factor per zone, applied to BuyPrice in StartMission: zone 1 loses
		/// everything, zone 2 returns half, zone 3 gains 50 percent and zone 4 doubles. Unknown
		/// zones also yield 0.
		/// </summary>
		public float GetMissionZoneMultiplier(int zone) {
			switch (zone) {
				case 1:
				return 0;
				case 2:
				return (float)0.5;
				case 3:
				return (float)1.5;
				case 4:
				return 2;
				default:
				return 0;
			}
		}


		[Preload]
		public	List<Mission>	MissionList {
			get {
				if (_MissionList == null) {
					_MissionList = MissionDao.GetAll().ToList();
				}
				return _MissionList;
			}
		}
		
		/// <summary>
		/// Returns null when no mission has that id; UserMissionList checks for that null before
		/// resolving resource and decoration links.
		/// </summary>
		public Mission GetMission(int missionId) {
			return MissionList.FirstOrDefault(x => x.MissionId == missionId);
		}

		/// <summary>
		/// Picks a mission category by a weighted draw from the rank's config, then a random
		/// mission inside that category. Coin and gem stock weights are always counted. The
		/// resource weight counts only if some resource investment is unlocked, and the blueprint
		/// weight only if a blueprint candidate exists, so an excluded category gets no share of
		/// the range.
		/// </summary>
		public Mission GetRandomMission(int rank) {
			HenchmanRankConfig rankConfig = GetHenchmanRankConfig(rank);
			int totalWeight = rankConfig.MissionCoinWeight + rankConfig.MissionGemWeight;
			bool resourceAvailable = false;
			if (UserPlayerInvestmentList.Any(x => x.Unlocked && x.PlayerInvestment.InvestmentType == "Resource")) {
				totalWeight += rankConfig.MissionResourceWeight;
				resourceAvailable = true;
			}
			// The blueprint candidate is a blueprint mission whose decoration still lacks enough
			// blueprints and whose prerequisite quest is rewarded. It is shuffled by random sort
			// keys and picked up front so the final fallthrough can return it.
			Mission blueprintMission = MissionList.Where(x => x.MissionType == "Blueprint" && !HasEnoughBlueprintCount(x.DecorationId) && IsQuestRewarded(GetDecoration(x.DecorationId).PrerequisiteQuestId)).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
			if (blueprintMission != null) {
				totalWeight += rankConfig.MissionBlueprintWeight;
			}

			// Int Range excludes its maximum, so this rolls 1..totalWeight. Example: coin 5, gem
			// 2, resource 3 and blueprint 4 give 14. A roll of 8 passes coin (8>5, leaves 3),
			// passes gem (3>2, leaves 1) and lands in resource (1<=3).
			int randomIndex = UnityEngine.Random.Range(1, totalWeight + 1);
			if (randomIndex <= rankConfig.MissionCoinWeight) {
				return MissionList.Where(x => x.MissionType == "Stock" && x.CurrencyType == "Coin").OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
			}
			randomIndex -= rankConfig.MissionCoinWeight;
			if (randomIndex <= rankConfig.MissionGemWeight) {
				return MissionList.Where(x => x.MissionType == "Stock" && x.CurrencyType == "Gem").OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
			}
			randomIndex -= rankConfig.MissionGemWeight;
			// The resource band is only stepped over when its weight was added to the total, which
			// keeps the bands aligned with totalWeight.
			if (resourceAvailable) {
				if (randomIndex <= rankConfig.MissionResourceWeight) {
					// Only resource missions for unlocked investments qualify, matching the check
					// that added the weight.
					return MissionList.Where(x => x.MissionType == "Resource" && GetUserPlayerInvestment(x.ResourceId).Unlocked).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
				}
				randomIndex -= rankConfig.MissionResourceWeight;
			}
			// Whatever remains of the roll falls in the blueprint band.
			return blueprintMission;
		}


		/// <summary>
		/// On first load, each slot is linked to its Mission, and to its Resource or Decoration
		/// when the mission carries a positive id for them. Slots whose mission is not found keep
		/// those links unset. Later Adds from InitUserMission go straight into this cached list.
		/// </summary>
		[Preload]	
		public	List<UserMission>	UserMissionList {
			get {
				if (_UserMissionList == null) {
					_UserMissionList = UserMissionDao.GetAll().ToList();
					foreach (UserMission userMission in _UserMissionList) {
						userMission.Mission = GetMission(userMission.MissionId);
						if (userMission.Mission != null) {
							if (userMission.Mission.ResourceId > 0) {
								userMission.Resource = GetPlayerInvestment(userMission.Mission.ResourceId);
							}
							if (userMission.Mission.DecorationId > 0) {
								userMission.Decoration = GetDecoration(userMission.Mission.DecorationId);
							}
						}
					}
				}
				return _UserMissionList;
			}
		}

        /// <summary>
        /// Makes sure a slot row exists for every spot from 1 to the HenchmanSpotMax setting.
        /// Existing spots are left as they are; new ones start with ActionType "None" and are both
        /// persisted and added to the cached list.
        /// </summary>
        public void InitUserMission() {
			for (int i = 1; i <= GetGeneralConfig("HenchmanSpotMax"); i++) {
                UserMission userMission = GetUserMissionBySpot(i);
				if (userMission == null) {
					userMission = new UserMission();
					userMission.Spot = i;
					userMission.ActionType = "None";
					UserMissionDao.Create(userMission);
					UserMissionList.Add(userMission);
				}
			}
        }

		public UserMission GetUserMissionBySpot(int spot) {
			return UserMissionList.FirstOrDefault(x => x.Spot == spot);
		}
		
		/// <summary>
		/// Returns null when the henchman holds no spot; otherwise returns the slot sharing the
		/// henchman's spot number.
		/// </summary>
		public UserMission GetUserMission(UserHenchman userHenchman) {
            UserHenchmanSpot userHenchmanSpot = GetUserHenchmanSpot(userHenchman);
            if (userHenchmanSpot == null) {
                return null;
            }
            return GetUserMissionBySpot(userHenchmanSpot.Spot);
		}
		
		/// <summary>
		/// True only when the henchman's spot has a slot in "Holding", which is after
		/// AcceptStartMission and before FinishMission.
		/// </summary>
		public bool IsHoldingMission(UserHenchman userHenchman) {
			UserHenchmanSpot userHenchmanSpot = GetUserHenchmanSpot(userHenchman);
			if (userHenchmanSpot != null) {
				UserMission userMission = GetUserMissionBySpot(userHenchmanSpot.Spot);
				if (userMission != null && userMission.ActionType == "Holding") {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a slot to the empty "None" state. Price, zone and link fields keep their last
		/// values and are overwritten by the next StartMission.
		/// </summary>
		public void RemoveUserMission(UserMission userMission) {
			userMission.MissionId = 0;
			userMission.ActionType = "None";
			userMission.ActionRemainTime = 0;
			UserMissionDao.Save(userMission);
		}

		/// <summary>
		/// The price actually charged on acceptance: the stored BuyPrice scaled by the henchman's
		/// cost modifier and truncated to long. SellPrice and RecoverMission's refund use the
		/// unscaled BuyPrice.
		/// </summary>
		public long GetMissionBuyPrice(UserMission userMission, UserHenchman userHenchman) {
			return (long)(userMission.BuyPrice * MissionCostModifier(userHenchman));
		}

		/// <summary>
		/// Rolls the offer for the henchman's slot: the buy price, the finish zone (and so the sell
		/// price, fixed here) and the linked resource or decoration. It then marks the slot
		/// "MissionStart" and sends the henchman into its come transition. The henchman must hold a
		/// spot, since the slot is fetched through it.
		/// </summary>
		public UserMission StartMission(Mission mission, UserHenchman userHenchman) {
			HenchmanRankConfig rankConfig = GetHenchmanRankConfig(userHenchman.Henchman.Rank);

            UserMission userMission = GetUserMission(userHenchman);
			if (mission.MissionType == "Stock") {
				if (mission.CurrencyType == "Coin") {
					// Sets the price as a random portion of the player's coins, floored at
					// BASE_USER_COIN. Example: a portion of 0.1 with 5000 coins and a base of
					// 10000 gives 1000.
					userMission.BuyPrice = (long)(UnityEngine.Random.Range(rankConfig.MissionMinCoinPortion, rankConfig.MissionMaxCoinPortion) * Math.Max(UserData.UserCoin, BASE_USER_COIN));
				} else {
					userMission.BuyPrice = UnityEngine.Random.Range(rankConfig.MissionMinBuyInGem, rankConfig.MissionMaxBuyInGem + 1);
				}

				// The cap applies to both coin and gem stock prices; with a cap of 800, the 1000
				// above becomes 800.
				long missionCoinCap = CommonUIFunction.RandomRange(rankConfig.MissionMinCoinCap, rankConfig.MissionMaxCoinCap);
				if (userMission.BuyPrice > missionCoinCap) {
					userMission.BuyPrice = missionCoinCap;
				}
				userMission.FinishZone = GetRandomMissionZone(GetInvestmentAccuracy(userHenchman));
			} else if (mission.MissionType == "Resource") {
				userMission.ResourceShareCount = UnityEngine.Random.Range(mission.ResourceShareCountMin, mission.ResourceShareCountMax + 1);
				// Resource missions charge the fixed share price for the rolled share count.
				userMission.BuyPrice = userMission.ResourceShareCount * mission.ResourceSharePrice;
				userMission.FinishZone = GetRandomMissionZone(GetResourceAccuracy(userHenchman));
				userMission.Resource = GetPlayerInvestment(mission.ResourceId);
			} else if (mission.MissionType == "Blueprint") {
				// Blueprint prices use the mission's own fixed portion rather than a random one.
				userMission.BuyPrice = (long)(mission.BlueprintCoinPortion * Math.Max(UserData.UserCoin, BASE_USER_COIN));
				userMission.FinishZone = GetRandomMissionZone(GetBlueprintAccuracy(userHenchman));
				userMission.Decoration = GetDecoration(mission.DecorationId);
			}

			// Example: a BuyPrice of 800 in zone 3 gives a SellPrice of 1200; zone 1 gives 0.
			userMission.SellPrice = (long)(userMission.BuyPrice * GetMissionZoneMultiplier(userMission.FinishZone));
			userMission.MissionId = mission.MissionId;
			userMission.ActionType = "MissionStart";
			userMission.ActionRemainTime = 120;
			userMission.Mission = mission;
			UserMissionDao.Save(userMission);
			UpdateHenchmanAction(userHenchman, "StartMissionComeTransition");
			return userMission;
		}

		/// <summary>
		/// Called when the henchman reaches the player; the action check makes calls in any other
		/// state do nothing. Publishing the slot through UserData.StartMission is what makes the
		/// offer current for the player.
		/// </summary>
		public void ArriveStartMission(UserHenchman userHenchman) {
			if (userHenchman.ActionType == "StartMissionComeTransition") {
				UpdateHenchmanAction(userHenchman, "StartMission");
				UserMission userMission = GetUserMission(userHenchman);
				UserData.StartMission = userMission;
				UserDataDao.Save(UserData);
			}
		}

		/// <summary>
		/// Charges the scaled buy price in the mission's currency, moves the slot to "Holding" and
		/// the henchman into its leave transition, clears the current offer with a fresh cooldown
		/// and resets the henchman sleep timer. It runs under _henchmanLock and does nothing unless
		/// the slot is still "MissionStart", so a second accept or an earlier reject has no effect.
		/// </summary>
		public void AcceptStartMission(UserMission userMission) {
            lock (_henchmanLock) {
                if (userMission.ActionType == "MissionStart") {
                    UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);
                    SpendCurrency(userMission.Mission.CurrencyType, GetMissionBuyPrice(userMission, userHenchman));
                    userMission.ActionType = "Holding";
                    userMission.ActionRemainTime = 20;
                    UserMissionDao.Save(userMission);
                    UpdateHenchmanAction(userHenchman, "StartMissionLeaveTransition");
                    // Clears UserData.StartMission and restarts the offer cooldown; both accept
                    // and reject go through this so the next offer can appear.
                    UpdateStartMissionRemainTime();
                    UserPlayer.TriggerBubbleText = GetNpcText("StartMissionAccept", "Player");
                    UserData.HenchmanSleepRemainTime = GetCurrentHenchmanCountConfig().HenchmanSleepCooldownTime;
                    UserDataDao.Save(UserData);
                }
            }
		}

		/// <summary>
		/// Drops the offer without charging; passing showBubble as false suppresses the player's
		/// NPC line. It uses the same state guard and lock as AcceptStartMission.
		/// </summary>
		public void RejectStartMission(UserMission userMission, bool showBubble = true) {
            lock (_henchmanLock) {
                if (userMission.ActionType == "MissionStart") {
                    userMission.MissionId = 0;
                    userMission.ActionType = "None";
                    userMission.ActionRemainTime = 0;
                    UserMissionDao.Save(userMission);
                    UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);
                    UpdateHenchmanAction(userHenchman, "StartMissionLeaveTransition");
                    UpdateStartMissionRemainTime();
                    if (showBubble) {
                        UserPlayer.TriggerBubbleText = GetNpcText("StartMissionReject", "Player");
                    }
                }
            }
		}

		public void UpdateStartMissionRemainTime() {
			UserData.StartMission = null;
			UserData.StartMissionRemainTime = GetCurrentHenchmanCountConfig().NextStartMissionTime;
			UserDataDao.Save(UserData);
		}

        /// <summary>
        /// Counts successful missions from the three success achievements. Because it uses &lt;=,
        /// an InitialMissionProfitCount of 3 forces zone 3 while the combined count is 0 through 3,
        /// which covers four missions.
        /// </summary>
        public bool IsWithinInitialProfitCount() {
            long totalSuccessCount = GetUserAchievement("HenchmanSellStock").Amount + GetUserAchievement("HenchmanGetResource").Amount + GetUserAchievement("HenchmanGetBlueprint").Amount;
            return totalSuccessCount <= InitialConfig.InitialMissionProfitCount;
        }

		/// <summary>
		/// Moves a held slot to "MissionFinish" and calls the henchman over, but only when the
		/// henchman is in one of the three idle actions. Otherwise nothing changes and the call can
		/// be repeated later.
		/// </summary>
		public void FinishMission(UserMission userMission) {
			if (userMission.ActionType == "Holding") {
                UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);
				if (userHenchman.ActionType == "Idle" || userHenchman.ActionType == "IdleFrenzy" ||userHenchman.ActionType == "IdleStop") {
				   	userMission.ActionType = "MissionFinish";
				   	userMission.ActionRemainTime = 0;
				   	UserMissionDao.Save(userMission);
                    UpdateHenchmanAction(userHenchman, "FinishMissionComeTransition");
				}
            }
		}

		/// <summary>
		/// Mirrors ArriveStartMission for the finish step: it publishes the slot in
		/// UserData.FinishMission for the player to resolve.
		/// </summary>
		public void ArriveFinishMission(UserHenchman userHenchman) {
			if (userHenchman.ActionType == "FinishMissionComeTransition") {
				UpdateHenchmanAction(userHenchman, "FinishMission");
				UserMission userMission = GetUserMission(userHenchman);
				UserData.FinishMission = userMission;
				UserDataDao.Save(UserData);
			}
		}

		/// <summary>
		/// Spends gemAmount to get the full unscaled BuyPrice back in the mission's currency
		/// instead of the rolled SellPrice, then closes the finish offer and frees the slot. If the
		/// henchman is still at the player, it leaves through the failure transition.
		/// </summary>
		public void RecoverMission(UserMission userMission, int gemAmount) {
            lock (_henchmanLock) {
                SpendGem(gemAmount);
                UpdateStatsAction("RecoverGemCount", gemAmount);
                EarnCurrency(userMission.Mission.CurrencyType, userMission.BuyPrice);
                UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);
                if (userHenchman.ActionType == "FinishMission") {
                    UpdateHenchmanAction(userHenchman, "FinishMissionLeaveTransitionFail");
                }
                UserPlayer.TriggerBubbleText = GetNpcText("FinishMissionRecover", "Player");
                UpdateFinishMissionRemainTime();
                RemoveUserMission(userMission);
            }
		}
		
		/// <summary>
		/// Pays out by mission type, then sets the henchman's intel popup, sound, NPC line, quest
		/// and achievement progress by success or failure, and finally closes the finish offer and
		/// frees the slot. The _henchmanLock and the "MissionFinish" guard make it apply once.
		/// </summary>
		public void AcceptFinishMission(UserMission userMission) {
            lock (_henchmanLock) {
                if (userMission.ActionType == "MissionFinish") {
                    if (userMission.Mission.MissionType == "Stock") {
                        if (userMission.Mission.CurrencyType == "Gem") {
                            // Stock missions pay the rolled SellPrice whether or not the mission
                            // succeeded; coin payouts also feed the max-profit record.
                            EarnGem(userMission.SellPrice);
                        } else {
                            EarnCoin(userMission.SellPrice, false);
                            CheckUpdateMaxProfit(userMission.SellPrice);
                        }
                    } else if (userMission.Mission.MissionType == "Resource") {
                        if (userMission.MissionSuccess) {
                            UserPlayerInvestment userPlayerInvestment = GetUserPlayerInvestment(userMission.Mission.ResourceId);
                            // Takes the share-weighted average of the old buy price and the
                            // mission's share price. Example: 10 shares at 100 plus 5 mission
                            // shares at 40 give (1000 + 200) / 15 = 80.
                            userPlayerInvestment.BuyPrice = (userPlayerInvestment.BuyPrice * userPlayerInvestment.ShareCount + userMission.Mission.ResourceSharePrice * userMission.ResourceShareCount) / (userPlayerInvestment.ShareCount + userMission.ResourceShareCount);
                            userPlayerInvestment.ShareCount += userMission.ResourceShareCount;
                            UserPlayerInvestmentDao.Save(userPlayerInvestment);
                            // On the first shares of this investment, it is added to the owned
                            // list once.
                            if (!OwnedPlayerInvestmentList.Any(x => x.InvestmentId == userPlayerInvestment.InvestmentId)) {
                                OwnedPlayerInvestmentList.Add(userPlayerInvestment);
                            }
                        }
                    } else if (userMission.Mission.MissionType == "Blueprint") {
                        if (userMission.MissionSuccess) {
                            UpdateDecorationBlueprintCount(userMission.Decoration, 1);
                        }
                    }
                    
                    UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);

                    if (userMission.MissionSuccess) {
                        SoundManager.Play("sfx_trader_sell_profit");
                        // Intel gain is the profit percentage times the henchman's success
                        // multiplier. Example: buying at 1000 and selling at 1500 with a
                        // multiplier of 2 gives 50 * 2 = 100.
                        int intelPercent = (int)Math.Round((userMission.SellPrice - userMission.BuyPrice) / (float)userMission.BuyPrice * 100 * userHenchman.Henchman.TradeSuccessIntelMultiplier);
                        // Non-positive results are raised to 1, so a success always shows some
                        // gain.
                        if (intelPercent <= 0) {
                            intelPercent = 1;
                        }
                        userHenchman.TriggerPopIntel = intelPercent;
                        if (userHenchman.ActionType == "FinishMission") {
                            UpdateHenchmanAction(userHenchman, "FinishMissionLeaveTransition");
                        }
                        UserPlayer.TriggerBubbleText = GetNpcText("FinishMissionProfit", "Player");

                        UpdateQuestTask("GetMissionSuccess", 1);
                        if (userMission.Mission.MissionType == "Stock") {
                            UpdateAchievementAmount("HenchmanSellStock", 1);
                        } else if (userMission.Mission.MissionType == "Resource") {
                            UpdateAchievementAmount("HenchmanGetResource", 1);
                        } else if (userMission.Mission.MissionType == "Blueprint") {
                            UpdateAchievementAmount("HenchmanGetBlueprint", 1);
                        }

                        UpdateStatsAction("SuccessTrade");
                    } else {
                        SoundManager.Play("sfx_trader_sell_lost");
                        // Intel gain here is the loss percentage times the fail multiplier.
                        // Example: buying at 1000 and selling at 0 (zone 1) with a multiplier of
                        // 0.5 gives 50.
                        int intelPercent = (int)Math.Round((userMission.BuyPrice - userMission.SellPrice) / (float)userMission.BuyPrice * 100 * userHenchman.Henchman.TradeFailIntelMultiplier);
                        if (intelPercent <= 0) {
                            intelPercent = 1;
                        }
                        userHenchman.TriggerPopIntel = intelPercent;
                        if (userHenchman.ActionType == "FinishMission") {
                            UpdateHenchmanAction(userHenchman, "FinishMissionLeaveTransitionFail");
                        }
                        UserPlayer.TriggerBubbleText = GetNpcText("FinishMissionLoss", "Player");
                    }
                    // This runs last so every slot field is read before RemoveUserMission resets
                    // them, including the ActionType that the guard above checks.
                    UpdateFinishMissionRemainTime();
                    RemoveUserMission(userMission);
			    }
            }
		}

		public void UpdateFinishMissionRemainTime() {
			UserData.FinishMission = null;
			UserData.FinishMissionRemainTime = GetCurrentHenchmanCountConfig().NextFinishMissionTime;
			UserDataDao.Save(UserData);
		}

		/// <summary>
		/// PushNews scans this chance table in list order; it is cached after the first read like
		/// the other tables.
		/// </summary>
		[Preload]
		public	List<NewsConfig>	NewsConfigList {
			get {
			    if (_NewsConfigList == null) {
				    _NewsConfigList = NewsConfigDao.GetAll().ToList();
			    }
			    return _NewsConfigList;
			}
		}

		/// <summary>
		/// The list is loaded once, but every read reattaches each record's News object from its
		/// NewsId.
		/// </summary>
		[Preload]
		public	List<UserNewsRecord>	UserNewsRecordList {
			get {
			    if (_UserNewsRecordList == null) {
				    _UserNewsRecordList = UserNewsRecordDao.GetAll().ToList();
			    }
			    foreach (UserNewsRecord userNewsRecord in _UserNewsRecordList) {
				    userNewsRecord.News = GetNews(userNewsRecord.NewsId);
                }
                return _UserNewsRecordList;
			}
		}

		/// <summary>
		/// Pads the persisted pool up to NEWS_RECORD_COUNT with empty records (NewsId 0). If the
		/// pool already has that many or more, the count is zero or negative and nothing is
		/// created.
		/// </summary>
		public void InitUserNewsRecord() {
			int missingRecordCount = NEWS_RECORD_COUNT - UserNewsRecordList.Count();
			for (int i = 1; i <= missingRecordCount; i++) {
				UserNewsRecord userNewsRecord = new UserNewsRecord();
				userNewsRecord.NewsId = 0;
				UserNewsRecordDao.Create(userNewsRecord);
				UserNewsRecordList.Add(userNewsRecord);
                userNewsRecord.News = GetNews(userNewsRecord.NewsId);
			}
		}

		/// <summary>
		/// An investment can carry news only if it exists, is unlocked and has no news attached
		/// yet. AssignCurrentNewsRecord sets NewsId when the news goes live, which blocks further
		/// news for that investment.
		/// </summary>
		public bool UserPlayerInvestmentAvailableForNews(int investmentId) {
			UserPlayerInvestment userPlayerInvestment = GetUserPlayerInvestment(investmentId);
			if (userPlayerInvestment == null || !userPlayerInvestment.Unlocked || userPlayerInvestment.NewsId != 0) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Picks a news item of newsType, or of a randomly rolled type when newsType is empty, and
		/// stores it in a pool slot with the given context ids. It then queues the record, or makes
		/// it current at once when forced is true. Nothing happens when no matching news is found
		/// or when it equals the most recently queued item.
		/// </summary>
		public void PushNews(string newsType = "", bool forced = false, int henchmanId = 0, int investmentId = 0, long investmentAmount = 0, int decorationId = 0, int questId = 0) {
			string targetNewsType = newsType;
			int targetHenchmanId = henchmanId;
			int targetInvestmentId = investmentId;

			if (string.IsNullOrEmpty(targetNewsType)) {
				// Rolls against cumulative chances, subtracting each entry's chance as the scan
				// passes it. Example: with chances 0.3 then 0.5, a roll of 0.6 exceeds 0.3 and
				// leaves 0.3, which is within 0.5, so the second type wins. Zero-chance entries
				// are never chosen, and if the roll exceeds every chance the type keeps the value
				// passed in.
				float newsChance = UnityEngine.Random.value;
				foreach (NewsConfig newsConfig in NewsConfigList) {
					if (newsConfig.Chance > 0 && newsChance <= newsConfig.Chance) {
						targetNewsType = newsConfig.NewsType;
						break;
					}
					newsChance -= newsConfig.Chance;
				}
			}

			News news = null;
			if (targetNewsType == "OwnedPlayerInvestment") {
				// The investment id comes from the chosen news, so only investments that are free
				// for news are eligible.
				news = NewsList.Where(x => x.NewsType == "OwnedPlayerInvestment" && UserPlayerInvestmentAvailableForNews(x.ReferenceId)).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
				if (news != null) {
					targetInvestmentId = news.ReferenceId;
				}
			} else if (targetNewsType == "InactiveHenchman") {
				// Targets an owned henchman without a spot; if there is none, no news is pushed.
				UserHenchman personalTrader = UserHenchmanDict.Values.Where(x => GetUserHenchmanSpot(x) == null && x.IsOwned).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
				if (personalTrader == null) {
					return;
				}
				targetHenchmanId = personalTrader.HenchmanId;
				news = NewsList.Where(x => x.NewsType == "InactiveHenchman").OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
			} else {
				news = NewsList.Where(x => x.NewsType == targetNewsType).OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
			}

			if (news != null) {
				// Skips an immediate repeat of the last queued item; the queue is not otherwise
				// deduplicated.
				if (NewsRecordQueue.Count == 0 || NewsRecordQueue.Last().News.NewsId != news.NewsId) {
					// Reuses an empty record first; once the pool is full, the record with the
					// oldest PublishGameTime is overwritten.
					UserNewsRecord userNewsRecord = UserNewsRecordList.FirstOrDefault(x => x.NewsId == 0);
					if (userNewsRecord == null) {
						userNewsRecord = UserNewsRecordList.OrderBy(x => x.PublishGameTime).First();
					}

                    userNewsRecord.NewsId = news.NewsId;
                    userNewsRecord.News = news;
                    userNewsRecord.HenchmanId = targetHenchmanId;
                    userNewsRecord.InvestmentId = targetInvestmentId;
                    userNewsRecord.InvestmentAmount = investmentAmount;
                    userNewsRecord.DecorationId = decorationId;
                    userNewsRecord.PublishGameTime = CurrentGameTime;
					UserNewsRecordDao.Save(userNewsRecord);
                    if (!forced) {
                   	    EnqueueNews(userNewsRecord);
                    } else {
						ForceAssignCurrentNewsRecord(userNewsRecord);
                    }
				}
			}
		}

        /// <summary>
        /// Sets a start-of-game item directly as current, without persisting it or using the pool
        /// or queue. At least one "StartGame" news must exist.
        /// </summary>
        public void AssignGameStartNews() {
			News news = NewsList.Where(x => x.NewsType == "StartGame").OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
            UserNewsRecord userNewsRecord = new UserNewsRecord();
            userNewsRecord.News = news;
            userNewsRecord.NewsId = news.NewsId;
            UserData.CurrentNewsRecord = userNewsRecord;
        }

		public void ClearCurrentNewsRecord() {
			UserData.CurrentNewsRecord = null;
        }

		/// <summary>
		/// Bypasses the queue: it replaces whatever is current and restarts the news cooldown.
		/// </summary>
		public void ForceAssignCurrentNewsRecord(UserNewsRecord userNewsRecord) {
			UserData.CurrentNewsRecord = userNewsRecord;
			UserData.NewsRemainTime = GetGeneralConfig("NewsCooldownTime");
		}
		
		/// <summary>
		/// Takes the next queued record only when none is current. An empty queue leaves the
		/// current record null and the cooldown untouched.
		/// </summary>
		public void AssignCurrentNewsRecord() {
			if (UserData.CurrentNewsRecord != null) {
				return;
			}

            UserData.CurrentNewsRecord = DequeueNews();
			if (UserData.CurrentNewsRecord != null) {
				// Investment news also binds to its investment under _playerInvestmentLock: the
				// investment gets the news, and its refresh countdown restarts scaled by the stock
				// or resource period modifier. Example: a refresh time of 60 with a modifier of
				// 0.8 gives 48.
				if (UserData.CurrentNewsRecord.News.NewsType == "OwnedPlayerInvestment") {
                    lock (_playerInvestmentLock) {
                        UserPlayerInvestment userPlayerInvestment = GetUserPlayerInvestment(UserData.CurrentNewsRecord.News.ReferenceId);
                        if (userPlayerInvestment.PlayerInvestment.InvestmentType == "Stock") {
                            userPlayerInvestment.RemainRefreshTime = (int)Math.Round(userPlayerInvestment.PlayerInvestment.InvestmentRefreshTime * StockRefreshPeriodModifier);
                        } else if (userPlayerInvestment.PlayerInvestment.InvestmentType == "Resource") {
                            userPlayerInvestment.RemainRefreshTime = (int)Math.Round(userPlayerInvestment.PlayerInvestment.InvestmentRefreshTime * ResourceRefreshPeriodModifier);
                        }
                        userPlayerInvestment.News = UserData.CurrentNewsRecord.News;
                        userPlayerInvestment.NewsId = UserData.CurrentNewsRecord.News.NewsId;
                        UserPlayerInvestmentDao.Save(userPlayerInvestment);
                    }
				}
				
				UserData.NewsRemainTime = GetGeneralConfig("NewsCooldownTime");
			}
		}

		public void EnqueueNews(UserNewsRecord userNewsRecord) {
			NewsRecordQueue.Enqueue(userNewsRecord);
		}

		/// <summary>
		/// Returns null on an empty queue instead of throwing.
		/// </summary>
		public UserNewsRecord DequeueNews() {
			if (NewsRecordQueue.Count > 0) {
				return NewsRecordQueue.Dequeue();
			}
			return null;
		}

		[Preload]
		public	List<EvilLeader>	EvilLeaderList {
			get {
				if (_EvilLeaderList == null) {
					_EvilLeaderList = EvilLeaderDao.GetAll().ToList();
				}
				return _EvilLeaderList;
			}
		}

		/// <summary>
		/// Returns the first leader whose Index matches, or null if none does.
		/// </summary>
		public EvilLeader GetEvilLeader(int index) {
			return EvilLeaderList.FirstOrDefault(x => x.Index == index);
		}
	}
}
