/*
 * Runs henchman gacha draws and keeps the player's investment market up to date. A draw spends the
 * currency and then picks a rank with a weighted walk over the rank configs, which boosts ranks 4
 * to 6 and forces a rank 5 after a run of rank 4 gem draws. The drawn henchman is then unlocked,
 * or as a duplicate gets a skill level or a currency compensation. Henchman skill, spot and
 * investment tables are loaded lazily from their DAOs and cached. Investment prices follow a
 * random walk on a price grid shaped by patterns and one-off news, and the walk and value totals
 * share _playerInvestmentLock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using ZALNOLOR.Business;
using ZALNOLOR.Models;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{
		/// <summary>
		/// Currency is spent only for a positive amount. The ref reward outputs are written only
		/// when a duplicate is already at skill level 5; otherwise they keep the caller's values.
		/// </summary>
		public UserHenchman GachaHenchman(string currencyType, long currencyAmount, ref string rewardCurrencyType, ref int rewardCurrencyAmount, int specificHenchmanId = 0)
		{
			if (currencyAmount > 0) SpendCurrency(currencyType, currencyAmount);

			UserHenchman newHenchman = null;

			// The first draw ever ignores currencyType and specificHenchmanId, always grants
			// InitialConfig.FirstGachaHenchmanId and counts as a coin gacha. It also advances the
			// slot of type Main, and First() throws if there is no such slot.
			if (UserHenchmanDict.Values.Where(x => x.IsOwned).Count() == 0)
			{
				newHenchman = GetUserHenchman(InitialConfig.FirstGachaHenchmanId);
				UnlockHenchman(newHenchman);
				UpdateStatsAction("HenchmanCoinGachaCount", 1);
				TapjoyService.TrackEvent("henchman_gacha_unique_", 1);
				UpdateNextQuest(UserQuestSlotDict.Values.First(x => x.QuestSlot.QuestSlotType == "Main"));
			}
			else
			{
				if (specificHenchmanId > 0)
				{
					newHenchman = GetUserHenchman(specificHenchmanId);
				}
				else
				{
					// Sums the weight of every rank for the chosen currency; a currencyType other
					// than Gem or Coin adds nothing.
					var totalChance = 0.0f;
					foreach (var henchmanRankConfig in HenchmanRankConfigDict.Values)
					{
						if (currencyType == "Gem")
						{
							if(henchmanRankConfig.Rank == 4)
								totalChance += henchmanRankConfig.GemGachaChance * Rank4ChanceModifier;
							else if(henchmanRankConfig.Rank == 5)
								totalChance += henchmanRankConfig.GemGachaChance * Rank5ChanceModifier;
							else if(henchmanRankConfig.Rank == 6)
								totalChance += henchmanRankConfig.GemGachaChance * Rank6ChanceModifier;
							else
								totalChance += henchmanRankConfig.GemGachaChance;
						}
						else if (currencyType == "Coin")
						{
							if(henchmanRankConfig.Rank == 4)
								totalChance += henchmanRankConfig.CoinGachaChance * Rank4ChanceModifier;
							else if(henchmanRankConfig.Rank == 5)
								totalChance += henchmanRankConfig.CoinGachaChance * Rank5ChanceModifier;
							else if(henchmanRankConfig.Rank == 6)
								totalChance += henchmanRankConfig.CoinGachaChance * Rank6ChanceModifier;
							else
								totalChance += henchmanRankConfig.CoinGachaChance;
						}
					}

					// Cumulative walk from the highest rank down. Say ranks 1 to 4 weigh 50, 30,
					// 15 and 5, and chance is 93: rank 4 leaves 88, rank 3 leaves 73, rank 2
					// leaves 43, and 43 <= 50 picks rank 1.
					var chance = UnityEngine.Random.value * totalChance;
					foreach (var henchmanRankConfig in HenchmanRankConfigDict.Values.OrderByDescending(x => x.Rank))
					{
						// Must use the same weights as the sum above, or the walk can run past the
						// last rank.
						var curRankChance = (currencyType == "Gem" ? henchmanRankConfig.GemGachaChance : henchmanRankConfig.CoinGachaChance);
						if (henchmanRankConfig.Rank == 4)
							curRankChance *= Rank4ChanceModifier;
						else if (henchmanRankConfig.Rank == 5)
							curRankChance *= Rank5ChanceModifier;
						else if (henchmanRankConfig.Rank == 6)
							curRankChance *= Rank6ChanceModifier;
						
						if (chance <= curRankChance)
						{
							// 젬 가챠 연속 4성획득 불가. GemGachaRank4Count==14일 때 전액 5성
							if(UserData.GemGachaRank4Count == 14 && currencyType == "Gem")
							{
								// At the pity count the rolled rank is ignored and a random
								// non-event rank 5 henchman is taken. OrderBy on a random key
								// shuffles, and First() throws if no candidate exists.
								newHenchman = UserHenchmanDict.Values.Where(x => x.Henchman.Rank == 5 && !IsEventItem(x.Henchman)).OrderBy(x => UnityEngine.Random.value).First();
							}
							else
							{
								newHenchman = UserHenchmanDict.Values.Where(x => x.Henchman.Rank == henchmanRankConfig.Rank && !IsEventItem(x.Henchman)).OrderBy(x => UnityEngine.Random.value).First();
							}
							// Any non-rank-4 gem result resets the run to 0, including the forced
							// rank 5. The counter is saved at once, so it persists even if later
							// steps fail.
							if(currencyType == "Gem")
							{
								// 젬 가챠 연속 4성횟수
								if(newHenchman.Henchman.Rank == 4)
									UserData.GemGachaRank4Count ++;
								else
									UserData.GemGachaRank4Count = 0;
								Debug.Log("consecutive gem gacha rank 4 count: " + UserData.GemGachaRank4Count);
								UserDataDao.Save(UserData);
							}
							break;
						}
						// Removes this rank's weight so the next lower rank is compared with what
						// remains.
						chance -= curRankChance;
					}
				}

				if (currencyType == "Coin")
				{
					TapjoyService.TrackEvent("henchman_gacha_coin");
				}
				else if (currencyType == "Gem")
				{
					TapjoyService.TrackEvent("henchman_gacha_gem");
				}

				// A duplicate raises the skill level, capped at 5. The level is saved before the
				// skill info and totals are recomputed from it.
				if (newHenchman.IsOwned)
				{
					if (newHenchman.SkillLevel < 5)
					{
						newHenchman.SkillLevel ++;
						UserHenchmanDao.Save(newHenchman);
						UpdateHenchmanSkillInfo(newHenchman);
						UpdateHenchmanSkillAmount();
					}
					else
					{
						// A rank outside 1 to 6 leaves the refs untouched, so EarnCurrency
						// receives whatever the caller passed in.
						GachaHenchmanCompensation(newHenchman.Henchman.Rank, ref rewardCurrencyType, ref rewardCurrencyAmount);
						EarnCurrency(rewardCurrencyType, rewardCurrencyAmount);
					}

					if (currencyType == "Coin")
					{
						UpdateStatsAction("HenchmanCoinDuplicateCount", 1);
					}
					else if (currencyType == "Gem")
					{
						UpdateStatsAction("HenchmanGemDuplicateCount", 1);
					}
					TapjoyService.TrackEvent("henchman_gacha_duplicate");
				}
				else
				{
					UnlockHenchman(newHenchman);
					if (currencyType == "Coin")
					{
						UpdateStatsAction("HenchmanCoinGachaCount", 1);
						// The owned count is read after UnlockHenchman has run.
						TapjoyService.TrackEvent("henchman_gacha_unique_", UserHenchmanDict.Values.Count(x => x.IsOwned));
					}
					else if (currencyType == "Gem")
					{
						UpdateStatsAction("HenchmanGemGachaCount", 1);
						TapjoyService.TrackEvent("henchman_gacha_unique_", UserHenchmanDict.Values.Count(x => x.IsOwned));
					}
				}
			}	
			
			return newHenchman;
		}

		/// <summary>
		/// Fixed compensation per rank. Ranks 4 to 6 flip a coin between two rewards, and any other
		/// rank leaves both refs unchanged.
		/// </summary>
		public void GachaHenchmanCompensation(int rank, ref string currencyType, ref int currencyAmount)
		{
			switch (rank) 
			{
			case 1:
				currencyType = "Coin";
				currencyAmount = 100000;
				break;
			
			case 2:
				currencyType = "Intel";
				currencyAmount = 1000;
				break;
			
			case 3:
				currencyType = "Gem";
				currencyAmount = 5;
				break;
			
			case 4:
				var rnd = UnityEngine.Random.value;
				// 50 % Gem 10, 50 % Token 1
				if(rnd < 0.5f)
				{
					currencyType = "Gem";
					currencyAmount = 10;
				}
				else
				{
					currencyType = "PhaseToken";
					currencyAmount = 1;
				}				
				break;

			case 5:
				rnd = UnityEngine.Random.value;
				// 50 % Token 1, 50 % Token 2
				if(rnd < 0.5f)
				{
					currencyType = "PhaseToken";
					currencyAmount = 1;
				}
				else
				{
					currencyType = "PhaseToken";
					currencyAmount = 2;
				}

				break;

			case 6:
				rnd = UnityEngine.Random.value;
				// 50 % Token 2, 50 % Token 3
				if(rnd < 0.5f)
				{
					currencyType = "PhaseToken";
					currencyAmount = 2;
				}
				else
				{
					currencyType = "PhaseToken";
					currencyAmount = 3;
				}
				
				break;
			}
		}

		/// <summary>
		/// Loaded from the DAO on first access and cached. Later DAO writes show up only if the
		/// list itself is also updated.
		/// </summary>
		[Preload]
		public List<HenchmanSkill> HenchmanSkillList
		{
			get
			{
				if (_HenchmanSkillList == null)
				{
					_HenchmanSkillList = HenchmanSkillDao.GetAll().ToList();
				}
				return _HenchmanSkillList;
			}
		}

		[Preload]
		public List<HenchmanSkillLevel> HenchmanSkillLevelList
		{
			get
			{
				if (_HenchmanSkillLevelList == null)
				{
					_HenchmanSkillLevelList = HenchmanSkillLevelDao.GetAll().ToList();
				}
				return _HenchmanSkillLevelList;
			}
		}

		/// <summary>
		/// Matches the level row by HenchmanId and SkillLevel. If no row matches,
		/// HenchmanSkillLevel becomes null and HenchmanSkill keeps its old value.
		/// </summary>
		public void UpdateHenchmanSkillInfo(UserHenchman userHenchman)
		{
			userHenchman.HenchmanSkillLevel = HenchmanSkillLevelList.FirstOrDefault(x => x.HenchmanId == userHenchman.HenchmanId && x.Level == userHenchman.SkillLevel);
			if (userHenchman.HenchmanSkillLevel != null)
			{
				userHenchman.HenchmanSkill = HenchmanSkillList.FirstOrDefault(x => x.HenchmanSkillId == userHenchman.HenchmanSkillLevel.HenchmanSkillId);
			}
		}

		[Preload]
		public List<UserHenchmanSpot> UserHenchmanSpotList
		{
			get
			{
				if (_UserHenchmanSpotList == null)
				{
					_UserHenchmanSpotList = UserHenchmanSpotDao.GetAll().ToList();
				}
				return _UserHenchmanSpotList;
			}
		}

		/// <summary>
		/// A fresh spot holds no henchman and is not shown.
		/// </summary>
		public UserHenchmanSpot GetFreshHenchmanSpot()
		{
			return UserHenchmanSpotList.FirstOrDefault(x => x.HenchmanId == 0 && !x.Show);
		}

		public UserHenchmanSpot GetUserHenchmanSpot(int spot)
		{
			return UserHenchmanSpotList.FirstOrDefault(x => x.Spot == spot);
		}

		public UserHenchmanSpot GetUserHenchmanSpot(UserHenchman userHenchman)
		{
			return UserHenchmanSpotList.FirstOrDefault(x => x.HenchmanId == userHenchman.HenchmanId);
		}

		/// <summary>
		/// Makes sure spots 1 to HenchmanSpotMax exist. Missing spots are created in the DAO and
		/// added to the cached list, and existing spots get their UserHenchman linked.
		/// </summary>
		public void InitUserHenchmanSpot()
		{
			for (int i = 1; i <= GetGeneralConfig("HenchmanSpotMax"); i ++)
			{
				UserHenchmanSpot spot = GetUserHenchmanSpot(i);
				if (spot == null)
				{
					spot = new UserHenchmanSpot() { HenchmanId = 0, Spot = i, Show = false };
					UserHenchmanSpotDao.Create(spot);
					UserHenchmanSpotList.Add(spot);
				}
				else
				{
					spot.UserHenchman = GetUserHenchman(spot.HenchmanId);
				}
			}
		}

		[Preload]
		public List<PlayerInvestment> PlayerInvestmentList
		{
			get
			{
				if (_PlayerInvestmentList == null)
				{
					_PlayerInvestmentList = PlayerInvestmentDao.GetAll().ToList();
				}
				return _PlayerInvestmentList;
			}
		}

		/// <summary>
		/// Player skills 301 (Stock) and 302 (Resource) raise the cap by a percentage, truncated.
		/// For example, 200 with Amount 25 gives 250. Any other type yields 0, and the dictionary
		/// must contain the key.
		/// </summary>
		public int GetMaxShareCount(PlayerInvestment playerInvestment)
		{
			switch (playerInvestment.InvestmentType)
			{
			case "Stock":
				if(UserPlayerSkillDict[301].CurrentPlayerSkillUpgrade != null)
				{
					return (int)((1.0f * playerInvestment.MaxShareCount) * (1 + (UserPlayerSkillDict[301].CurrentPlayerSkillUpgrade.Amount / 100.0f)));
				}
				return playerInvestment.MaxShareCount;
			case "Resource":
				if(UserPlayerSkillDict[302].CurrentPlayerSkillUpgrade != null)
				{
					return (int)((1.0f * playerInvestment.MaxShareCount) * (1 + (UserPlayerSkillDict[302].CurrentPlayerSkillUpgrade.Amount / 100.0f)));
				}
				return playerInvestment.MaxShareCount;

			default: return 0;
			}
		}

		public PlayerInvestment GetPlayerInvestment(int playerInvestmentId)
		{
			return PlayerInvestmentList.FirstOrDefault(x => x.PlayerInvestmentId == playerInvestmentId);
		}

		/// <summary>
		/// Shuffles by a random key and returns null when the list is empty.
		/// </summary>
		public PlayerInvestment GetRandomPlayerInvestment()
		{
			return PlayerInvestmentList.OrderBy(x => UnityEngine.Random.value).FirstOrDefault();
		}

		/// <summary>
		/// A pattern is chosen when none is set or its count is used up, and it receives the old
		/// pattern. With previousPrice 0, a random grid price is returned and RemainPatternCount is
		/// not consumed. For example, min 100, max 200 and unit 10 give Range(0, 11), so 100 to 200
		/// in steps of 10. A rise moves 0 to ChangePriceBound steps, capped at the max. A fall
		/// moves at least one step, so with prev 150, min 100 and bound 3 it gives Range(1, 4),
		/// which is 140 to 120. Rises and falls each use up one pattern count.
		/// </summary>
		public float GetPlayerInvestmentPrice(UserPlayerInvestment userPlayerInvestment, float previousPrice = 0)
		{
			var playerInvestment = userPlayerInvestment.PlayerInvestment;

			if (playerInvestment.UnitMinPrice > playerInvestment.UnitMaxPrice)
				Debug.LogWarning("player investment price min > max!");

			if(userPlayerInvestment.PlayerInvestmentPattern == null || userPlayerInvestment.RemainPatternCount == 0)
			{
				var playerInvestmentPattern = GetPlayerInvestmentPattern(playerInvestment, userPlayerInvestment.PlayerInvestmentPattern);
				if(playerInvestmentPattern == null)
					Debug.Log("player investment pattern null");

				userPlayerInvestment.PlayerInvestmentPattern = playerInvestmentPattern;
				userPlayerInvestment.CurrentPattern = playerInvestmentPattern.Pattern;
				userPlayerInvestment.RemainPatternCount = playerInvestmentPattern.RefreshCount;
			}

			var result = 0.0f;
			var chance = UnityEngine.Random.value;
			if (previousPrice == 0)
			{
				// 초기가격
				return UnityEngine.Random.Range(0, (int)((playerInvestment.UnitMaxPrice - playerInvestment.UnitMinPrice) / playerInvestment.ChangePriceUnit) + 1) * playerInvestment.ChangePriceUnit + playerInvestment.UnitMinPrice;
			}
			else if(chance <= userPlayerInvestment.PlayerInvestmentPattern.UpChance)
			{
				// 상승
				if(previousPrice == playerInvestment.UnitMaxPrice)
					result = previousPrice;
				else
					result = previousPrice + UnityEngine.Random.Range(0, (int)(Mathf.Min(playerInvestment.UnitMaxPrice - previousPrice, playerInvestment.ChangePriceUnit * userPlayerInvestment.PlayerInvestmentPattern.ChangePriceBound) / playerInvestment.ChangePriceUnit) + 1) * playerInvestment.ChangePriceUnit;

				userPlayerInvestment.RemainPatternCount --;
			}
			else
			{
				// 하락
				if(previousPrice == playerInvestment.UnitMinPrice)
					result = previousPrice;
				else
					result = previousPrice - UnityEngine.Random.Range(1, (int)(Mathf.Min(previousPrice - playerInvestment.UnitMinPrice, playerInvestment.ChangePriceUnit * userPlayerInvestment.PlayerInvestmentPattern.ChangePriceBound) / playerInvestment.ChangePriceUnit) + 1) * playerInvestment.ChangePriceUnit;

				userPlayerInvestment.RemainPatternCount --;
			}
			
			return result;
		}

		/// <summary>
		/// On first load, each entry's PlayerInvestment, pattern and News are resolved from its
		/// stored ids.
		/// </summary>
		[Preload]
		public List<UserPlayerInvestment> UserPlayerInvestmentList
		{
			get
			{
				if (_UserPlayerInvestmentList == null)
				{
					_UserPlayerInvestmentList = UserPlayerInvestmentDao.GetAll().ToList();
					foreach (var userPlayerInvestment in _UserPlayerInvestmentList)
					{
						userPlayerInvestment.PlayerInvestment = GetPlayerInvestment(userPlayerInvestment.InvestmentId);
						userPlayerInvestment.PlayerInvestmentPattern = GetPlayerInvestmentPattern(userPlayerInvestment.InvestmentId, userPlayerInvestment.CurrentPattern);
						userPlayerInvestment.News = GetNews(userPlayerInvestment.NewsId);
					}
				}
				return _UserPlayerInvestmentList;
			}
		}

		/// <summary>
		/// Cycles through the unlocked investments of the same type, ordered by unlock cost and
		/// wrapping at both ends. The ends are matched by reference and the middle by InvestmentId.
		/// </summary>
		public UserPlayerInvestment GetPrevUserPlayerInvestment(UserPlayerInvestment userPlayerInvestment)
		{
			var list = UserPlayerInvestmentList.Where(x => x.Unlocked && x.PlayerInvestment.InvestmentType == userPlayerInvestment.PlayerInvestment.InvestmentType).OrderBy(x => x.PlayerInvestment.UnlockCurrencyAmount);
			if(userPlayerInvestment == list.First())
				return list.Last();
			else
				return list.Reverse().SkipWhile(x => x.InvestmentId != userPlayerInvestment.InvestmentId).Skip(1).First();
		}

		public UserPlayerInvestment GetNextUserPlayerInvestment(UserPlayerInvestment userPlayerInvestment)
		{
			var list = UserPlayerInvestmentList.Where(x => x.Unlocked && x.PlayerInvestment.InvestmentType == userPlayerInvestment.PlayerInvestment.InvestmentType).OrderBy(x => x.PlayerInvestment.UnlockCurrencyAmount);
			if(userPlayerInvestment == list.Last())
				return list.First();
			else
				return list.SkipWhile(x => x.InvestmentId != userPlayerInvestment.InvestmentId).Skip(1).First();
		}

		/// <summary>
		/// Built once from a ShareCount &gt; 0 snapshot, so later share changes appear only through
		/// edits to this collection.
		/// </summary>
		public ObservableCollection<UserPlayerInvestment> OwnedPlayerInvestmentList
		{
			get
			{
				if(_OwnedPlayerInvestmentList == null)
				{
					_OwnedPlayerInvestmentList = new ObservableCollection<UserPlayerInvestment>(UserPlayerInvestmentList.Where(x => x.ShareCount > 0).ToList());
				}
				return _OwnedPlayerInvestmentList;
			}
		}

		public UserPlayerInvestment GetPrevOwnedPlayerInvestment(UserPlayerInvestment userPlayerInvestment)
		{
			// Reverse here is the LINQ version and does not reorder the collection. Stepping wraps
			// from first to last.
			if(userPlayerInvestment == OwnedPlayerInvestmentList.First())
				return OwnedPlayerInvestmentList.Last();
			else
				return OwnedPlayerInvestmentList.Reverse().SkipWhile(x => x.InvestmentId != userPlayerInvestment.InvestmentId).Skip(1).First();
		}
		
		public UserPlayerInvestment GetNextOwnedPlayerInvestment(UserPlayerInvestment userPlayerInvestment)
		{
			if(userPlayerInvestment == OwnedPlayerInvestmentList.Last())
				return OwnedPlayerInvestmentList.First();
			else
				return OwnedPlayerInvestmentList.SkipWhile(x => x.InvestmentId != userPlayerInvestment.InvestmentId).Skip(1).First();
		}

		/// <summary>
		/// Each holding is worth price × UnitPerShare × ShareCount, truncated to long. For example,
		/// 12.5 × 10 × 3 = 375. Holding the lock keeps a refresh from changing prices in the middle
		/// of the sum.
		/// </summary>
		public void UpdatePlayerInvestmentValue(ref long stockValue, ref long resourceValue)
		{
			lock (_playerInvestmentLock)
			{
				stockValue = 0;
				resourceValue = 0;
				foreach(var userPlayerInvestment in OwnedPlayerInvestmentList)
				{
					var value = (long)(userPlayerInvestment.CurrentPrice * userPlayerInvestment.PlayerInvestment.UnitPerShare * userPlayerInvestment.ShareCount);
					switch (userPlayerInvestment.PlayerInvestment.InvestmentType)
					{
						case "Stock":
							stockValue += value;
							break;
						case "Resource":
							resourceValue += value;
							break;
						
					}
				}
			}
		}

		public UserPlayerInvestment GetUserPlayerInvestment(int investmentId)
		{
			return UserPlayerInvestmentList.FirstOrDefault(x => x.InvestmentId == investmentId);
		}

		/// <summary>
		/// Missing records are created unlocked only when their unlock cost is 0. Four chart prices
		/// are built by chaining the walk, and then the current price is set, which for investment
		/// 101 is fixed at its minimum. On an app update, existing records get a fresh grid price
		/// and then five refreshes to rebuild their chart.
		/// </summary>
		public void InitUserPlayerInvestment(bool appUpdate)
		{
			foreach(var playerInvestment in PlayerInvestmentList)
			{
				UserPlayerInvestment userPlayerInvestment = GetUserPlayerInvestment(playerInvestment.PlayerInvestmentId);
				if (userPlayerInvestment == null)
				{
					userPlayerInvestment = new UserPlayerInvestment { PlayerInvestment = playerInvestment, InvestmentId = playerInvestment.PlayerInvestmentId, ShareCount = 0, BuyPrice = 0, RemainRefreshTime = playerInvestment.InvestmentRefreshTime, PlayerInvestmentPattern = null, CurrentPattern = 0, RemainPatternCount = 0, Unlocked = playerInvestment.UnlockCurrencyAmount == 0 };
					// Create runs before the prices are generated, and the Save below stores them.
					UserPlayerInvestmentDao.Create(userPlayerInvestment);

					userPlayerInvestment.ChartPrice1 = GetPlayerInvestmentPrice(userPlayerInvestment);
					userPlayerInvestment.ChartPrice2 = GetPlayerInvestmentPrice(userPlayerInvestment, userPlayerInvestment.ChartPrice1);
					userPlayerInvestment.ChartPrice3 = GetPlayerInvestmentPrice(userPlayerInvestment, userPlayerInvestment.ChartPrice2);
					userPlayerInvestment.ChartPrice4 = GetPlayerInvestmentPrice(userPlayerInvestment, userPlayerInvestment.ChartPrice3);
					userPlayerInvestment.CurrentPrice = playerInvestment.PlayerInvestmentId == 101 ? userPlayerInvestment.PlayerInvestment.UnitMinPrice : GetPlayerInvestmentPrice(userPlayerInvestment, userPlayerInvestment.ChartPrice4);

					UserPlayerInvestmentDao.Save(userPlayerInvestment);

					UserPlayerInvestmentList.Add(userPlayerInvestment);
				}
				else if(appUpdate)
				{
					userPlayerInvestment.CurrentPrice = GetPlayerInvestmentPrice(userPlayerInvestment);
					RefreshPlayerInvestmentPrice(userPlayerInvestment, 5);
				}
			}
		}

		/// <summary>
		/// Each refresh shifts the chart left and moves the old current price into ChartPrice4.
		/// Pending news applies a one-off clamped shift and is then cleared. For example, factor
		/// -3, unit 10 and price 120 with min 100 give max(100, 90) = 100. Without news the price
		/// takes one random walk step.
		/// </summary>
		public void RefreshPlayerInvestmentPrice(UserPlayerInvestment userPlayerInvestment, int refreshCount = 1)
		{
			lock (_playerInvestmentLock)
			{
				while(refreshCount > 0)
				{
					refreshCount --;
					
					userPlayerInvestment.ChartPrice1 = userPlayerInvestment.ChartPrice2;
					userPlayerInvestment.ChartPrice2 = userPlayerInvestment.ChartPrice3;
					userPlayerInvestment.ChartPrice3 = userPlayerInvestment.ChartPrice4;
					userPlayerInvestment.ChartPrice4 = userPlayerInvestment.CurrentPrice;
					if (userPlayerInvestment.News != null)
					{
						if(userPlayerInvestment.News.PriceChangeFactor > 0)
						{
							userPlayerInvestment.CurrentPrice = Mathf.Min(userPlayerInvestment.PlayerInvestment.UnitMaxPrice, userPlayerInvestment.CurrentPrice + userPlayerInvestment.News.PriceChangeFactor * userPlayerInvestment.PlayerInvestment.ChangePriceUnit);
						}
						else
						{
							userPlayerInvestment.CurrentPrice = Mathf.Max(userPlayerInvestment.PlayerInvestment.UnitMinPrice, userPlayerInvestment.CurrentPrice + userPlayerInvestment.News.PriceChangeFactor * userPlayerInvestment.PlayerInvestment.ChangePriceUnit);
						}

						userPlayerInvestment.News = null;
						userPlayerInvestment.NewsId = 0;
					}
					else
					{
						userPlayerInvestment.CurrentPrice = GetPlayerInvestmentPrice(userPlayerInvestment, userPlayerInvestment.ChartPrice4);
					}
				}
				
				// The timer is reset and the record saved even when refreshCount is 0. Any type
				// other than Stock or Resource keeps its remaining time.
				if (userPlayerInvestment.PlayerInvestment.InvestmentType == "Stock")
				{
					userPlayerInvestment.RemainRefreshTime = (int)Math.Round(userPlayerInvestment.PlayerInvestment.InvestmentRefreshTime * StockRefreshPeriodModifier);
				}
				else if (userPlayerInvestment.PlayerInvestment.InvestmentType == "Resource")
				{
					userPlayerInvestment.RemainRefreshTime = (int)Math.Round(userPlayerInvestment.PlayerInvestment.InvestmentRefreshTime * ResourceRefreshPeriodModifier);
				}
				UserPlayerInvestmentDao.Save(userPlayerInvestment);
			}
		}
	}
}
