/*
 * Maps a single user-stats record between the Business model and the DB table row, and offers
 * load, create, save and remove on it. One DB object is cached in a static field. GetAll and
 * Create set that field, and the Business-to-DB Map overwrites its fields in place, so Save and
 * Remove act on that same instance. Calling GetAll or Create first makes Save and Remove reuse the
 * loaded row; otherwise Map builds a new DB object carrying the Business object's id.
 */
namespace ZALNOLOR.Models {
	using Melsatra.Data;
	using System.Collections.Generic;
	using System.Linq;

	public static class UserStatsDao {

		/// <summary>
		/// Cached row shared by every call; it stays null until GetAll finds a row, Create runs, or
		/// Map first builds one.
		/// </summary>
		private static DB.UserStats _dbObject;

		/// <summary>
		/// Copies every field, id included, onto the cached object rather than a new one, so each
		/// call returns the same instance and overwrites what earlier calls wrote; a null argument
		/// throws NullReferenceException at the first field read.
		/// </summary>
		static DB.UserStats Map(Business.UserStats userStats) {
			// With nothing cached (an empty table, or no GetAll or Create yet), a new object is
			// built and kept, so the next call reuses it.
			if (_dbObject == null) {
				_dbObject = new DB.UserStats();
			}
			_dbObject.UserStatsId = userStats.UserStatsId;
			_dbObject.Tutorial = userStats.Tutorial;
			_dbObject.Retained = userStats.Retained;
			_dbObject.Paid = userStats.Paid;
			_dbObject.GemsBought = userStats.GemsBought;
			_dbObject.PhaseTokenBought = userStats.PhaseTokenBought;
			_dbObject.MailWithVideoGems = userStats.MailWithVideoGems;
			_dbObject.MailWithoutVideoGems = userStats.MailWithoutVideoGems;
			_dbObject.EvilLeaderGems = userStats.EvilLeaderGems;
			_dbObject.AchievementGems = userStats.AchievementGems;
			_dbObject.MakeItRainGemSpent = userStats.MakeItRainGemSpent;
			_dbObject.PowerOfHoldingGemSpent = userStats.PowerOfHoldingGemSpent;
			_dbObject.SkillRefreshGemSpent = userStats.SkillRefreshGemSpent;
			_dbObject.DecorationCoinSpent = userStats.DecorationCoinSpent;
			_dbObject.DecorationGemSpent = userStats.DecorationGemSpent;
			_dbObject.HenchmanCoinProfit = userStats.HenchmanCoinProfit;
			_dbObject.HenchmanCoinLoss = userStats.HenchmanCoinLoss;
			_dbObject.HenchmanGemProfit = userStats.HenchmanGemProfit;
			_dbObject.HenchmanGemLoss = userStats.HenchmanGemLoss;
			_dbObject.HenchmanUpgradeCoinsSpent = userStats.HenchmanUpgradeCoinsSpent;
			_dbObject.EvilLeaderSuccessCount = userStats.EvilLeaderSuccessCount;
			_dbObject.EvilLeaderFailCount = userStats.EvilLeaderFailCount;
			_dbObject.StockSellCount = userStats.StockSellCount;
			_dbObject.ResourceSellCount = userStats.ResourceSellCount;
			_dbObject.HenchmanCoinGachaCount = userStats.HenchmanCoinGachaCount;
			_dbObject.HenchmanGemGachaCount = userStats.HenchmanGemGachaCount;
			_dbObject.HenchmanCoinDuplicateCount = userStats.HenchmanCoinDuplicateCount;
			_dbObject.HenchmanGemDuplicateCount = userStats.HenchmanGemDuplicateCount;
			_dbObject.VideoViews = userStats.VideoViews;
			_dbObject.NoPayLeaveCount = userStats.NoPayLeaveCount;
			_dbObject.RecoverGemCount = userStats.RecoverGemCount;
			_dbObject.RecommendHenchmanGemCount = userStats.RecommendHenchmanGemCount;
			_dbObject.MaxPlayerInvestmentProfit = userStats.MaxPlayerInvestmentProfit;
			_dbObject.StarterPackBought = userStats.StarterPackBought;
			_dbObject.RateUsPopup = userStats.RateUsPopup;
			_dbObject.SuccessTrade = userStats.SuccessTrade;
			_dbObject.FBFollowGem = userStats.FBFollowGem;

			return _dbObject;
		}

