/*
 * Handles the quest slot lifecycle, the store catalog with the player's purchase records, and
 * tutorial progress for the partial UserService. Catalog lists and per-user records are loaded
 * from their DAOs into private caches on first read, and every later lookup and Init method reads
 * and writes those same cached collections. Confirming a quest resets the returning henchman, pays
 * rewards and unlocks whatever listed that quest as a prerequisite, while buying a bundle pays out
 * each of its lines by currency type. Tutorial records form a chain through RequireTutorialName,
 * and starting or finishing one recomputes the feature enable flags kept on the service.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using ZALNOLOR.Models;
using ZALNOLOR.Business;
using ZALNOLOR.Utilities;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{
		#region QuestSlot

		/// <summary>
		/// Settles a slot after its outcome is acknowledged. A completed main quest pays each
		/// positive reward, marks its UserQuest Rewarded and unlocks dependents. Any other main
		/// outcome zeroes task progress and puts the slot back to Active. A dynamic quest pays out,
		/// plus an optional henchman, only when completed, and goes through DynamicQuestCooldown
		/// either way.
		/// </summary>
		public void ConfirmQuest(UserQuestSlot userQuestSlot)
		{
			// Both return-henchman ids are cleared inside _questReturnLock, so code taking the
			// same lock never sees one of them cleared and the other still set.
			lock (_questReturnLock)
			{
				UserPlayer.QuestReturnTransitionHenchmanId = 0;
				UserPlayer.QuestReturnHenchmanId = 0;

				Debug.Log("quest return henchman id = " + UserPlayer.QuestReturnHenchmanId);
			}

			// Moves the henchman out of QuestReturnTransition, the state UpdateQuestSlotAction put
			// it in when the quest ended.
			UpdateHenchmanAction(userQuestSlot.UserHenchman, UserHenchmanAction.Idle);

			UpdateQuestReturnHenchman(); // Must call after update henchman action idle
			UpdateHasQuestReturn();

			// Quest is checked before DynamicQuest. A slot with neither gets only the henchman
			// reset above and is not saved.
			if (userQuestSlot.Quest != null)
			{
				if (userQuestSlot.ActionType == QuestSlotActionType.Completed)
				{
					// Each reward is paid only when it is above zero, so a zero amount never
					// reaches the Earn methods.
					if (userQuestSlot.Quest.CoinReward > 0) EarnCoin(userQuestSlot.Quest.CoinReward, false);
					if (userQuestSlot.Quest.IntelReward > 0) EarnIntel(userQuestSlot.Quest.IntelReward);
					if (userQuestSlot.Quest.GemReward > 0) EarnGem(userQuestSlot.Quest.GemReward);
					if (userQuestSlot.Quest.PhaseTokenReward > 0) EarnPhaseToken(userQuestSlot.Quest.PhaseTokenReward);
					// The per-user quest record is looked up by the slot's QuestId, then marked
					// Rewarded and saved, so the payout is recorded on that quest.
					UserQuest userQuest = GetUserQuest(userQuestSlot.QuestId);
					userQuest.ActionType = QuestActionType.Rewarded;
					UserQuestDao.Save(userQuest);

					UpdateMainQuestPrerequisites(userQuest.QuestId);

					PushNews("MainQuestComplete", true, questId: userQuest.QuestId);

					TapjoyService.TrackEvent("complete_quest_", userQuest.QuestId);
				}
				else
				{
					// Reached for every outcome other than Completed. Each task's Value goes back
					// to 0 and is saved one by one, so the quest starts from nothing when the slot
					// is Active again.
					foreach(UserQuestTask userQuestTask in userQuestSlot.UserQuestTaskList)
					{
						userQuestTask.Value = 0;
						UserQuestTaskDao.Save(userQuestTask);
					}

					userQuestSlot.ActionType = QuestSlotActionType.Active;
				}

				// Saved in both branches, which persists the Active state set just above.
				UserQuestSlotDao.Save(userQuestSlot);
			}
			else if (userQuestSlot.DynamicQuest != null)
			{
				if (userQuestSlot.ActionType == QuestSlotActionType.Completed)
				{
					if (userQuestSlot.DynamicQuest.CoinReward > 0) EarnCoin(userQuestSlot.DynamicQuest.CoinReward, false);
					if (userQuestSlot.DynamicQuest.IntelReward > 0) EarnIntel(userQuestSlot.DynamicQuest.IntelReward);
					if (userQuestSlot.DynamicQuest.GemReward > 0) EarnGem(userQuestSlot.DynamicQuest.GemReward);
					if (userQuestSlot.DynamicQuest.PhaseTokenReward > 0) EarnPhaseToken(userQuestSlot.DynamicQuest.PhaseTokenReward);
					
					// Both values are passed by ref to GachaHenchman and are not read after the
					// call.
					string rewardCurrencyType = string.Empty;
					int rewardCurrencyAmount = 0;
					if (userQuestSlot.DynamicQuest.RewardHenchmanId > 0)
					{
						GachaHenchman(string.Empty, 0, ref rewardCurrencyType, ref rewardCurrencyAmount, userQuestSlot.DynamicQuest.RewardHenchmanId);
					}
				}

				// Runs for completed and uncompleted dynamic quests alike. This branch does not
				// save the slot itself.
				DynamicQuestCooldown(userQuestSlot);
			}
		}

		/// <summary>
		/// Makes three passes keyed on the finished quest id. Locked quests whose
		/// Quest.PrerequisiteQuestId matches become Active and are saved; Active or Rewarded quests
		/// are left as they are. Dynamic slots whose QuestSlot.PrerequisiteQuestId matches get a
		/// new dynamic quest. The main slot always gets UpdateNextQuest. Example: finishing quest 5
		/// turns a Locked quest with prerequisite 5 into Active.
		/// </summary>
		public void UpdateMainQuestPrerequisites(int questId)
		{
			foreach (UserQuest userQuest in UserQuestDict.Values.Where(x => x.Quest.PrerequisiteQuestId == questId))
			{
				if (userQuest.ActionType == QuestActionType.Locked)
				{
					userQuest.ActionType = QuestActionType.Active;
					UserQuestDao.Save(userQuest);
				}
			}

			foreach (UserQuestSlot userQuestSlot in UserQuestSlotDict.Values.Where(x => x.QuestSlot.QuestSlotType == QuestSlotType.Dynamic))
			{
				if (userQuestSlot.QuestSlot.PrerequisiteQuestId == questId)
				{
					UpdateNextDynamicQuest(userQuestSlot);
				}
			}

			// First throws InvalidOperationException when no slot has QuestSlotType.Main, so
			// UserQuestSlotDict must hold a main slot.
			UpdateNextQuest(UserQuestSlotDict.Values.First(x => x.QuestSlot.QuestSlotType == QuestSlotType.Main));
		}

		/// <summary>
		/// Rerolls a dynamic slot for gems. The price comes from GetRushGem on the slot's remaining
		/// action time and is spent before the next dynamic quest is assigned.
		/// </summary>
		public void RefreshDynamicQuest(UserQuestSlot userQuestSlot)
		{
			SpendGem(GetRushGem(userQuestSlot.ActionRemainTime));

			UpdateNextDynamicQuest(userQuestSlot);
		}

		/// <summary>
		/// Only Failed and Completed change anything; any other action type string falls through
		/// the switch untouched. For those two, the slot is saved, the started flag is recomputed
		/// and the henchman enters QuestReturnTransition, which ConfirmQuest later sets back to
		/// Idle.
		/// </summary>
		public void UpdateQuestSlotAction(UserQuestSlot userQuestSlot, string actionType)
		{
			switch (actionType)
			{
				case QuestSlotActionType.Failed :
				case QuestSlotActionType.Completed :
					userQuestSlot.ActionType = actionType;
					UserQuestSlotDao.Save (userQuestSlot);

					UpdateHasQuestStarted();

					UpdateHenchmanAction(userQuestSlot.UserHenchman, UserHenchmanAction.QuestReturnTransition);
					break;
			}
		}

		#endregion

		#region StoreProduct

		[Preload]
		public List<StoreProduct> StoreProductList
		{
			get
			{
				// Loaded once from StoreProductDao and cached. Every later read returns the same
				// list instance, so an item added to it is seen by all callers.
				if (_StoreProductList == null)
				{
					_StoreProductList = StoreProductDao.GetAll().ToList();
				}
				return _StoreProductList;
			}
		}

		/// <summary>
		/// Linear search of the cached list; returns null when no product has that id.
		/// </summary>
		public StoreProduct GetStoreProduct(int storeProductId)
		{
			// no need to cache
			return StoreProductList.FirstOrDefault(x => x.StoreProductId == storeProductId);
		}

		/// <summary>
		/// Matches on Sku rather than the integer id. Unlike GetStoreProduct, First throws
		/// InvalidOperationException when no product has that sku.
		/// </summary>
		public StoreProduct GetStoreProductByProductId(string productId)
		{
			// no need to cache
			return StoreProductList.First(x => x.Sku == productId);
		}

		#endregion

		#region StoreProductBundle

		[Preload]
		public List<StoreProductBundle> StoreProductBundleList
		{
			get
			{
				// Same load-once cache as the product list, held in _StoreProductBundleList.
				if (_StoreProductBundleList == null)
				{
					_StoreProductBundleList = StoreProductBundleDao.GetAll().ToList();
				}
				return _StoreProductBundleList;
			}
		}

		/// <summary>
		/// A product can have several bundle lines. Every line with a matching id is returned in a
		/// new list, which is empty when none match.
		/// </summary>
		public List<StoreProductBundle> GetStoreProductBundleList(int storeProductId)
		{
			// no need to cache
			return StoreProductBundleList.Where (x => x.StoreProductId == storeProductId).ToList();
		}

		#endregion

		#region UserStoreProduct

		[Preload]
		public Dictionary<int, UserStoreProduct> UserStoreProductDictionary
		{
			get
			{
				// Built once and keyed by StoreProductId. If two saved records share an id, the
				// later one overwrites the earlier through the indexer instead of throwing. Each
				// record's StoreProduct is filled from the catalog and is null when the catalog
				// lacks that id.
				if (_userStoreProductDictionary == null)
				{
					_userStoreProductDictionary = new Dictionary<int, UserStoreProduct>();

					var userStoreProductList = UserStoreProductDao.GetAll();

					foreach (var userStoreProduct in userStoreProductList)
					{
						_userStoreProductDictionary[userStoreProduct.StoreProductId] = userStoreProduct;

						//caching given store product
						userStoreProduct.StoreProduct = GetStoreProduct(userStoreProduct.StoreProductId);
					}
				}

				return _userStoreProductDictionary;
			}
		}

		public UserStoreProduct GetUserStoreProduct(int storeProductId)
		{
			// Returns null when the player has no record for the product, so callers check for
			// null before use.
			return UserStoreProductDictionary.ContainsKey(storeProductId) ? UserStoreProductDictionary[storeProductId] : null;
		}

		#endregion

		#region UserStoreProductBundle

		/// <summary>
		/// Gets the user store product bundle list.
		/// </summary>
		/// <value>The user store product bundle list.</value>
		[Preload]
		public List<UserStoreProductBundle> UserStoreProductBundleList
		{
			get
			{
				// Loaded once. Each record's StoreProduct is filled from the catalog at load,
				// which GetAvailableUserStoreProductBundle relies on when it filters out records
				// with no product.
				if (_UserStoreProductBundleList == null)
				{
					_UserStoreProductBundleList = UserStoreProductBundleDao.GetAll().ToList();

					//caching given store product
					foreach (var userStoreProductBundle in _UserStoreProductBundleList)
					{
						userStoreProductBundle.StoreProduct = GetStoreProduct(userStoreProductBundle.StoreProductId);
					}
				}
				return _UserStoreProductBundleList;
			}
		}
		/// <summary>
		/// Inits the user store product bundle.
		/// </summary>
		public void InitUserStoreProductBundle()
		{
			// Creates the missing per-user records. A Bundle product gets an unpurchased
			// UserStoreProductBundle whose RemainTime starts at the product's BundleDuration.
			// Products that already have a record are skipped, so calling this again creates no
			// duplicates.
			foreach (var storeProduct in StoreProductList.Where(x => x.ProductType == ProductType.Bundle))
			{
				if (UserStoreProductBundleList.Any(x => x.StoreProductId == storeProduct.StoreProductId)) continue;

				var userStoreProductBundle = new UserStoreProductBundle
				{
					StoreProductId = storeProduct.StoreProductId,
					Purchased = false,
					RemainTime = storeProduct.BundleDuration,
				};

				// The record is created through the DAO first and then added to the cached list,
				// keeping the list in step with storage. Reading UserStoreProductBundleList here
				// also forces its lazy load before Add.
				UserStoreProductBundleDao.Create(userStoreProductBundle);

				UserStoreProductBundleList.Add (userStoreProductBundle);

				//caching given store product
				userStoreProductBundle.StoreProduct = GetStoreProduct(userStoreProductBundle.StoreProductId);
			}

			// A RemoveAds product gets a plain unpurchased UserStoreProduct instead, one per
			// product id, skipping ids already in the dictionary.
			foreach (var storeProduct in StoreProductList.Where(x => x.ProductType == ProductType.RemoveAds))
			{
				if (!UserStoreProductDictionary.ContainsKey(storeProduct.StoreProductId))
				{
					var userStoreProduct = new UserStoreProduct
					{
						StoreProductId = storeProduct.StoreProductId,
						Purchased = false,
					};

					UserStoreProductDao.Create(userStoreProduct);

					UserStoreProductDictionary[userStoreProduct.StoreProductId] = userStoreProduct;

					//caching given store product
					userStoreProduct.StoreProduct = storeProduct;
				}
			}
		}

		/// <summary>
		/// Returns the first bundle in cached list order that has time left, is unpurchased and has
		/// a catalog product, or null. When several qualify, list order decides which one is
		/// offered.
		/// </summary>
		public UserStoreProductBundle GetAvailableUserStoreProductBundle()
		{
			// no caching

			return UserStoreProductBundleList.FirstOrDefault(x => x.RemainTime > 0 && !x.Purchased && x.StoreProduct != null);
		}

		/// <summary>
		/// Returns null when the player has no bundle record for that id.
		/// </summary>
		public UserStoreProductBundle GetUserStoreProductBundle(int storeProductId)
		{
			// no caching

			return UserStoreProductBundleList.FirstOrDefault(x => x.StoreProductId == storeProductId);
		}

		public void EarnUserStoreProductBundle(int storeProductId)
		{
			// Pays a bundle out once. Only an unpurchased record is processed, so a repeated call
			// for the same id pays nothing. The record is marked purchased with RemainTime 0 and
			// saved before any payout. The id must have a record, because the result is used
			// without a null check.
			var userStoreProductBundle = GetUserStoreProductBundle(storeProductId);

			if (!userStoreProductBundle.Purchased)
			{
					userStoreProductBundle.RemainTime = 0;
					userStoreProductBundle.Purchased = true;
					UserStoreProductBundleDao.Save(userStoreProductBundle);

					foreach (var storeProductBundle in GetStoreProductBundleList(storeProductId))
					{
						// Checked in order: coin, intel, then gem by CurrencyType. A line matching
						// none of these pays a decoration only when its DecorationId is above 0,
						// so a line with both a currency and a decoration pays only the currency.
						if (storeProductBundle.CurrencyType == ProductType.Coin)
						{
							EarnCoin(storeProductBundle.Amount, false);
						}
						else if (storeProductBundle.CurrencyType == ProductType.Intel)
						{
							EarnIntel(storeProductBundle.Amount);
						}
						else if (storeProductBundle.CurrencyType == ProductType.Gem)
						{
							EarnGem(storeProductBundle.Amount);
						}
						else if (storeProductBundle.DecorationId > 0)
						{
							var userDecoration = GetUserDecoration(storeProductBundle.DecorationId);

							// The decoration is granted only if the player has a record for it and
							// does not yet own it. It is marked owned and placed in the spot for
							// its DecorationType, replacing whatever the spot held.
							if (userDecoration != null && !userDecoration.IsOwned)
							{
								userDecoration.IsOwned = true;
								UserDecorationDao.Save(userDecoration);

								var userDecorationSpot = GetUserDecorationSpot(userDecoration.Decoration.DecorationType);

								userDecorationSpot.Decoration = userDecoration.Decoration;
								userDecorationSpot.DecorationId = userDecoration.DecorationId;

								UserDecorationSpotDao.Save(userDecorationSpot);
							}
						}

					}
			}
		}

		/// <summary>
		/// store iap processor
		/// </summary>
		/// <param name="storeProductId">Store product id.</param>
		public void EarnRemoveAds(int storeProductId)
		{
			// Sets Purchased once and saves. A missing or already purchased record does nothing,
			// so a repeated purchase callback does not raise the JustRemoveAds stats action again.
			var userStoreProduct = GetUserStoreProduct(storeProductId);
			if (userStoreProduct != null && !userStoreProduct.Purchased)
			{
				userStoreProduct.Purchased = true;
				UserStoreProductDao.Save(userStoreProduct);

				UpdateStatsAction(StatsAction.JustRemoveAds);
			}
		}

		/// <summary>
		/// check store product is purchased or not
		/// </summary>
		/// <returns><c>true</c>, if can show store product was canShowed, <c>false</c> otherwise.</returns>
		/// <param name="storeProductId">Store product id.</param>
		public bool CanShowStoreProduct(int storeProductId)
		{
			// Shows by default: a product with no user record, or whose record lacks a catalog
			// product, returns true. It is hidden when already purchased, or when it is RemoveAds
			// and UserStats.Paid is set.
			var userStoreProduct = GetUserStoreProduct(storeProductId);

			if (userStoreProduct != null && userStoreProduct.StoreProduct != null)
			{
				if (userStoreProduct.Purchased)
				{
					return false;
				}
				if (userStoreProduct.StoreProduct.ProductType == ProductType.RemoveAds && UserStats.Paid)
				{
					return false;
				}
			}

			return true;
		}

		#endregion
		#region UserTutorial

		[Preload]
		public Dictionary<string, UserTutorial> UserTutorialDictionary
		{
			get
			{
				if (_UserTutorialDictionary == null)
				{
					// Keyed by TutorialName. ToDictionary throws ArgumentException if two saved
					// records share a name.
					_UserTutorialDictionary = UserTutorialDao.GetAll().ToDictionary(x => x.TutorialName);
				}
				return _UserTutorialDictionary;
			}
		}

		public UserTutorial GetUserTutorial(string tutorialName)
		{
			// Returns null when no record exists for that name.
			return UserTutorialDictionary.ContainsKey(tutorialName) ? UserTutorialDictionary[tutorialName] : null;
		}

		public void InitUserTutorial()
		{
			// Reads every public static field of Tutorial by reflection and takes each value's
			// string as a tutorial name. A missing record is created as None and not Recorded,
			// requiring the name visited just before it. The first field requires String.Empty,
			// which IsNullOrEmpty in CheckStartTutorial treats as having no prerequisite.
			var tutorialFields =
				typeof(Tutorial).GetFields(
					BindingFlags.Static | BindingFlags.Public);

			string lastTutorial = String.Empty;
			foreach (var tutorialField in tutorialFields)
			{
				var tutorial = tutorialField.GetValue(this).ToString();
				var userTutorial = GetUserTutorial(tutorial);
				if (userTutorial == null)
				{
					userTutorial = new UserTutorial
					{
						TutorialName = tutorial,
						RequireTutorialName = lastTutorial,
						ActionType = TutorialActionType.None,
						Recorded = false,
					};

					UserTutorialDao.Create(userTutorial);

					UserTutorialDictionary.Add(tutorial, userTutorial);
				}

				// Advances for existing records too, so a newly created record chains to its
				// predecessor even when that predecessor was already saved.
				lastTutorial = tutorial;
			}

			// Each block below rewrites saved states at load. When a step is Finished but its
			// successor is still None, the step is set back to Started. Every record looked up
			// here exists, because the loop above created one for each field.
			var askForNameDialogTutorial = GetUserTutorial(Tutorial.AskForNameDialog);
			var introDialog1Tutorial = GetUserTutorial(Tutorial.IntroDialog1);
			if (askForNameDialogTutorial.ActionType == TutorialActionType.Finished &&
					introDialog1Tutorial.ActionType == TutorialActionType.None)
			{
				askForNameDialogTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(askForNameDialogTutorial);
			}

			var introDialog4Tutorial = GetUserTutorial(Tutorial.IntroDialog4);
			var switchBaseDialog1Tutorial = GetUserTutorial(Tutorial.SwitchBaseDialog1);
			if (introDialog4Tutorial.ActionType == TutorialActionType.Finished &&
					switchBaseDialog1Tutorial.ActionType == TutorialActionType.None)
			{
				introDialog4Tutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(introDialog4Tutorial);
			}

			var switchBaseDialog2Tutorial = GetUserTutorial(Tutorial.SwitchBaseDialog2);
			var newBaseDialog1Tutorial = GetUserTutorial(Tutorial.NewBaseDialog1);
			if (switchBaseDialog2Tutorial.ActionType == TutorialActionType.Finished &&
				newBaseDialog1Tutorial.ActionType == TutorialActionType.None)
			{
				switchBaseDialog2Tutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(switchBaseDialog2Tutorial);
			}

			var evilLeaderDialogTutorial = GetUserTutorial(Tutorial.EvilLeaderDialog);
			var evilLeaderHintTutorial = GetUserTutorial(Tutorial.EvilLeaderHint);
			var henchmanMenuDialogTutorial = GetUserTutorial(Tutorial.HenchmanMenuDialog);
			var henchmanMenuButtonTutorial = GetUserTutorial(Tutorial.HenchmanMenuButton);
			var hireHenchmanButtonTutorial = GetUserTutorial(Tutorial.HireHenchmanButton);
			var gachaCoinButtonTutorial = GetUserTutorial(Tutorial.GachaCoinButton);
			var closeHenchmanCollectionPanelTutorial = GetUserTutorial(Tutorial.CloseHenchmanCollectionPanel);
			// If either evil leader step is under way, both go back to None, so the pair starts
			// again from its first step through CheckStartTutorial.
			if (evilLeaderDialogTutorial.ActionType == TutorialActionType.Started ||
					evilLeaderHintTutorial.ActionType == TutorialActionType.Started)
			{
				evilLeaderDialogTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(evilLeaderDialogTutorial);

				evilLeaderHintTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(evilLeaderHintTutorial);
			}
			if (evilLeaderHintTutorial.ActionType == TutorialActionType.Finished &&
				henchmanMenuDialogTutorial.ActionType == TutorialActionType.None)
			{
				henchmanMenuDialogTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save (henchmanMenuDialogTutorial);
			}
			// A hire or gacha button step left Started rewinds to the henchman menu button step,
			// and both later steps are cleared to None.
			if (hireHenchmanButtonTutorial.ActionType == TutorialActionType.Started ||
					gachaCoinButtonTutorial.ActionType == TutorialActionType.Started)
			{
				henchmanMenuButtonTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(henchmanMenuButtonTutorial);

				hireHenchmanButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(hireHenchmanButtonTutorial);

				gachaCoinButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(gachaCoinButtonTutorial);
			}
			// The close-panel step is finished here when it is Started, or when gacha is Finished
			// and the panel step is still None. Through CheckFinishTutorial this also tracks it
			// and starts AgentDialog.
			if (closeHenchmanCollectionPanelTutorial.ActionType == TutorialActionType.Started ||
					(gachaCoinButtonTutorial.ActionType == TutorialActionType.Finished && closeHenchmanCollectionPanelTutorial.ActionType == TutorialActionType.None))
			{
				CheckFinishTutorial (Tutorial.CloseHenchmanCollectionPanel);
			}

			var questButtonTutorial = GetUserTutorial(Tutorial.QuestButton);
			var questTaskButtonTutorial = GetUserTutorial(Tutorial.QuestTaskButton);
			var questTaskDialogTutorial = GetUserTutorial(Tutorial.QuestTaskDialog);
			// Either quest task step left Started rewinds to the first quest button step, and both
			// task steps go back to None.
			if (questTaskButtonTutorial.ActionType == TutorialActionType.Started ||
					questTaskDialogTutorial.ActionType == TutorialActionType.Started)
			{
				questButtonTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(questButtonTutorial);
				questTaskButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(questTaskButtonTutorial);
				questTaskDialogTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save (questTaskDialogTutorial);
			}

			var playerInvestmentMenuButtonTutorial = GetUserTutorial(Tutorial.PlayerInvestmentMenuButton);
			var buyPlayerInvestmentButtonTutorial = GetUserTutorial(Tutorial.BuyPlayerInvestmentButton);
			var playerInvestmentBuyMaxButtonTutorial = GetUserTutorial(Tutorial.PlayerInvestmentBuyMaxButton);
			// Either investment purchase step left Started rewinds to the investment menu button
			// step.
			if (buyPlayerInvestmentButtonTutorial.ActionType == TutorialActionType.Started ||
					playerInvestmentBuyMaxButtonTutorial.ActionType == TutorialActionType.Started)
			{
				playerInvestmentMenuButtonTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(playerInvestmentMenuButtonTutorial);

				buyPlayerInvestmentButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(buyPlayerInvestmentButtonTutorial);

				playerInvestmentBuyMaxButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(playerInvestmentBuyMaxButtonTutorial);
			}

			var closeBuyPlayerInvestmentPanelTutorial = GetUserTutorial(Tutorial.CloseBuyPlayerInvestmentPanel);
			var startQuestDialogTutorial = GetUserTutorial(Tutorial.StartQuestDialog);
			// Finished by setting the state directly rather than through CheckFinishTutorial, so
			// no tracking, Recorded flag or UserStats update happens. StartQuestDialog is set to
			// Started in the same step.
			if (closeBuyPlayerInvestmentPanelTutorial.ActionType == TutorialActionType.Started)
			{
				closeBuyPlayerInvestmentPanelTutorial.ActionType = TutorialActionType.Finished;
				UserTutorialDao.Save(closeBuyPlayerInvestmentPanelTutorial);

				startQuestDialogTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(startQuestDialogTutorial);
			}

			var questButtonTutorial2 = GetUserTutorial(Tutorial.QuestButton2);
			var startQuestButtonTutorial = GetUserTutorial(Tutorial.StartQuestButton);
			// A Started start-quest button rewinds to the second quest button step.
			if (startQuestButtonTutorial.ActionType == TutorialActionType.Started)
			{
				questButtonTutorial2.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(questButtonTutorial2);

				startQuestButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(startQuestButtonTutorial);
			}

			var questButtonTutorial3 = GetUserTutorial(Tutorial.QuestButton3);
			var confirmQuestButtonTutorial = GetUserTutorial(Tutorial.ConfirmQuestButton);
			// A Started confirm button rewinds to the third quest button step.
			if (confirmQuestButtonTutorial.ActionType == TutorialActionType.Started)
			{
				questButtonTutorial3.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(questButtonTutorial3);

				confirmQuestButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(confirmQuestButtonTutorial);
			}

			var ninethHenchmanDialogTutorial = GetUserTutorial(Tutorial.NinethHenchmanDialog);
			var henchmanDetailButtonTutorial = GetUserTutorial(Tutorial.HenchmanDetailButton);
			var switchHenchmanButtonTutorial = GetUserTutorial(Tutorial.SwitchHenchmanButton);
			// Either henchman detail or switch step left Started rewinds to NinethHenchmanDialog.
			if (henchmanDetailButtonTutorial.ActionType == TutorialActionType.Started ||
					switchHenchmanButtonTutorial.ActionType == TutorialActionType.Started)
			{
				ninethHenchmanDialogTutorial.ActionType = TutorialActionType.Started;
				UserTutorialDao.Save(ninethHenchmanDialogTutorial);

				henchmanDetailButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(henchmanDetailButtonTutorial);

				switchHenchmanButtonTutorial.ActionType = TutorialActionType.None;
				UserTutorialDao.Save(switchHenchmanButtonTutorial);
			}

			// The flags are recomputed once, after every repair above.
			UpdateEnableFlags();
		}

		/// <summary>
		/// Check Start UserTutorial.
		/// </summary>
		/// <returns><c>true</c>, if start tutorial was checked, <c>false</c> otherwise.</returns>
		/// <param name="tutorialName">Tutorial name.</param>
		public bool CheckStartTutorial(string tutorialName)
		{
			// Under _tutorialLock, moves a tutorial from None to Started only when its requirement
			// is empty or Finished, and returns true only for that change. Started and Finished
			// return false. Example: a record requiring IntroDialog1 starts only once IntroDialog1
			// is Finished. The name must have a record, because the lookup is not null-checked.
			lock(_tutorialLock)
			{
				var userTutorial = GetUserTutorial(tutorialName);

				if (userTutorial.ActionType == TutorialActionType.None)
				{
					if (String.IsNullOrEmpty(userTutorial.RequireTutorialName) || IsTutorialFinished(userTutorial.RequireTutorialName))
					{
						userTutorial.ActionType = TutorialActionType.Started;
						UserTutorialDao.Save(userTutorial);

						UpdateEnableFlags();

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// check finishs the UserTutorial
		/// </summary>
		/// <param name="tutorialName">Tutorial name.</param>
		public void CheckFinishTutorial(string tutorialName)
		{
			// Finishes a tutorial once; one already Finished is left alone. TrackTutorial runs
			// only while Recorded is false, so each tutorial's event is sent at most once, even
			// after InitUserTutorial rewinds it and it is finished again. UserStats.Tutorial then
			// records this name and progression is logged.
			lock(_tutorialLock)
			{
				var userTutorial = GetUserTutorial(tutorialName);

				if (userTutorial.ActionType != TutorialActionType.Finished)
				{
					if (!userTutorial.Recorded)
					{
						TrackTutorial(tutorialName);
					}
					userTutorial.Recorded = true;
					userTutorial.ActionType = TutorialActionType.Finished;
					UserTutorialDao.Save(userTutorial);

					UserStats.Tutorial = userTutorial.TutorialName;
					UserStatsDao.Save(UserStats);
					StatisticsService.LogProgression();

					// Some tutorials start their follower here. CheckStartTutorial takes
					// _tutorialLock again on the same thread, which a C# lock allows because
					// Monitor is reentrant.
					switch (tutorialName)
					{
					case Tutorial.IntroDialog1 :
						{
							CheckStartTutorial(Tutorial.IntroDialog2);
							break;
						}
					case Tutorial.IntroDialog2 :
						{
							CheckStartTutorial(Tutorial.IntroDialog3);
							break;
						}
					case Tutorial.IntroDialog3 :
						{
							CheckStartTutorial(Tutorial.IntroDialog4);
							break;
						}
					case Tutorial.SwitchBaseDialog1 :
						{
							CheckStartTutorial(Tutorial.SwitchBaseDialog2);
							break;
						}
					case Tutorial.NewBaseDialog1 :
						{
							CheckStartTutorial(Tutorial.NewBaseDialog2);
							break;
						}
					case Tutorial.EvilLeaderDialog :
						{
							CheckStartTutorial (Tutorial.EvilLeaderHint);
							break;
						}
					case Tutorial.HenchmanMenuDialog :
						{
							CheckStartTutorial (Tutorial.HenchmanMenuButton);
							break;
						}
					case Tutorial.CloseHenchmanCollectionPanel :
						{
							CheckStartTutorial (Tutorial.AgentDialog);
							break;
						}
					case Tutorial.PostAgentDialog1 :
						{
							CheckStartTutorial (Tutorial.PostAgentDialog2);
							break;
						}
					case Tutorial.PostAgentDialog2 :
						{
							CheckStartTutorial (Tutorial.PostAgentDialog3);
							break;
						}
					case Tutorial.PostAgentDialog3 :
						{
							CheckStartTutorial (Tutorial.QuestButton);
							break;
						}
					case Tutorial.QuestTaskDialog :
						{
							CheckStartTutorial (Tutorial.PlayerInvestmentMenuButton);
							break;
						}
					case Tutorial.StartQuestDialog :
						{
							CheckStartTutorial (Tutorial.QuestButton2);
							break;
						}
					// Starts no follower. It sets the remaining time of the quest slot with id 1
					// to 0 when that slot is Started with time left.
					case Tutorial.QuestReturnDialog :
						{
							UserQuestSlot userQuestSlot1 = GetUserQuestSlot (1);
							if(userQuestSlot1.ActionRemainTime > 0 && userQuestSlot1.ActionType == QuestSlotActionType.Started){
								userQuestSlot1.ActionRemainTime = 0;
							}
							break;
						}
					case Tutorial.NinethHenchmanDialog :
						{
							CheckStartTutorial (Tutorial.HenchmanDetailButton);
							break;
						}
					}

					// Runs after any follower has started; CheckStartTutorial also recomputes the
					// flags when it starts one.
					UpdateEnableFlags();
				}
			}
		}

		public bool IsTutorialStarted(string tutorialName)
		{
			// The record is used without a null check, so the name must exist in
			// UserTutorialDictionary.
			return GetUserTutorial(tutorialName).ActionType == TutorialActionType.Started;
		}

		/// <summary>
		/// With no argument it reports whether FinishDialog is done, which several flags below use
		/// as the end of the tutorial.
		/// </summary>
		public bool IsTutorialFinished(string tutorialName = Tutorial.FinishDialog )
		{
			return GetUserTutorial(tutorialName).ActionType == TutorialActionType.Finished;
		}

		public void UpdateEnableFlags()
		{
			// Each flag is derived only from tutorial states. Evil leader: before
			// HenchmanMenuDialog finishes, it is on once NewBaseDialog2 is done but off while
			// EvilLeaderDialog or HenchmanMenuDialog is Started; after that it waits for
			// FinishDialog. Agent: after FinishDialog it is on unless one of three henchman detail
			// steps is Started; before that it is on only between AgentDialog finishing and
			// PostAgentDialog1 starting.
			_enableNews = IsTutorialFinished (Tutorial.NewBaseDialog1);
			if (IsTutorialFinished(Tutorial.HenchmanMenuDialog)) {
				_enableEvilLeader = IsTutorialFinished (Tutorial.FinishDialog);
			} else {
				_enableEvilLeader = IsTutorialFinished (Tutorial.NewBaseDialog2) 
					&& !IsTutorialStarted (Tutorial.EvilLeaderDialog) && !IsTutorialStarted (Tutorial.HenchmanMenuDialog);
			}
			if (IsTutorialFinished(Tutorial.FinishDialog)) {
				_enableAgent = !IsTutorialStarted(Tutorial.NinethHenchmanDialog) && !IsTutorialStarted(Tutorial.HenchmanDetailButton) && !IsTutorialStarted(Tutorial.SwitchHenchmanButton);
			} else {
				_enableAgent = IsTutorialFinished (Tutorial.AgentDialog) && !IsTutorialStarted(Tutorial.PostAgentDialog1) && !IsTutorialFinished(Tutorial.PostAgentDialog1);
			}
			// NPC, mission and mail open only with FinishDialog. Mission also turns off while any
			// of the three henchman detail steps is Started.
			_enableNpc = IsTutorialFinished (Tutorial.FinishDialog);
			_enableMission = IsTutorialFinished (Tutorial.FinishDialog) && !IsTutorialStarted(Tutorial.NinethHenchmanDialog) && !IsTutorialStarted(Tutorial.HenchmanDetailButton) && !IsTutorialStarted(Tutorial.SwitchHenchmanButton);
			_enableMail = IsTutorialFinished (Tutorial.FinishDialog);
		}

		public void TrackTutorial(string tutorialName)
		{
			// Maps each listed tutorial name to a fixed event string; a name not listed sends
			// nothing. Its only caller here is CheckFinishTutorial, for records not yet Recorded.
			switch (tutorialName)
			{
			case Tutorial.AskForNameDialog :
				{
					TapjoyService.TrackEvent ("tutorial_01_askfornamedialog");
					break;
				}
			case Tutorial.IntroDialog1 :
				{
					TapjoyService.TrackEvent ("tutorial_02_introdialog1");
					break;
				}
			case Tutorial.IntroDialog2 :
				{
					TapjoyService.TrackEvent ("tutorial_03_introdialog2");
					break;
				}
			case Tutorial.IntroDialog3 :
				{
					TapjoyService.TrackEvent ("tutorial_04_introdialog3");
					break;
				}
			case Tutorial.IntroDialog4 :
				{
					TapjoyService.TrackEvent ("tutorial_05_introdialog4");
					break;
				}
			case Tutorial.SwitchBaseDialog1 :
				{
					TapjoyService.TrackEvent ("tutorial_06_switchbasedialog1");
					break;
				}
			case Tutorial.SwitchBaseDialog2 :
				{
					TapjoyService.TrackEvent ("tutorial_07_switchbasedialog2");
					break;
				}
			case Tutorial.NewBaseDialog1 :
				{
					TapjoyService.TrackEvent ("tutorial_08_newbasedialog1");
					break;
				}
			case Tutorial.NewBaseDialog2 :
				{
					TapjoyService.TrackEvent ("tutorial_09_newbasedialog2");
					break;
				}
			case Tutorial.EvilLeaderDialog :
				{
					TapjoyService.TrackEvent ("tutorial_10_evilleaderdialog");
					break;
				}
			case Tutorial.EvilLeaderHint :
				{
					TapjoyService.TrackEvent ("tutorial_11_evilleaderhint");
					break;
				}
			case Tutorial.HenchmanMenuDialog :
				{
					TapjoyService.TrackEvent ("tutorial_12_henchmanmenudialog");
					break;
				}
			case Tutorial.HenchmanMenuButton :
				{
					TapjoyService.TrackEvent ("tutorial_13_henchmanmenubutton");
					break;
				}
			case Tutorial.HireHenchmanButton :
				{
					TapjoyService.TrackEvent ("tutorial_14_hirehenchmanbutton");
					break;
				}
			case Tutorial.GachaCoinButton :
				{
					TapjoyService.TrackEvent ("tutorial_15_gachacoinbutton");
					break;
				}
			case Tutorial.CloseHenchmanCollectionPanel :
				{
					TapjoyService.TrackEvent ("tutorial_16_closehenchmancollectionpanel");
					break;
				}
			case Tutorial.AgentDialog :
				{
					TapjoyService.TrackEvent ("tutorial_17_agentdialog");
					break;
				}
			case Tutorial.PostAgentDialog1 :
				{
					TapjoyService.TrackEvent ("tutorial_18_postagentdialog1");
					break;
				}
			case Tutorial.PostAgentDialog2 :
				{
					TapjoyService.TrackEvent ("tutorial_19_postagentdialog2");
					break;
				}
			case Tutorial.PostAgentDialog3 :
				{
					TapjoyService.TrackEvent ("tutorial_20_postagentdialog3");
					break;
				}
			case Tutorial.QuestButton :
				{
					TapjoyService.TrackEvent ("tutorial_21_questbutton");
					break;
				}
			case Tutorial.QuestTaskButton :
				{
					TapjoyService.TrackEvent ("tutorial_22_questtaskbutton");
					break;
				}
			case Tutorial.QuestTaskDialog :
				{
					TapjoyService.TrackEvent ("tutorial_23_questtaskdialog");
					break;
				}
			case Tutorial.PlayerInvestmentMenuButton :
				{
					TapjoyService.TrackEvent ("tutorial_24_playerinvestmentmenubutton");
					break;
				}
			case Tutorial.BuyPlayerInvestmentButton :
				{
					TapjoyService.TrackEvent ("tutorial_25_buyplayerinvestmentbutton");
					break;
				}
			case Tutorial.PlayerInvestmentBuyMaxButton :
				{
					TapjoyService.TrackEvent ("tutorial_26_playerinvestmentbuymaxbutton");
					break;
				}
			case Tutorial.CloseBuyPlayerInvestmentPanel :
				{
					TapjoyService.TrackEvent ("tutorial_27_closebuyplayerinvestmentpanel");
					break;
				}
			case Tutorial.StartQuestDialog :
				{
					TapjoyService.TrackEvent ("tutorial_28_startquestdialog");
					break;
				}
			case Tutorial.QuestButton2 :
				{
					TapjoyService.TrackEvent ("tutorial_29_questbutton2");
					break;
				}
			case Tutorial.StartQuestButton :
				{
					TapjoyService.TrackEvent ("tutorial_30_startquestbutton");
					break;
				}
			case Tutorial.QuestReturnDialog :
				{
					TapjoyService.TrackEvent ("tutorial_31_questreturndialog");
					break;
				}
			case Tutorial.QuestButton3 :
				{
					TapjoyService.TrackEvent ("tutorial_32_questbutton3");
					break;
				}
			case Tutorial.ConfirmQuestButton :
				{
					TapjoyService.TrackEvent ("tutorial_33_confrimquestbutton");
					break;
				}
			case Tutorial.FinishDialog :
				{
					TapjoyService.TrackEvent ("tutorial_34_finishdialog");
					break;
				}
			case Tutorial.MassiveCoinButton :
				{
					TapjoyService.TrackEvent ("tutorial_massivecoinbutton");
					break;
				}
			case Tutorial.NinethHenchmanDialog :
				{
					TapjoyService.TrackEvent ("tutorial_ninethhenchmandialog");
					break;
				}
			case Tutorial.HenchmanDetailButton :
				{
					TapjoyService.TrackEvent ("tutorial_henchmandetailbutton");
					break;
				}
			case Tutorial.SwitchHenchmanButton :
				{
					TapjoyService.TrackEvent ("tutorial_switchhenchmanbutton");
					break;
				}
			}
		}

		#endregion

		/// <summary>
		/// Readable by anyone, but the private setter limits assignment to UserService.
		/// </summary>
		public float CurrentGameTime { get; private set; }

		/// <summary>
		/// Exposes a private flag read-only; this file never changes it.
		/// </summary>
		public bool ShouldCommitUnitOfWork
		{
			get { return _ShouldCommitUnitOfWork; }
		}

		public bool ShouldCommitDatabase
		{
			get { return _ShouldCommitDatabase; }
		}

		public bool ShouldSendStats
		{
			get
			{
				return _ShouldSendStats;
			}
		}

		/// <summary>
		/// Updates the should send stats.
		/// </summary>
		/// <param name="shouldSendStats">If set to <c>true</c> should send stats.</param>
		public void UpdateShouldSendStats(bool shouldSendStats)
		{
			// Overwrites the flag without checking its current value.
			_ShouldSendStats = shouldSendStats;
		}

		/// <summary>
		/// Read-only view of _ShouldTopoSort, which nothing in this file sets.
		/// </summary>
		public bool ShouldTopoSort
		{
			get
			{
				return _ShouldTopoSort;
			}
		}
	}
}
