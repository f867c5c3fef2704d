/*
 * Tracks the player's achievement progress, the visiting agent that fights a defending henchman,
 * the bonuses granted by the skills of active henchmen, and a fixed set of timed buff slots. Each
 * collection is read from its DAO on first access and then cached, and every change to a user
 * record is written back through that DAO's Create or Save. The Init methods add the records a new
 * player lacks. The modifier methods and properties only read totals stored by
 * UpdateHenchmanSkillAmount, so that method must run before they reflect the current henchmen.
 * Changes are made under per-area lock objects, and UpdateAgentAction takes _npcLock before
 * _henchmanLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Models;
using ZALNOLOR.Business;
using UnityEngine;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{
		/// <summary>
		/// Serializes the achievement updates and reward collection so that read-modify-save
		/// sequences on the same UserAchievement do not interleave.
		/// </summary>
		private object _achievementLock = new object();
		[Preload]
		public List<Achievement> AchievementList
		{
			// Loads every achievement definition once and caches it; the list order is the DAO's
			// order, which GetAchievement relies on.
			get
			{
				if (_AchievementList == null)
				{
					_AchievementList = AchievementDao.GetAll().ToList();
				}
				return _AchievementList;
			}
		}

		/// <summary>
		/// Returns the tier a player at the given rating is working towards. This is the first
		/// entry in list order of that type whose Rating is above the given rating, or, failing
		/// that, the entry at exactly that rating (the top tier). For example, with tiers 1, 2 and
		/// 3, rating 1 gives tier 2 and rating 3 gives tier 3. An unknown type returns null.
		/// </summary>
		public Achievement GetAchievement(string achievementType, int rating)
		{
            Achievement achievement = AchievementList.FirstOrDefault(x => x.AchievementType == achievementType && x.Rating > rating);
            if (achievement != null)
            {
                return achievement;
            }
            return AchievementList.FirstOrDefault(x => x.AchievementType == achievementType && x.Rating == rating);
		}

		[Preload]
		public Dictionary<string, UserAchievement> UserAchievementDict
		{
			// Builds the per-type progress map on first access and attaches each record's target
			// tier. ToDictionary throws if two stored records share an AchievementType.
			get
			{
				if (_UserAchievementDict == null)
				{
					_UserAchievementDict = UserAchievementDao.GetAll().ToDictionary(x => x.AchievementType);
					foreach(UserAchievement ua in _UserAchievementDict.Values)
                    {
						ua.Achievement = GetAchievement(ua.AchievementType, ua.Rating);
                    }
				}
				return _UserAchievementDict;
			}
		}

		/// <summary>
		/// Returns null rather than throwing when the player has no record for the type.
		/// </summary>
		public UserAchievement GetUserAchievement(string achievementType)
		{
			if (UserAchievementDict.ContainsKey(achievementType))
			{
				return UserAchievementDict[achievementType];
			}
			return null;
		}

		/// <summary>
		/// Creates a zero-progress record for each achievement type the player lacks. A type with
		/// several tiers is matched on its first tier and skipped on the rest because the key is
		/// then present.
		/// </summary>
		public void InitUserAchievement()
		{
			foreach(Achievement achievement in AchievementList)
			{
				if (!UserAchievementDict.ContainsKey(achievement.AchievementType))
				{
                    UserAchievement ua = new UserAchievement()
                    {
                        AchievementType = achievement.AchievementType,
                        Rating = 0,
                        Amount = 0,
                    };
                    // The record is persisted before it is added to the cache, and its Achievement
                    // is then resolved as the first tier above rating 0.
                    UserAchievementDao.Create(ua);
                    UserAchievementDict.Add(achievement.AchievementType, ua);
					ua.Achievement = GetAchievement(ua.AchievementType, ua.Rating);
				}
			}
		}

		/// <summary>
		/// Adds progress towards an achievement. Unknown types are ignored.
		/// </summary>
		public void UpdateAchievementAmount(string achievementType, long amount = 1)
		{
            lock (_achievementLock)
            {
                UserAchievement userAchievement = GetUserAchievement(achievementType);
                if (userAchievement == null) return;
                // These two types store a peak value rather than a running total. For example,
                // with Amount 500, passing 300 leaves 500 and passing 800 stores 800. Every other
                // type adds the passed amount, which defaults to 1.
                if (achievementType == "MaxCoin" || achievementType == "CoinPerSecond")
                {
                    if (userAchievement.Amount < amount) userAchievement.Amount = amount;
                }
                else
                {
                    userAchievement.Amount += amount;
                }

                UserAchievementDao.Save(userAchievement);
            }
		}

		
		/// <summary>
		/// True only while a higher tier remains (the stored rating is below the target tier's
		/// rating) and the amount has reached that tier's threshold. At the top tier GetAchievement
		/// returns the tier equal to the rating, so this is false. Achievement must already be
		/// resolved.
		/// </summary>
		public bool CanCollectUserAchievementReward(UserAchievement userAchievement)
		{
			return userAchievement.Rating < userAchievement.Achievement.Rating && userAchievement.Amount >= userAchievement.Achievement.Amount;
		}

		/// <summary>
		/// Advances the record one tier without checking CanCollectUserAchievementReward; callers
		/// are expected to check first.
		/// </summary>
		public void CollectUserAchievementReward(UserAchievement userAchievement)
		{
            lock (_achievementLock)
            {
                // The next target is looked up before Rating is incremented. For example, at
                // rating 1 this asks for the tier above 2, which is tier 3, and after the
                // increment the record sits at 2 aiming for 3. At the top tier the lookup returns
                // the equal tier, so no further reward becomes collectable.
                userAchievement.Achievement = GetAchievement(userAchievement.AchievementType, userAchievement.Rating + 1);
				userAchievement.Rating += 1;
				UserAchievementDao.Save(userAchievement);
                // Recomputes the global reward flag over every record with the same test as
                // CanCollectUserAchievementReward. Any record whose Achievement is null would
                // throw here.
                UserData.HasAchievementReward = UserAchievementDict.Values.Any(x => x.Amount >= x.Achievement.Amount && x.Rating < x.Achievement.Rating);
            }
		}

		public long GetMaxCoin()
		{
            // The stored peak coin count, never lower than BASE_USER_COIN. This throws if no
            // "MaxCoin" record exists, so InitUserAchievement must have run for that type.
            return Math.Max(BASE_USER_COIN, UserAchievementDict["MaxCoin"].Amount);
		}

		/// <summary>
		/// Guards the agent's state changes in UpdateAgentAction and BeginFight.
		/// </summary>
		private object _npcLock = new object();
		[Preload]
		public Dictionary<int, Agent> AgentDict
		{
			// Agent definitions keyed by AgentId, loaded once. Duplicate ids make ToDictionary
			// throw.
			get
			{
				if (_AgentDict == null)
				{
					_AgentDict = AgentDao.GetAll().ToDictionary(x => x.AgentId);
				}
				return _AgentDict;
			}
		}

		public Agent GetAgent(int AgentId)
		{
			if (AgentDict.ContainsKey(AgentId))
			{
				return AgentDict[AgentId];
			}
			return null;
		}

		/// <summary>
		/// Picks a random wait before the next agent visit from the current HenchmanCountConfig
		/// range and shortens it by the agent-period skill bonus.
		/// </summary>
		public int GetAgentVisitPeriod()
		{
            HenchmanCountConfig config = GetCurrentHenchmanCountConfig();
            // When the bounds are integers, UnityEngine.Random.Range excludes its upper bound, so
            // the +1 lets AgentVisitPeriodMax be drawn. For example, range 60 to 90 with a 0.2
            // reduction: a draw of 75 gives 75 × 0.8 = 60.
            return (int)Math.Round(UnityEngine.Random.Range(config.AgentVisitPeriodMin, config.AgentVisitPeriodMax + 1) * AgentPeriodModifier);
		}

		[Preload]
		public UserAgent UserAgent
		{
			// The player's single agent record, taken as the first stored row, or null before
			// InitUserAgent creates one.
			get
			{
				if (_UserAgent == null)
				{
					_UserAgent = UserAgentDao.GetAll().FirstOrDefault();
				}
				return _UserAgent;
			}
		}

		/// <summary>
		/// Tests the backing field, which is only filled once the UserAgent property has been read.
		/// If it is still null, a new record starts in Cooldown with no agent and no Agent
		/// reference. Otherwise the stored AgentId is resolved to its definition.
		/// </summary>
		public void InitUserAgent()
		{
			if (_UserAgent == null)
			{
				_UserAgent = new UserAgent()
				{
					AgentId = 0,
					ActionType = "Cooldown",
					ActionRemainTime = 0,
				};
				UserAgentDao.Create(_UserAgent);
			}
            else
            {
				_UserAgent.Agent = GetAgent(_UserAgent.AgentId);
            }
		}

		/// <summary>
		/// Moves the agent to a new action state and persists it. Timed states also set
		/// ActionRemainTime.
		/// </summary>
		public void UpdateAgentAction(string actionType)
		{
            lock (_npcLock)
            {
                switch (actionType)
                {
                    case "ComeTransition":
                        // An agent only arrives when a henchman is available to defend. Otherwise
                        // the action type is left as it was and the agent retries after 3 time
                        // units.
                        UserHenchman userHenchman = GetDefenceHenchman();
                        if (userHenchman != null)
                        {
                            // _henchmanLock is taken inside _npcLock. Code that needs both must
                            // take them in this order to avoid deadlock.
                            lock (_henchmanLock)
                            {
                                UpdateHenchmanAction(userHenchman, "FightTransition");
                                // Until the PostAgentDialog1 tutorial has started or finished, the
                                // visiting agent is always the scripted agent with id 1.
                                if (!IsTutorialStarted("PostAgentDialog1") && !IsTutorialFinished("PostAgentDialog1"))
                                {
                                    Agent tutorialAgent = GetAgent(1);
                                    UserAgent.AgentId = 1;
									UserAgent.Agent = tutorialAgent;
                                }
                                else
								{
									// The continent comes from the quest in slot 1, or else from
									// the last rewarded quest. Last throws if no quest has been
									// rewarded yet.
									string currentContinent = string.Empty;
									if (UserQuestSlotDict[1].Quest != null)
									{
										currentContinent = UserQuestSlotDict[1].Quest.Continent;
									}
									else
									{
										currentContinent = UserQuestDict.Values.Last(x => x.ActionType == "Rewarded").Quest.Continent;
									}
                                    // Weighted pick among non-tutorial agents of that continent.
                                    // With weights 3 and 1, the sum is 4 and rnd is 1 to 4. Values
                                    // 1 to 3 select the first agent, and 4 becomes 1 after
                                    // subtracting 3, which selects the second. With no matching
                                    // agents the loop never runs and the previous agent stays
                                    // assigned.
                                    var agents = AgentDict.Values.Where(x => x.Continent == currentContinent && !x.TutorialOnly);
                                    int sum = agents.Sum(x => x.Weight);
                                    int rnd = UnityEngine.Random.Range(1, sum + 1);
                                    foreach (var agent in agents)
                                    {
										if (rnd <= agent.Weight)
										{
											UserAgent.AgentId = agent.AgentId;
											UserAgent.Agent = agent;
											break;
										}
										rnd -= agent.Weight;
                                    }
                                }
                                UserAgent.ActionType = actionType;
                                UserAgentDao.Save(UserAgent);
                            }
                        }
                        else
                        {
                            UserAgent.ActionRemainTime = 3;
                            UserAgentDao.Save(UserAgent);
                        }
                        break;
                    case "Cooldown":
                        // Cooldown always draws a fresh visit period, so each wait picks up the
                        // current agent-period bonus.
                        UserAgent.ActionRemainTime = GetAgentVisitPeriod();
                        UserAgent.ActionType = actionType;
                        UserAgentDao.Save(UserAgent);
                        break;
                    case "Standby":
                        UserAgent.ActionType = actionType;
                        UserAgentDao.Save(UserAgent);
                        break;
                    case "HenchmanWin":
                        // Both fight outcomes set the same 6-unit duration.
                        UserAgent.ActionRemainTime = 6;
                        UserAgent.ActionType = actionType;
                        UserAgentDao.Save(UserAgent);
                        break;
                    case "AgentWin":
                        UserAgent.ActionRemainTime = 6;
                        UserAgent.ActionType = actionType;
                        UserAgentDao.Save(UserAgent);
                        break;
                    // Any other action type, including "Fight", only records the new type and
                    // keeps the remaining time.
                    default:
                        UserAgent.ActionType = actionType;
                        UserAgentDao.Save(UserAgent);
                        break;
                }
            }
		}

		/// <summary>
		/// An agent may appear only while the evil leader is cooling down, an active henchman is
		/// idle, no quest return is pending, and no started quest slot has under 45 time units
		/// left.
		/// </summary>
		public bool CanTriggerAgent()
		{
			return UserEvilLeader.ActionType == "Cooldown" && HasIdleActiveHenchman && !HasQuestReturn && !UserQuestSlotDict.Values.Any(x => x.ActionType == "Started" && x.ActionRemainTime < 45);
        }

		/// <summary>
		/// Besides answering, this stores the first standby henchman in UserData.FightingHenchman,
		/// or null, as a side effect.
		/// </summary>
		public bool CanStartFight()
		{
			UserData.FightingHenchman = ActiveHenchmanList.FirstOrDefault(x => x.ActionType == "Standby");
            return UserData.FightingHenchman != null && UserAgent.ActionType == "Standby";
		}

		/// <summary>
		/// Starts a fight between the first standby henchman and the agent, but only when both are
		/// in Standby. Otherwise nothing changes.
		/// </summary>
		public void BeginFight()
		{
            lock (_npcLock)
            {
                UserData.FightingHenchman = ActiveHenchmanList.FirstOrDefault(x => x.ActionType == "Standby");
                if (UserData.FightingHenchman != null && UserAgent.ActionType == "Standby")
                {
                    int totalHealth = 0;
                    // The henchman starts at full health as computed by GetHealth, and is saved in
                    // the Fight state before the agent's stats are derived from it.
                    totalHealth = GetHealth(UserData.FightingHenchman);
                    UserData.FightingHenchman.TotalHealth = totalHealth;
                    UserData.FightingHenchman.CurrentHealth = totalHealth;
                    UserData.FightingHenchman.ActionType = "Fight";
                    UserHenchmanDao.Save(UserData.FightingHenchman);

                    // The agent's health scales the henchman's health by a random multiplier from
                    // the agent definition and is truncated to int. For example, 200 health with a
                    // draw of 1.1 gives 220. UserAgent.Agent must be set.
                    totalHealth = (int)(UserData.FightingHenchman.CurrentHealth * UnityEngine.Random.Range(UserAgent.Agent.HealthMinMultiplier, UserAgent.Agent.HealthMaxMultiplier));
                    UserAgent.TotalHealth = totalHealth; 
                    UserAgent.CurrentHealth = totalHealth;
                    // A single multiplier scales both CombatMin and CombatMax. With a positive
                    // multiplier the min stays at or below the max.
                    float combatMultiplier = UnityEngine.Random.Range(UserAgent.Agent.CombatMinMultiplier, UserAgent.Agent.CombatMaxMultiplier);
                    UserAgent.CombatMin = (int)(UserData.FightingHenchman.CurrentHenchmanUpgrade.CombatMin * combatMultiplier * UserData.FightingHenchman.CurrentHenchmanUpgrade.AgentCombatMultiplier);
                    UserAgent.CombatMax = (int)(UserData.FightingHenchman.CurrentHenchmanUpgrade.CombatMax * combatMultiplier * UserData.FightingHenchman.CurrentHenchmanUpgrade.AgentCombatMultiplier);
                    UserAgent.ActionType = "Fight";
                    UserAgentDao.Save(UserAgent);
                }
            }
		}

		public Queue<int> HenchmanIdQueue = new Queue<int>();

		private object _henchmanLock = new object();
		/// <summary>
		/// Recomputes every skill bonus from the skills of the current active henchmen. Henchmen
		/// lacking a skill or a skill level are skipped, and skill ids without a case contribute
		/// nothing.
		/// </summary>
		public void UpdateHenchmanSkillAmount()
		{
			// Group totals are rebuilt from zero in these fields and copied to the underscore
			// fields at the end. The modifier getters therefore read the previous totals until the
			// copy, not partial sums.
			earnBoostUpGroup = 0;
            earnCoinPeriodDownGroup = 0;
            earnIntelPeriodDownGroup = 0;
            bossTapUp = 0;
            offlineCoinCapUp = 0;
            mailCoinAmountUp = 0;
            // Only _combatUp and _healthUp are cleared, because skills 116, 118 and 120 add to
            // their entries with +=. The other per-henchman dictionaries are overwritten with =
            // for each henchman.
            _combatUp.Clear();
            _healthUp.Clear();
            combatUpGroup = 0;
            healthUpGroup = 0;
            heatAddition = 0;
            agentPeriodDown = 0;
            rank4ChanceUp = 0;
            rank5ChanceUp = 0;
            rank6ChanceUp = 0;
            stockRefreshPeriodDown = 0;
            resourceRefreshPeriodDown = 0;
            bossSkillCooldownDown = 0;
            henchmanRecoveryDownGroup = 0;
            evilLeaderCooldownDown = 0;
            evilLeaderDurationUp = 0;
			foreach(UserHenchman userHenchman in ActiveHenchmanList)
			{
				HenchmanSkill henchmanSkill = userHenchman.HenchmanSkill;
				HenchmanSkillLevel henchmanSkillLevel = userHenchman.HenchmanSkillLevel;
				if (henchmanSkill == null || henchmanSkillLevel == null)
				{
					continue;
				}
				switch (henchmanSkill.HenchmanSkillId)
				{
					case 101:
						if (_earnBoostUp.ContainsKey(userHenchman.HenchmanId))
						{
							// Amounts are percentages stored as fractions, so an Amount of 15
							// becomes 0.15.
							_earnBoostUp[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
                            _earnBoostUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 102:
						earnBoostUpGroup += henchmanSkillLevel.Amount / 100f;
                        break;
					case 103:
						if (_earnCoinPeriodDown.ContainsKey(userHenchman.HenchmanId))
						{
							_earnCoinPeriodDown[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_earnCoinPeriodDown.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 104:
						earnCoinPeriodDownGroup += henchmanSkillLevel.Amount / 100f;
						break;
					case 105:
						if (_earnIntelPeriodDown.ContainsKey(userHenchman.HenchmanId))
						{
							_earnIntelPeriodDown[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_earnIntelPeriodDown.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 106:
						earnIntelPeriodDownGroup += henchmanSkillLevel.Amount / 100f;
						break;
					case 107:
						if (_gemChanceUp.ContainsKey(userHenchman.HenchmanId))
						{
							_gemChanceUp[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_gemChanceUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 108:
						bossTapUp += henchmanSkillLevel.Amount / 100f;
						break;
					case 109:
						bossSkillCooldownDown += henchmanSkillLevel.Amount / 100f;
						break;
					case 110:
						offlineCoinCapUp += henchmanSkillLevel.Amount / 100f;
						break;
					case 111:
						mailCoinAmountUp += henchmanSkillLevel.Amount / 100f;
						break;
					case 112:
						if (_accuracyUp.ContainsKey(userHenchman.HenchmanId))
						{
							_accuracyUp[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_accuracyUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 113:
						if (_questCostDown.ContainsKey(userHenchman.HenchmanId))
						{
							_questCostDown[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_questCostDown.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 115:
						if (_missionCostDown.ContainsKey(userHenchman.HenchmanId))
						{
							_missionCostDown[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_missionCostDown.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 116:
						if (_combatUp.ContainsKey(userHenchman.HenchmanId))
						{
							_combatUp[userHenchman.HenchmanId] += henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_combatUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 117:
						combatUpGroup += henchmanSkillLevel.Amount / 100f;
						break;
					case 118:
						if (_healthUp.ContainsKey(userHenchman.HenchmanId))
						{
							_healthUp[userHenchman.HenchmanId] += henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_healthUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
                        break;
					case 119:
						healthUpGroup += henchmanSkillLevel.Amount / 100f;
						break;
					case 120:
						// Skill 120 raises both combat and health for its own henchman, on top of
						// any 116 or 118 value already summed for that henchman.
						if (_combatUp.ContainsKey(userHenchman.HenchmanId))
						{
							_combatUp[userHenchman.HenchmanId] += henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_combatUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						if (_healthUp.ContainsKey(userHenchman.HenchmanId))
						{
							_healthUp[userHenchman.HenchmanId] += henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_healthUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					// Skill 121 is the group form of 120 and raises both group totals.
					case 121:
						combatUpGroup += henchmanSkillLevel.Amount / 100f;
						healthUpGroup += henchmanSkillLevel.Amount / 100f;
						break;
					case 122:
						if (_movementSpeedUp.ContainsKey(userHenchman.HenchmanId))
						{
							_movementSpeedUp[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_movementSpeedUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 123:
						if (_defenceChanceUp.ContainsKey(userHenchman.HenchmanId))
						{
							_defenceChanceUp[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_defenceChanceUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 124:
						if (_frenzyUp.ContainsKey(userHenchman.HenchmanId))
						{
							_frenzyUp[userHenchman.HenchmanId] = henchmanSkillLevel.Amount / 100f;
						}
						else
						{
							_frenzyUp.Add(userHenchman.HenchmanId, henchmanSkillLevel.Amount / 100f);
						}
						break;
					case 125:
						// Heat, recovery and leader-duration skills use the raw Amount as a
						// whole-number addition, with the fraction truncated, rather than a
						// percentage.
						heatAddition += (int)henchmanSkillLevel.Amount;
						break;
                    case 128:
                        agentPeriodDown += henchmanSkillLevel.Amount / 100f;
                        break;
					case 131:
						rank4ChanceUp += henchmanSkillLevel.Amount / 100f;
						break;
					case 132:
						rank5ChanceUp += henchmanSkillLevel.Amount / 100f;
						break;
					case 133:
						rank6ChanceUp += henchmanSkillLevel.Amount / 100f;
						break;
					case 134:
						stockRefreshPeriodDown += henchmanSkillLevel.Amount / 100f;
						break;
					case 135:
						resourceRefreshPeriodDown += henchmanSkillLevel.Amount / 100f;
						break;
					case 136:
						// Skill 136 cuts both refresh periods by the same fraction.
						stockRefreshPeriodDown += henchmanSkillLevel.Amount / 100f;
						resourceRefreshPeriodDown += henchmanSkillLevel.Amount / 100f;
						break;
                    case 129:
                        if (_henchmanRecoveryDown.ContainsKey(userHenchman.HenchmanId))
                        {
                            _henchmanRecoveryDown[userHenchman.HenchmanId] = (int)henchmanSkillLevel.Amount;
                        }
                        else
                        {
                            _henchmanRecoveryDown.Add(userHenchman.HenchmanId, (int)henchmanSkillLevel.Amount);
                        }
                        break;
                    case 130:
                        henchmanRecoveryDownGroup += (int)henchmanSkillLevel.Amount;
                        break;
					case 126:
						evilLeaderCooldownDown += henchmanSkillLevel.Amount / 100f;
						break;
					case 127:
						evilLeaderDurationUp += (int)henchmanSkillLevel.Amount;
						break;
				}
			}
			// Publishes the new group totals to the fields read by the modifier getters.
			_earnBoostUpGroup = earnBoostUpGroup;
			_earnCoinPeriodDownGroup = earnCoinPeriodDownGroup;
			_earnIntelPeriodDownGroup = earnIntelPeriodDownGroup;
            _bossTapUp = bossTapUp;
            _offlineCoinCapUp = offlineCoinCapUp;
            _mailCoinAmountUp = mailCoinAmountUp;
			_combatUpGroup = combatUpGroup;
			_healthUpGroup = healthUpGroup;
            _heatAddition = heatAddition;
            _agentPeriodDown = agentPeriodDown;
			_rank4ChanceUp = rank4ChanceUp;
			_rank5ChanceUp = rank5ChanceUp;
			_rank6ChanceUp = rank6ChanceUp;
			_stockRefreshPeriodDown = stockRefreshPeriodDown;
			_resourceRefreshPeriodDown = resourceRefreshPeriodDown;
            _bossSkillCooldownDown = bossSkillCooldownDown;
            _henchmanRecoveryDownGroup = henchmanRecoveryDownGroup;
			_evilLeaderCooldownDown = evilLeaderCooldownDown;
			_evilLeaderDurationUp = evilLeaderDurationUp;
		}

		private object _playerSkillLock = new object();

		private Dictionary<int, float> _earnBoostUp = new Dictionary<int, float>();
        /// <summary>
        /// Multiplier for a henchman's earnings: 1 plus the HenchmanBuff player skill while it is
        /// Active, plus this henchman's own bonus, plus the group bonus. For example, a 20% buff, a
        /// 0.1 own bonus and a 0.05 group bonus give 1.35.
        /// </summary>
        public float EarnBoostModifier(UserHenchman userHenchman)
        {
            float value = 1;
			if (UserPlayerSkillDict[PlayerSkillId.HenchmanBuff].CurrentPlayerSkillUpgrade != null && UserPlayerSkillDict[PlayerSkillId.HenchmanBuff].ActionType == "Active")
			{
				value += UserPlayerSkillDict[PlayerSkillId.HenchmanBuff].CurrentPlayerSkillUpgrade.Amount / 100f;
			}
			value += _earnBoostUp.ContainsKey(userHenchman.HenchmanId) ? _earnBoostUp[userHenchman.HenchmanId] : 0;
			value += _earnBoostUpGroup;
			return value;
        }


        private Dictionary<int, float> _earnCoinPeriodDown = new Dictionary<int, float>();
        /// <summary>
        /// Period multiplier that shrinks with the henchman's own reduction and the group
        /// reduction. For example, 0.1 and 0.2 give 0.7.
        /// </summary>
        public float EarnCoinPeriodModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value -= _earnCoinPeriodDown.ContainsKey(userHenchman.HenchmanId) ? _earnCoinPeriodDown[userHenchman.HenchmanId] : 0;
			value -= _earnCoinPeriodDownGroup;
			return value;
        }


        private Dictionary<int, float> _earnIntelPeriodDown = new Dictionary<int, float>();
        public float EarnIntelPeriodModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value -= _earnIntelPeriodDown.ContainsKey(userHenchman.HenchmanId) ? _earnIntelPeriodDown[userHenchman.HenchmanId] : 0;
			value -= _earnIntelPeriodDownGroup;
			return value;
        }


        private Dictionary<int, float> _gemChanceUp = new Dictionary<int, float>();
        /// <summary>
        /// Returns only the bonus chance, 0 when the henchman has none, not a 1-based multiplier.
        /// </summary>
        public float GemChanceModifier(UserHenchman userHenchman)
        {
			return _gemChanceUp.ContainsKey(userHenchman.HenchmanId) ? _gemChanceUp[userHenchman.HenchmanId] : 0;
        }

        public float BossTapModifier
        {
            get
            {
                return 1 + _bossTapUp;
            }
        }

        public float BossSkillCooldownModifier
        {
            get
            {
                return 1 - _bossSkillCooldownDown;
            }
        }

        public float OfflineCoinModifier
        {
            get
            {
                return 1 + _offlineCoinCapUp;
            }
        }

        public float MailCoinAmountModifier
        {
            get
            {
                return 1 + _mailCoinAmountUp;
            }
        }

        private Dictionary<int, float> _accuracyUp = new Dictionary<int, float>();
        /// <summary>
        /// Additive accuracy bonus starting from 0. The player skill counts only when its Level is
        /// above 0 and it is Active; its CurrentPlayerSkillUpgrade is then assumed to be non-null.
        /// </summary>
        public float AccuracyModifier(UserHenchman userHenchman)
        {
            float value = _accuracyUp.ContainsKey(userHenchman.HenchmanId) ? _accuracyUp[userHenchman.HenchmanId] : 0;
			if (UserPlayerSkillDict[PlayerSkillId.HenchmanAccuracy].Level > 0 && UserPlayerSkillDict[PlayerSkillId.HenchmanAccuracy].ActionType == "Active")
			{
				value += UserPlayerSkillDict[PlayerSkillId.HenchmanAccuracy].CurrentPlayerSkillUpgrade.Amount / 100f;
			}
			return value;
        }

        private Dictionary<int, float> _questCostDown = new Dictionary<int, float>();
        /// <summary>
        /// Only a per-henchman reduction applies here, because no skill feeds a group total for
        /// quest or mission cost.
        /// </summary>
        public float QuestCostModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value -= _questCostDown.ContainsKey(userHenchman.HenchmanId) ? _questCostDown[userHenchman.HenchmanId] : 0;
			return value;
        }


        private Dictionary<int, float> _missionCostDown = new Dictionary<int, float>();
        public float MissionCostModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value -= _missionCostDown.ContainsKey(userHenchman.HenchmanId) ? _missionCostDown[userHenchman.HenchmanId] : 0;
			return value;
        }

        private Dictionary<int, float> _combatUp = new Dictionary<int, float>();
        /// <summary>
        /// Multiplier of 1 plus the summed per-henchman combat bonus (skills 116 and 120) plus the
        /// group bonus (skills 117 and 121).
        /// </summary>
        public float CombatModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value += _combatUp.ContainsKey(userHenchman.HenchmanId) ? _combatUp[userHenchman.HenchmanId] : 0;
			value += _combatUpGroup;
			return value;
        }

        private Dictionary<int, float> _healthUp = new Dictionary<int, float>();
        public float HealthModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value += _healthUp.ContainsKey(userHenchman.HenchmanId) ? _healthUp[userHenchman.HenchmanId] : 0;
			value += _healthUpGroup;
			return value;
        }


        private Dictionary<int, float> _movementSpeedUp = new Dictionary<int, float>();
        public float MovementSpeedModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value += _movementSpeedUp.ContainsKey(userHenchman.HenchmanId) ? _movementSpeedUp[userHenchman.HenchmanId] : 0;
			return value;
        } 


        private Dictionary<int, float> _defenceChanceUp = new Dictionary<int, float>();
        public float DefenceChanceModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value += _defenceChanceUp.ContainsKey(userHenchman.HenchmanId) ? _defenceChanceUp[userHenchman.HenchmanId] : 0;
			return value;
        }


        private Dictionary<int, float> _frenzyUp = new Dictionary<int, float>();
        public float FrenzyModifier(UserHenchman userHenchman)
        {
            float value = 1;
			value += _frenzyUp.ContainsKey(userHenchman.HenchmanId) ? _frenzyUp[userHenchman.HenchmanId] : 0;
			return value;
        }

        public int HeatModifier
        {
            get
            {
                return _heatAddition;
            }
        }

        public float EvilLeaderCooldownModifier
        {
            get
            {
                return 1 - _evilLeaderCooldownDown;
            }
        }

        public int EvilLeaderDurationModifier
        {
            get
            {
                return _evilLeaderDurationUp;
            }
        }

        public float AgentPeriodModifier
        {
            get
            {
                return 1 - _agentPeriodDown;
            }
        }

        private Dictionary<int, int> _henchmanRecoveryDown = new Dictionary<int, int>();
        /// <summary>
        /// Returns a non-positive whole-number offset rather than a multiplier. An own reduction of
        /// 2 and a group reduction of 3 give −5.
        /// </summary>
        public int HenchmanRecoveryModifier(UserHenchman userHenchman)
        {
            int value = 0;
            value -= _henchmanRecoveryDown.ContainsKey(userHenchman.HenchmanId) ? _henchmanRecoveryDown[userHenchman.HenchmanId] : 0;
            value -= _henchmanRecoveryDownGroup;
            return value;
        }

        public float Rank4ChanceModifier
        {
            get
            {
                return 1 + _rank4ChanceUp;
            }
        }

        public float Rank5ChanceModifier
        {
            get
            {
                return 1 + _rank5ChanceUp;
            }
        }

        public float Rank6ChanceModifier
        {
            get
            {
                return 1 + _rank6ChanceUp;
            }
        }

        public float StockRefreshPeriodModifier
        {
            get
            {
                return 1 - _stockRefreshPeriodDown;
            }
        }

        public float ResourceRefreshPeriodModifier
        {
            get
            {
                return 1 - _resourceRefreshPeriodDown;
            }
        }

		private object _playerLock = new object();
		/// <summary>
		/// _buffLock serializes both AddUserBuff overloads so that two buffs cannot claim the same
		/// free slot.
		/// </summary>
		private object _buffLock = new object();
		[Preload]
		public List<UserBuff> UserBuffList
		{
			// Buff slots are loaded once. A slot whose BuffType is "None" is free.
			get
			{
				if (_UserBuffList == null)
				{
					_UserBuffList = UserBuffDao.GetAll().ToList();
				}
				return _UserBuffList;
			}
		}
        /// <summary>
        /// The player always has this many buff slots.
        /// </summary>
        private int BUFF_COUNT = 5;

		/// <summary>
		/// Creates free slots until there are BUFF_COUNT. With 3 stored slots it adds 2, and with 5
		/// or more it adds none.
		/// </summary>
		public void InitUserBuff()
		{
			int missingCount = BUFF_COUNT - UserBuffList.Count();
			for (int i = 1; i <= missingCount; i++)
			{
				UserBuff userBuff = new UserBuff()
				{
                    BuffType = "None",
				};
				UserBuffDao.Create(userBuff);
				UserBuffList.Add(userBuff);
			}
		}

        /// <summary>
        /// Fills the first free slot with the mail's duration and amount and then refreshes the
        /// coin rate. If no slot is free, the buff is not applied.
        /// </summary>
        public void AddUserBuff(Mail mail)
        {
            lock (_buffLock)
            {
                UserBuff userBuff = UserBuffList.FirstOrDefault(x => x.BuffType == "None");
                if (userBuff != null)
                {
                    userBuff.RemainTime = mail.Duration;
                    userBuff.Amount = mail.Amount;
					// Only MajorTrade and AutoEarnCoin mails mark the slot as used. For any other
					// mail type, BuffType stays "None", so the saved slot still counts as free.
					switch (mail.MailType)
					{
						case "MajorTrade":
							userBuff.BuffType = "MajorTrade";
							break;
						case "AutoEarnCoin":
							userBuff.BuffType = "AutoEarnCoin";
							break;
					}
                    UserBuffDao.Save(userBuff);
					UpdateCurrentEarnCoin();
                }
            }
        }

        /// <summary>
        /// Same slot rules as the mail overload. Only a CoinHold product marks the slot as used.
        /// </summary>
        public void AddUserBuff(StoreProduct storeProduct)
        {
			lock (_buffLock)
			{
                UserBuff userBuff = UserBuffList.FirstOrDefault(x => x.BuffType == "None");
				if (userBuff != null)
				{
                    userBuff.RemainTime = storeProduct.Duration;
					userBuff.Amount = storeProduct.Amount;
					switch (storeProduct.ProductType)
					{
						case "CoinHold":
							userBuff.BuffType = "CoinHold";
							break;
					}
					UserBuffDao.Save(userBuff);
					UpdateCurrentEarnCoin();
				}
			}

        }


		private string _CurrentLanguage = "EN";
		private object _mailLock = new object();
        private System.Random _random = new System.Random();

		private object _questLock = new object();
		private object _dbLock = new object();
		private object _questReturnLock = new object();
        private object _tutorialLock = new object();
        private object gameProgressLock = new object();
        private object _henchmanSleepLock = new object();
        private object _playerInvestmentLock = new object();
        private object _statsLock = new object();
        private object _currencyLock = new object();

        public Queue<UserNewsRecord> NewsRecordQueue = new Queue<UserNewsRecord>();
	}
}