		/// <summary>
		/// Builds a fresh Business object on each call and leaves the cache untouched.
		/// </summary>
		static Business.UserStats Map(DB.UserStats userStats) {
			return new Business.UserStats {
				UserStatsId = userStats.UserStatsId,
				Tutorial = userStats.Tutorial,
				Retained = userStats.Retained,
				Paid = userStats.Paid,
				GemsBought = userStats.GemsBought,
				PhaseTokenBought = userStats.PhaseTokenBought,
				MailWithVideoGems = userStats.MailWithVideoGems,
				MailWithoutVideoGems = userStats.MailWithoutVideoGems,
				EvilLeaderGems = userStats.EvilLeaderGems,
				AchievementGems = userStats.AchievementGems,
				MakeItRainGemSpent = userStats.MakeItRainGemSpent,
				PowerOfHoldingGemSpent =	userStats.PowerOfHoldingGemSpent,
				SkillRefreshGemSpent = userStats.SkillRefreshGemSpent,
				DecorationCoinSpent = userStats.DecorationCoinSpent,
				DecorationGemSpent = userStats.DecorationGemSpent,
				HenchmanCoinProfit = userStats.HenchmanCoinProfit,
				HenchmanCoinLoss = userStats.HenchmanCoinLoss,
				HenchmanGemProfit = userStats.HenchmanGemProfit,
				HenchmanGemLoss = userStats.HenchmanGemLoss,
				HenchmanUpgradeCoinsSpent = userStats.HenchmanUpgradeCoinsSpent,
				EvilLeaderSuccessCount = userStats.EvilLeaderSuccessCount,
				EvilLeaderFailCount = userStats.EvilLeaderFailCount,
				StockSellCount = userStats.StockSellCount,
				ResourceSellCount = userStats.ResourceSellCount,
				HenchmanCoinGachaCount = userStats.HenchmanCoinGachaCount,
				HenchmanGemGachaCount = userStats.HenchmanGemGachaCount,
				HenchmanCoinDuplicateCount = userStats.HenchmanCoinDuplicateCount,
				HenchmanGemDuplicateCount = userStats.HenchmanGemDuplicateCount,
				VideoViews = userStats.VideoViews,
				NoPayLeaveCount = userStats.NoPayLeaveCount,
				RecoverGemCount = userStats.RecoverGemCount,
				RecommendHenchmanGemCount = userStats.RecommendHenchmanGemCount,
				MaxPlayerInvestmentProfit = userStats.MaxPlayerInvestmentProfit,
				StarterPackBought = userStats.StarterPackBought,
				RateUsPopup = userStats.RateUsPopup,
				SuccessTrade = userStats.SuccessTrade,
				FBFollowGem = userStats.FBFollowGem
		};
		}

		public static IEnumerable<Business.UserStats> GetAll() {
			// ToList reads the whole table at once, so the cache below is set before the caller
			// enumerates anything.
			var ret = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserStats>().ToList();
			// Caches only the first row; an empty table sets the cache to null, so the next Map
			// builds a new object, and any further rows are returned but never cached.
			_dbObject = ret.FirstOrDefault();
			// Select is lazy: each enumeration of the result builds new Business objects from the
			// listed rows.
			return ret.Select(Map);
		}

		public static void Create(this Business.UserStats userStats) {
			var dbUserStats = Map(userStats);
			dbUserStats.Create();
			// Keeps the created row as the cache, so later Save and Remove calls go through it.
			_dbObject = dbUserStats;
			// Copies the id read from the DB object after Create back onto the caller's object, so
			// both carry the same id.
			userStats.UserStatsId = dbUserStats.UserStatsId;
		}

		public static void Save(this Business.UserStats userStats) {
			// Saves through the cached instance after the passed object has overwritten all of its
			// fields.
			Map(userStats).Save();
		}

		public static void Remove(this Business.UserStats userStats) {
			Map(userStats).Remove();
		}
	}

}
