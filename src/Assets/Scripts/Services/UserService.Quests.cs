/*
 * Keeps the player's quest progress in lazily built caches that are filled from their DAOs on
 * first access, changed in place and saved back row by row. Init methods create any missing
 * per-user quest and slot rows and repair slots left stale. UpdateNextQuest and
 * UpdateNextDynamicQuest fill a slot with a quest, a henchman and exactly QUEST_TASK_COUNT task
 * rows. UpdateQuestTask adds progress, GetCompletedTaskCount and CanStartQuest judge readiness,
 * and StartQuest pays the cost and moves the slot to "Started". Status strings such as "Locked",
 * "Active", "Rewarded", "NoMoreQuest", "Cooldown" and "Started" drive every branch, so they must
 * match exactly.
 */
using ZALNOLOR.Business;
using ZALNOLOR.Models;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{
		/// <summary>
		/// Keyed by QuestId, so ToDictionary throws if two stored rows share a QuestId. The Quest
		/// reference is not loaded with the row; it is bound once here after the first read.
		/// </summary>
		[Preload]
		public Dictionary<int, UserQuest> UserQuestDict
		{
			get
			{
				if (this._UserQuestDict == null) 
				{
					this._UserQuestDict = UserQuestDao.GetAll().ToDictionary (x => x.QuestId);
					foreach (var item in this._UserQuestDict.Values) 
					{
						item.Quest = GetQuest (item.QuestId);
					}
				}
				return this._UserQuestDict;
			}
		}

		/// <summary>
		/// Adds a user row only for catalog quests that lack one, so repeat calls change nothing
		/// for quests already present. A quest whose PrerequisiteQuestId is 0 starts "Active";
		/// every other quest starts "Locked".
		/// </summary>
		public void InitUserQuest(){
			foreach (var quest in QuestDict.Values) {
				if (!UserQuestDict.ContainsKey (quest.QuestId)) 
				{
					var userQuest = new UserQuest
					{ 
						QuestId = quest.QuestId,
						ActionType = quest.PrerequisiteQuestId == 0 ? "Active" : "Locked",
					};
					// The row is persisted first, then cached. Quest is set by hand because the
					// new object is never read back through the cached getter.
					UserQuestDao.Create (userQuest);
					UserQuestDict.Add (userQuest.QuestId, userQuest);
					userQuest.Quest = quest;
				}		
			}
		}

		public UserQuest GetUserQuest(int questId)
		{
			if (this.UserQuestDict.ContainsKey (questId)) 
			{
				return this.UserQuestDict [questId];
			}
			return null;
		}

		/// <summary>
		/// An id with no user row also counts as rewarded, so unknown quests never block a caller.
		/// </summary>
		public bool IsQuestRewarded(int questId){
			var userQuest = GetUserQuest (questId);

			return userQuest == null || userQuest.ActionType == "Rewarded";
		}

		public int GetContinentTotalQuestCount(string continent){
			return QuestDict.Values.Count (x => x.Continent == continent);
		}

		/// <summary>
		/// Counts rewarded user quests; GetContinentTotalQuestCount counts catalog quests instead.
		/// </summary>
		public int GetContinentCompleteQuestCount(string continent){
			return UserQuestDict.Values.Count (x => x.Quest.Continent == continent && x.ActionType == "Rewarded");
		}

		/// <summary>
		/// Example: 4 catalog quests and 3 rewarded gives 3f / 4 = 0.75. A continent with no quests
		/// returns 0 instead of dividing by zero.
		/// </summary>
		public float GetContinentProgress(string continent){
			int total = GetContinentTotalQuestCount (continent);
			int completed = GetContinentCompleteQuestCount (continent);

			if (total == 0) {
				return 0;
			}

			return ((float)completed / total);
		}

		/// <summary>
		/// Returns false when the continent has no catalog quests. Otherwise it returns true only
		/// when no user quest of that continent is in a state other than "Rewarded"; catalog quests
		/// without a user row are not checked.
		/// </summary>
		public bool IsContinentQuestFinished(string continent){
			int total = GetContinentTotalQuestCount (continent);

			if (total == 0) {
				return false;
			}

			return !UserQuestDict.Values.Where (x => x.Quest.Continent == continent).Any (x => x.ActionType != "Rewarded");
		}

		/// <summary>
		/// Keyed by DynamicQuestId; no references are bound after loading.
		/// </summary>
		[Preload]
		public Dictionary<int, DynamicQuest> DynamicQuestDict
		{
			get
			{
				if (this._DynamicQuestDict == null) 
				{
					this._DynamicQuestDict = DynamicQuestDao.GetAll().ToDictionary (x => x.DynamicQuestId);
				}
				return this._DynamicQuestDict;
			}
		}

		public DynamicQuest GetDynamicQuest(int dynamicQuestId)
		{
			if (this.DynamicQuestDict.ContainsKey (dynamicQuestId)) 
			{
				return this.DynamicQuestDict [dynamicQuestId];
			}
			return null;
		}

		/// <summary>
		/// Catalog slot definitions, keyed by slot number.
		/// </summary>
		[Preload]
		public Dictionary<int, QuestSlot> QuestSlotDict
		{
			get
			{
				if (this._QuestSlotDict == null) 
				{
					this._QuestSlotDict = QuestSlotDao.GetAll().ToDictionary (x => x.Slot);
				}
				return this._QuestSlotDict;
			}
		}

		public QuestSlot GetQuestSlot(int slot)
		{
			if (this.QuestSlotDict.ContainsKey (slot)) 
			{
				return this.QuestSlotDict [slot];
			}
			return null;
		}

		/// <summary>
		/// Keyed by slot number. Loading it also touches the slot, dynamic quest and henchman
		/// lookups, because the references named in the inline comment are rebuilt from the stored
		/// ids.
		/// </summary>
		[Preload]
		public Dictionary<int, UserQuestSlot> UserQuestSlotDict
		{
			get
			{
				if (this._UserQuestSlotDict == null) 
				{
					this._UserQuestSlotDict = UserQuestSlotDao.GetAll().ToDictionary (x => x.Slot);
					foreach (var item in this._UserQuestSlotDict.Values) 
					{
						// bind reference to non-persisted table objects
						item.QuestSlot = GetQuestSlot (item.Slot);
						item.Quest = GetQuest (item.QuestId);
						item.DynamicQuest = GetDynamicQuest (item.DynamicQuestId);
						item.UserHenchman = GetUserHenchman (item.HenchmanId);
						item.UserQuestTaskList = GetUserQuestTaskList (item);
					}
				}
				return this._UserQuestSlotDict;
			}
		}

		public UserQuestSlot GetUserQuestSlot(int slot)
		{
			if (this.UserQuestSlotDict.ContainsKey (slot)) 
			{
				return this.UserQuestSlotDict [slot];
			}
			return null;
		}

		/// <summary>
		/// Runs over every catalog slot. It first creates any missing user slot as "Locked" with
		/// empty task rows. It then repairs state: "NoMoreQuest" slots retry prerequisite
		/// unlocking, and main slots skip past an active quest whose successor is already rewarded.
		/// </summary>
		public void InitUserQuestSlot(){
			// init user quest slot first
			foreach (var item in this.QuestSlotDict.Values) 
			{
				var userQuestSlot = GetUserQuestSlot (item.Slot);
				if (userQuestSlot == null) 
				{
					userQuestSlot = new UserQuestSlot
					{
						Slot = item.Slot,
						QuestId = 0,
						DynamicQuestId = 0,
						ActionType = "Locked",
						ActionRemainTime = 0,
						HenchmanId = 0,
					};
					UserQuestSlotDao.Create (userQuestSlot);
					this.UserQuestSlotDict.Add (item.Slot, userQuestSlot);
					userQuestSlot.QuestSlot = item;
					userQuestSlot.UserQuestTaskList = new List<UserQuestTask> ();
					// Runs from 1 to QUEST_TASK_COUNT inclusive, so it creates exactly
					// QUEST_TASK_COUNT rows. The update methods index 0 to QUEST_TASK_COUNT - 1
					// and rely on that length. Each row goes both into the slot's list and into
					// the service-wide UserQuestTaskList.
					for (int i = 1; i <= QUEST_TASK_COUNT; i++) {
						var userQuestTask = new UserQuestTask
  						{ 
							Slot = item.Slot,
							QuestTaskId = 0,
							Value = 0,
						};
						UserQuestTaskDao.Create (userQuestTask);
						userQuestSlot.UserQuestTaskList.Add (userQuestTask);
						this.UserQuestTaskList.Add (userQuestTask);
					}
				}

				// if no next quest can be started, loop again with finished quest
				if (userQuestSlot.ActionType == "NoMoreQuest") 
				{
					// Takes the last "Rewarded" entry in the dictionary's enumeration order and
					// re-runs prerequisite unlocking from it.
					var finishedQuest = this.UserQuestDict.Values.LastOrDefault (x => x.ActionType == "Rewarded");
					if (finishedQuest != null) 
					{
						UpdateMainQuestPrerequisites (finishedQuest.QuestId);
					}
				} 

				// check for quest that are removed hard coded
				else if (userQuestSlot.QuestSlot.QuestSlotType == "Main")
				{
					// if quest is finished before
					if (userQuestSlot.Quest != null) 
					{
						var userQuest = GetUserQuest (userQuestSlot.QuestId);
						if (userQuest.ActionType == "Active") 
						{
							// and next quest is finished before (it's removed), mark current quest as complete
							var nextUserQuest = this.UserQuestDict.Values.FirstOrDefault (x => x.Quest.PrerequisiteQuestId == userQuestSlot.QuestId);

							if(nextUserQuest!=null && nextUserQuest.ActionType =="Rewarded")
							{
								userQuest.ActionType = "Rewarded";
								UserQuestDao.Save (userQuest);

								UpdateMainQuestPrerequisites (userQuest.QuestId);
							}
						}	
					}
				}
			}
		}

		/// <summary>
		/// Picks the first "Active" user quest in enumeration order. If there is none, the slot
		/// becomes "NoMoreQuest", which InitUserQuestSlot retries later.
		/// </summary>
		public void UpdateNextQuest(UserQuestSlot userQuestSlot){
			UserQuest nextUserQuest = this.UserQuestDict.Values.FirstOrDefault (x => x.ActionType == "Active");

			if (nextUserQuest != null) 
			{
				var nextQuest = nextUserQuest.Quest;
				// Chooses at random among owned henchmen whose rank meets the quest's
				// HenchmanRank; a HenchmanRank of 0 accepts any rank. Ordering by
				// UnityEngine.Random.value shuffles the candidates before taking the first.
				var userHenchman = UserHenchmanDict.Values.Where (x => x.IsOwned && (x.Henchman.Rank >= nextQuest.HenchmanRank || nextQuest.HenchmanRank == 0)).OrderBy (x => UnityEngine.Random.value).FirstOrDefault ();
				if (userHenchman == null) {
					// The fallback draws from every henchman in the dictionary, owned or not.
					userHenchman = UserHenchmanDict.Values.OrderBy (x => UnityEngine.Random.value).FirstOrDefault ();
				}
				userQuestSlot.UserHenchman = userHenchman;
				userQuestSlot.HenchmanId = userHenchman.HenchmanId;
				userQuestSlot.Quest = nextQuest;
				var questTaskList = GetQuestTaskList (userQuestSlot.Quest);
				// Copies the quest's tasks into the fixed task rows and clears the rest. Example:
				// 2 quest tasks and QUEST_TASK_COUNT 3 fill rows 0 and 1 and reset row 2 to id 0.
				// Every row's Value restarts at 0.
				for (int i = 0; i < QUEST_TASK_COUNT; i++) {
					if (i < questTaskList.Count) {
						userQuestSlot.UserQuestTaskList [i].QuestTask = questTaskList [i];
						userQuestSlot.UserQuestTaskList [i].QuestTaskId = userQuestSlot.UserQuestTaskList [i].QuestTask.QuestTaskId;
						userQuestSlot.UserQuestTaskList [i].Value = 0;
					} else {
						userQuestSlot.UserQuestTaskList [i].QuestTask = null;
						userQuestSlot.UserQuestTaskList [i].QuestTaskId = 0;
						userQuestSlot.UserQuestTaskList [i].Value = 0;
					}
					UserQuestTaskDao.Save (userQuestSlot.UserQuestTaskList [i]);
				}
				userQuestSlot.ActionType = "Active";
				userQuestSlot.QuestId =userQuestSlot.Quest.QuestId;
				UserQuestSlotDao.Save (userQuestSlot);
			} 
			else 
			{
				Debug.Log ("no next quest is found.");
				userQuestSlot.UserHenchman = null;
				userQuestSlot.HenchmanId = 0;
				userQuestSlot.ActionType = "NoMoreQuest";
				userQuestSlot.Quest = null;
				userQuestSlot.QuestId = 0;
				UserQuestSlotDao.Save (userQuestSlot);

				for (int i = 0; i < QUEST_TASK_COUNT; i++) {
					userQuestSlot.UserQuestTaskList [i].QuestTask = null;
					userQuestSlot.UserQuestTaskList [i].QuestTaskId = 0;
					userQuestSlot.UserQuestTaskList [i].Value = 0;
					UserQuestTaskDao.Save (userQuestSlot.UserQuestTaskList [i]);
				}
			}
		}

		public void UpdateNextDynamicQuest(UserQuestSlot userQuestSlot){
			// The lock keeps concurrent callers from picking dynamic quests against the same
			// snapshot of occupied slots.
			lock (_questLock) 
			{
				// Dynamic quests held by slots not in "Cooldown" are excluded, so two live slots
				// never show the same dynamic quest.
				var existingDynamicQuestIds = UserQuestSlotDict.Values.Where (x => x.ActionType != "Cooldown" && x.DynamicQuestId > 0).Select (x => x.DynamicQuestId).ToList ();

				// Selects the highest prerequisite id among unlocked dynamic quests, so only the
				// newest tier is offered. Example: prerequisites 0, 5 and 9 with quest 5 rewarded
				// and quest 9 not rewarded yields 5.
				var prerequisiteQuestId = DynamicQuestDict.Values.Where (x => x.PrerequisiteQuestId == 0 || GetUserQuest (x.PrerequisiteQuestId).ActionType == "Rewarded").Max (x => x.PrerequisiteQuestId);

				Debug.Log ("getting dynamic quest with prerequisite quest id " + prerequisiteQuestId);

				userQuestSlot.DynamicQuest = DynamicQuestDict.Values.Where (x => x.PrerequisiteQuestId == prerequisiteQuestId)
					.Where (x => !existingDynamicQuestIds.Contains (x.DynamicQuestId))
					.OrderBy (x => UnityEngine.Random.value).FirstOrDefault ();

				// Prefers an owned henchman of sufficient rank that no slot already uses. The
				// fallback takes any owned henchman, even one assigned elsewhere.
				var userHenchman = UserHenchmanDict.Values.Where (x => userQuestSlot.DynamicQuest != null && x.Henchman.Rank >= userQuestSlot.DynamicQuest.HenchmanRank && x.IsOwned && !UserQuestSlotDict.Values.Select (y => y.HenchmanId).Contains (x.HenchmanId))
					.OrderBy (x => UnityEngine.Random.value).FirstOrDefault ();
				if (userHenchman == null) {
					userHenchman = UserHenchmanDict.Values.Where (x => x.IsOwned).OrderBy (x => UnityEngine.Random.value).FirstOrDefault ();
				}

				userQuestSlot.UserHenchman = userHenchman;
				userQuestSlot.HenchmanId = userHenchman.HenchmanId;

				if (userQuestSlot.DynamicQuest != null) {
					var questTaskList = GetQuestTaskList (userQuestSlot.DynamicQuest);
					for (int i = 0; i < QUEST_TASK_COUNT; i++) {
						if (i < questTaskList.Count) {
							userQuestSlot.UserQuestTaskList [i].QuestTask = questTaskList [i];
							userQuestSlot.UserQuestTaskList [i].QuestTaskId = userQuestSlot.UserQuestTaskList [i].QuestTask.QuestTaskId;
							userQuestSlot.UserQuestTaskList [i].Value = 0;
						} else {
							userQuestSlot.UserQuestTaskList [i].QuestTask = null;
							userQuestSlot.UserQuestTaskList [i].QuestTaskId = 0;
							userQuestSlot.UserQuestTaskList [i].Value = 0;
						}
						UserQuestTaskDao.Save (userQuestSlot.UserQuestTaskList [i]);
					}
					userQuestSlot.ActionType = "Active";
					userQuestSlot.DynamicQuestId = userQuestSlot.DynamicQuest.DynamicQuestId;
					UserQuestSlotDao.Save (userQuestSlot);
				} else {
					Debug.Log ("no next dynamic quest is found.");

					userQuestSlot.UserHenchman = null;
					userQuestSlot.HenchmanId = 0;
					userQuestSlot.ActionRemainTime = GetGeneralConfig ("DynamicQuestRefreshPeriod");
					userQuestSlot.ActionType = "Cooldown";
					userQuestSlot.DynamicQuestId = 0;
					UserQuestSlotDao.Save (userQuestSlot);
				}
			}

		}

		/// <summary>
		/// Cost is QuestCostModifier(henchman) times the base amount, and the cast to long drops
		/// the fraction. Example: a modifier of 0.75 times 333 is 249.75, which becomes 249. A main
		/// quest is checked before a dynamic one, and an empty slot costs 0.
		/// </summary>
		public long GetStartQuestCurrencyAmount(UserQuestSlot userQuestSlot)
		{
			if (userQuestSlot.Quest != null) 
			{
				return (long)(QuestCostModifier (userQuestSlot.UserHenchman) * userQuestSlot.Quest.StartCurrencyAmount);
			} 
			else if (userQuestSlot.DynamicQuest != null) 
			{
				return (long)(QuestCostModifier (userQuestSlot.UserHenchman) * userQuestSlot.DynamicQuest.StartCurrencyAmount);
			}
			return 0;
		}

		/// <summary>
		/// Does nothing until the "FinishDialog" tutorial is finished. Otherwise it adds amount to
		/// every task of the matching type in every "Active" slot and saves each changed task.
		/// </summary>
		public void UpdateQuestTask(string taskType, long amount){
			if (!IsTutorialFinished ("FinishDialog")) 
			{
				return;
			}

			foreach(var item in this.UserQuestSlotDict.Values)
			{
				if (item.ActionType == "Active") 
				{
					foreach (var task in item.UserQuestTaskList) 
					{
						if (task.QuestTask == null) 
						{
							continue;
						}
						if (task.QuestTask.TaskType == taskType) {
							task.Value += amount;
							UserQuestTaskDao.Save (task);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true at the first slot that is startable and affordable, using the same cost
		/// that StartQuest will spend.
		/// </summary>
		public bool HasCanStartQuest(){
			foreach (var item in this.UserQuestSlotDict.Values) 
			{
				if (item.Quest != null && CanStartQuest (item) && CanSpendCurrency (item.Quest.StartCurrencyType, GetStartQuestCurrencyAmount(item))) 
				{
					return true;
				}
				if (item.DynamicQuest != null && CanStartQuest (item) && CanSpendCurrency (item.DynamicQuest.StartCurrencyType, GetStartQuestCurrencyAmount(item))) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Needs an "Active" slot and an available henchman, with every non-empty task complete. A
		/// slot whose task rows are all empty gives 0 == 0 and counts as startable.
		/// </summary>
		public bool CanStartQuest(UserQuestSlot userQuestSlot)
		{
			if (userQuestSlot.ActionType != "Active") {
				return false;
			}
			if (userQuestSlot.UserHenchman == null || !userQuestSlot.UserHenchman.IsAvailable) {
				return false;
			}
			return GetCompletedTaskCount (userQuestSlot) == userQuestSlot.UserQuestTaskList.Count (x => x.QuestTask != null);
		}

		/// <summary>
		/// Holding tasks are checked against live state each call. Counter tasks compare the Value
		/// built up by UpdateQuestTask with ReferenceValue. A task type not listed here is never
		/// counted, so its slot can never start.
		/// </summary>
		public int GetCompletedTaskCount(UserQuestSlot userQuestSlot)
		{
			int count = 0;
			foreach (var task in userQuestSlot.UserQuestTaskList) 
			{
				if (task.QuestTask == null) 
				{
					continue;
				}
				switch (task.QuestTask.TaskType) 
				{
				case "GiveResource":
				case "HaveStock":
					// ReferenceValue is used as an investment id here. The task is complete when
					// that investment's share count has reached its maximum.
					var allocationInvestment = GetUserPlayerInvestment ((int)task.QuestTask.ReferenceValue);
					if (allocationInvestment.ShareCount >= GetMaxShareCount (allocationInvestment.PlayerInvestment)) {
						count++;
					}
					break;
				case "HaveHenchman":
					if (IsHenchmanOwned ((int)task.QuestTask.ReferenceValue)) {
						count++;
					} 
					break;
				case "HaveHenchmanRank1":
					if (GetOwnedHenchmanCount (1) >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanRank2":
					if (GetOwnedHenchmanCount (2) >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanRank3":
					if (GetOwnedHenchmanCount (3) >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanRank4":
					if (GetOwnedHenchmanCount (4) >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanRank5":
					if (GetOwnedHenchmanCount (5) >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanRank6":
					if (GetOwnedHenchmanCount (6) >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanTypeCombat":
					if (GetOwnedHenchmanCount ("Combat") >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanTypeCoin":
					if (GetOwnedHenchmanCount ("Coin") >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				case "HaveHenchmanTypeIntel":
					if (GetOwnedHenchmanCount ("Intel") >= (int)task.QuestTask.ReferenceValue) {
						count++;
					} 
					break;
				// Complete only while this decoration is the one placed in the spot for its
				// decoration type.
				case "HaveDecoration":
					var userDecoration = GetUserDecoration((int)task.QuestTask.ReferenceValue);
					if (GetUserDecorationSpot(userDecoration.Decoration.DecorationType).DecorationId == userDecoration.DecorationId) 
					{
						count++;
					}
					break;
				case "GetIntel":
				case "GetEvilLeader":
				case "GetAgentDefend":
				case "GetPlayerTradeProfitCount":
				case "GetMissionSuccess":
				case "GetBossTap":
				case "GetGachaCount":
				case "UpgradeStock":
				case "UpgradeResource":
				case "UpgradeHenchman":
				case "UpgradeBossTap":
					if (task.Value >= task.QuestTask.ReferenceValue) 
					{
						count++;
					}
					break;
				}
			}
			return count;
		}

		/// <summary>
		/// The "QuestSelectHenchmanGem" cost is spent before the new henchman is assigned and
		/// saved.
		/// </summary>
		public void SelectQuestSlotHenchman(UserQuestSlot userQuestSlot, UserHenchman userHenchman)
		{
			SpendGem (GetGeneralConfig ("QuestSelectHenchmanGem"));

			userQuestSlot.UserHenchman = userHenchman;
			userQuestSlot.HenchmanId = userHenchman.HenchmanId;
			UserQuestSlotDao.Save (userQuestSlot);
		}

		/// <summary>
		/// Only "GiveResource" tasks consume their investment: its share count is reset to 0 and it
		/// is dropped from the owned list. "HaveStock" tasks are checked but left untouched.
		/// </summary>
		public void StartQuest(UserQuestSlot userQuestSlot, int overrideRemainTime = 0){
			// pay for investment
			foreach (var item in userQuestSlot.UserQuestTaskList) 
			{
				if (item.QuestTask == null) 
				{
					continue;
				}
				switch (item.QuestTask.TaskType) 
				{
				case "GiveResource":
					var allocationInvestment = GetUserPlayerInvestment ((int)item.QuestTask.ReferenceValue);
					// reset allocation investment
					if (allocationInvestment != null) {
						allocationInvestment.ShareCount = 0;
						UserPlayerInvestmentDao.Save (allocationInvestment);
						// Membership is tested by InvestmentId, but removal uses the object
						// itself.
						if (this.OwnedPlayerInvestmentList.Any (x => x.InvestmentId == allocationInvestment.InvestmentId)) 
						{
							this.OwnedPlayerInvestmentList.Remove (allocationInvestment);
						}
					}
					break;
				}
			}

			// regular quest
			if (userQuestSlot.Quest != null)
			{
				SpendCurrency (userQuestSlot.Quest.StartCurrencyType, GetStartQuestCurrencyAmount (userQuestSlot));
				// overrideRemainTime applies only to main quests and only when it is positive;
				// otherwise the quest's StartPeriod sets the timer.
				if (overrideRemainTime > 0)
				{
					userQuestSlot.ActionRemainTime = overrideRemainTime;
				}
				else
				{
					userQuestSlot.ActionRemainTime = userQuestSlot.Quest.StartPeriod;
				}

				userQuestSlot.ActionType = "Started";
				UserQuestSlotDao.Save (userQuestSlot);

				// Starting a main quest also resets the agent's visit timer; dynamic quests leave
				// it alone.
				UserAgent.ActionRemainTime = GetAgentVisitPeriod ();
				UserAgentDao.Save (UserAgent);
			}
			// dynamic quest
			else if (userQuestSlot.DynamicQuest != null)
			{
				SpendCurrency (userQuestSlot.DynamicQuest.StartCurrencyType, GetStartQuestCurrencyAmount (userQuestSlot));
				userQuestSlot.ActionRemainTime = userQuestSlot.DynamicQuest.StartPeriod;
				userQuestSlot.ActionType = "Started";
				UserQuestSlotDao.Save (userQuestSlot);
			}

			// These two calls run for both quest kinds, and they also run when the slot holds no
			// quest.
			UpdateHasQuestStarted ();
			UpdateHenchmanAction(userQuestSlot.UserHenchman, "QuestStartTransition");
		}

		/// <summary>
		/// Only slots holding a dynamic quest change. The henchman and quest are cleared and the
		/// refresh timer starts, so UpdateNextDynamicQuest can refill the slot later.
		/// </summary>
		public void DynamicQuestCooldown(UserQuestSlot userQuestSlot)
		{
			if (userQuestSlot.DynamicQuest != null) 
			{
				userQuestSlot.UserHenchman = null;
				userQuestSlot.HenchmanId = 0;
				userQuestSlot.ActionRemainTime = GetGeneralConfig ("DynamicQuestRefreshPeriod");
				userQuestSlot.ActionType = "Cooldown";
				userQuestSlot.DynamicQuest = null;
				userQuestSlot.DynamicQuestId = 0;
				UserQuestSlotDao.Save (userQuestSlot);
			}

		}
	}
}
