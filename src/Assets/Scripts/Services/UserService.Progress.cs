/*
 * Runs the per-frame progress tick for UserService and decides when the scene needs a topo sort.
 * UpdateGameProgress samples game time once, then calls each updater in a fixed order. Each
 * updater moves its own LastUpdateTime forward in one-second steps and counts down remaining-time
 * fields. When a counter reaches zero it switches the entity's action, and it saves the entity
 * through its Dao at set intervals. The tick also raises the _ShouldCommitDatabase,
 * _ShouldCommitUnitOfWork and _ShouldSendStats flags, which this file only sets.
 * UpdateMassiveEarnCoin drains a stacked coin amount over several calls.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

using ZALNOLOR.Business;
using ZALNOLOR.Models;
using ZALNOLOR.Utilities;

namespace ZALNOLOR.Services
{
	public partial class UserService
	{
		/// <summary>
		/// Sets _ShouldTopoSort to true while the FinishDialog tutorial is unfinished. It is also
		/// true while the evil leader, salesman, agent, recommend henchman or any active henchman
		/// is in one of the listed transition actions, and false otherwise. The first match returns
		/// at once, so later checks are skipped.
		/// </summary>
		public void UpdateShouldTopoSort()
		{
			if (!IsTutorialFinished(Tutorial.FinishDialog))
			{
				_ShouldTopoSort = true;
				return;
			}

			if (UserEvilLeader.ActionType == UserEvilLeaderAction.ComeTransition ||
					UserEvilLeader.ActionType == UserEvilLeaderAction.LeaveTransition ||
					UserSalesman.ActionType == UserSalesmanAction.ComeTransition ||
					UserSalesman.ActionType == UserSalesmanAction.LeaveTransition ||
					UserAgent.ActionType == UserAgentAction.ComeTransition ||
					UserAgent.ActionType == UserAgentAction.FightTransition ||
					UserAgent.ActionType == UserAgentAction.AgentWinTransition ||
					UserAgent.ActionType == UserAgentAction.HenchmanWinTransition ||
					UserRecommendHenchman.ActionType == UserRecommendHenchmanAction.ComeTransition ||
					UserRecommendHenchman.ActionType == UserRecommendHenchmanAction.LeaveTransition)
			{
				_ShouldTopoSort = true;
				return;
			}

			// Each active henchman is checked in list order, and the first one in a transition
			// action ends the search.
			for (var i = 0; i < ActiveHenchmanList.Count; i++)
			{
				var userHenchman = ActiveHenchmanList[i];

				if (userHenchman.ActionType == UserHenchmanAction.FinishMissionComeTransition ||
						userHenchman.ActionType == UserHenchmanAction.StartMissionComeTransition ||
						userHenchman.ActionType == UserHenchmanAction.FinishMissionLeaveTransition ||
						userHenchman.ActionType == UserHenchmanAction.FinishMissionLeaveTransitionFail ||
						userHenchman.ActionType == UserHenchmanAction.FightTransition ||
						userHenchman.ActionType == UserHenchmanAction.HenchmanWinTransition ||
						userHenchman.ActionType == UserHenchmanAction.AgentWinTransition ||
						userHenchman.ActionType == UserHenchmanAction.StartMissionLeaveTransition ||
						userHenchman.ActionType == UserHenchmanAction.QuestStartTransition ||
						userHenchman.ActionType == UserHenchmanAction.QuestReturnTransition)
				{
					_ShouldTopoSort = true;
					return;
				}
			}

			// Only reached when nothing above matched, so the flag clears once every transition
			// has ended.
			_ShouldTopoSort = false;
		}

		/// <summary>
		/// Does nothing until UserData.Inited. Monitor.TryEnter does not wait: if another thread
		/// holds gameProgressLock, this call skips the whole tick. Ticks can therefore be dropped,
		/// but they never overlap.
		/// </summary>
		public void UpdateGameProgress()
		{
			if (!UserData.Inited)
			{
				return;
			}

			if (Monitor.TryEnter(gameProgressLock))
			{
				try
				{
					// Read once and shared by every updater, so all countdowns in this pass
					// compare against the same instant.
					CurrentGameTime = Melsatra.GameTime.CurrentGameTime;

					// The order matters. For example, UpdateUserData reads the
					// UserPlayer.TapCountPerSecond that UpdatePlayerRemainTime writes earlier in
					// the same pass.
					UpdatePlayerRemainTime();
					UpdatePlayerSkillActionRemainTime();
					UpdateEvilLeaderRemainTime();
					UpdateAgentRemainTime();
					UpdateSalesmanRemainTime();
					UpdateRecommendHenchmanRemainTime();
					UpdateHenchmanRemainTime();
					UpdateFightAgentProcess();
					UpdateUserData();
					UpdatePlayerInvestmentRemainTime();
					UpdateMissionRemainTime();
					UpdateMailRemainTime();
					UpdateBuffRemainTime();
					UpdateDecorationSpotRemainTime();
					UpdateQuestSlotRemainTime();
					UpdateStoreProductBundleRemainTime();

					UpdateAchievementAmount(AchievementType.MaxCoin, UserData.UserCoin);

					// Each timestamp resets only when its flag is raised. Example for stats: with
					// LastSendStatsTime 100, not retained, and CurrentGameTime 110.5, the gap is
					// 10.5, which is over 10. The flag is set and LastSendStatsTime becomes 110.5.
					if (CurrentGameTime - LastCommitDatabaseTime > 113)
					{
						LastCommitDatabaseTime = CurrentGameTime;
						_ShouldCommitDatabase = true;
					}

					if (CurrentGameTime - LastCommitUnitOfWorkTime > 30)
					{
						LastCommitUnitOfWorkTime = CurrentGameTime;
						_ShouldCommitUnitOfWork = true;
					}

					if (CurrentGameTime - LastSendStatsTime > (UserStats.Retained ? 30 : 10))
					{
						LastSendStatsTime = CurrentGameTime;
						_ShouldSendStats = true;
					}
				}
				finally
				{
					// Releasing in finally means an exception in any updater still frees the lock.
					// Otherwise TryEnter on other threads would keep failing.
					Monitor.Exit(gameProgressLock);
				}
			}
		}

		/// <summary>
		/// Pays out at most _massiveEarnCoinDivision per call, more often when the stack is large.
		/// _massiveCount cycles 1, 2, 0. Example with division 100: above 1000 it pays on every
		/// call. Between 501 and 1000 it pays when the count is 1 (second branch) or 2 (third
		/// branch), so two calls in three. At 500 or below it pays only when the count is 2, so one
		/// call in three.
		/// </summary>
		public void UpdateMassiveEarnCoin()
		{
			if (_massiveEarnCoinStack > 0)
			{
				// Increments and then wraps from 3 back to 0, so the count only ever holds 0, 1 or
				// 2.
				_massiveCount++;

				if (_massiveCount > 2)
				{
					_massiveCount = 0;
				}

				if (_massiveEarnCoinStack > _massiveEarnCoinDivision * 10)
				{
					lock (_massiveEarnCoinLock)
					{
						// Math.Min caps the last chunk at what is left, so the stack never goes
						// below zero.
						var earnCoin = Math.Min(_massiveEarnCoinStack, _massiveEarnCoinDivision);
						_massiveEarnCoinStack -= earnCoin;

						EarnCoin(earnCoin, false);
					}
				}
				else if (_massiveEarnCoinStack > _massiveEarnCoinDivision * 5 && _massiveCount % 2 == 1)
				{
					lock (_massiveEarnCoinLock)
					{
						var earnCoin = Math.Min(_massiveEarnCoinStack, _massiveEarnCoinDivision);
						_massiveEarnCoinStack -= earnCoin;

						EarnCoin(earnCoin, false);
					}
				}
				else if (_massiveCount == 2)
				{
					lock (_massiveEarnCoinLock)
					{
						var earnCoin = Math.Min(_massiveEarnCoinStack, _massiveEarnCoinDivision);
						_massiveEarnCoinStack -= earnCoin;

						EarnCoin(earnCoin, false);
					}
				}
			}
		}

		/// <summary>
		/// Runs once per elapsed game second. If LastUpdateTime is more than 2 seconds behind, it
		/// jumps to now; otherwise it advances by exactly 1 so fractions carry over. Example: last
		/// 10 and now 11.3 gives 11, and the next tick comes after 12. Last 10 and now 13.5 gives
		/// 13.5. Every updater below uses this same step.
		/// </summary>
		void UpdatePlayerRemainTime()
		{
			if (UserPlayer != null && CurrentGameTime - UserPlayer.LastUpdateTime > 1f)
			{
				UserPlayer.LastUpdateTime = CurrentGameTime - UserPlayer.LastUpdateTime > 2f ? CurrentGameTime : UserPlayer.LastUpdateTime + 1f;

				var coinHoldAmount = GetUserBuffAmount(BuffType.CoinHold);
				var majorTradeAmount = GetUserBuffAmount(BuffType.MajorTrade);
				// Example: 4 taps, CoinHold 0, BossTap amount 10, BossTapModifier 1, MajorTrade
				// 0.5 and henchmen earning 20 per second give 4 × (10 × 1.5) + 20 = 80. The value
				// only feeds the CoinPerSecond achievement, cut down to an int.
				var tapCountPerSecond =
					(_tapCountPerSecond + coinHoldAmount) *
					(UserPlayerSkillDict[PlayerSkillId.BossTap].CurrentPlayerSkillUpgrade.Amount * (BossTapModifier + majorTradeAmount)) +
					GetActiveHenchmanEarnCoinPerSecond(true);

				UpdateAchievementAmount(AchievementType.CoinPerSecond, (int)tapCountPerSecond);

				// While the finger is held and the player is idle, the CoinHold amount is added to
				// the recorded tap count. This happens after the achievement figure above has been
				// computed.
				if (_fingerDown && UserPlayer.ActionType == PlayerActionType.Idle)
				{
					_tapCountPerSecond += (int)coinHoldAmount;
				}

				// Publishes this second's tap count, then clears the accumulator so the next
				// second starts from zero.
				UserPlayer.TapCountPerSecond = _tapCountPerSecond;
				_tapCountPerSecond = 0;

				if (UserPlayer.ActionRemainTime > 0)
				{
					UserPlayer.ActionRemainTime -= 1;
				}

				// At zero only Disabled changes, to DisableReturn. Every other action keeps its
				// state.
				lock (_playerLock)
				{
					if (UserPlayer.ActionRemainTime == 0)
					{
						switch (UserPlayer.ActionType)
						{
							case PlayerActionType.Disabled:
								UpdatePlayerAction(PlayerActionType.DisableReturn);
								break;
							default:
								break;
						}
					}
				}

				UpdateQuestReturnHenchman();
			}
		}

		/// <summary>
		/// Each skill keeps its own one-second clock. After every decrement UpdatePlayerSkill runs.
		/// A save happens when the remainder is a multiple of 5: going from 11 to 10 saves, 12 to
		/// 11 does not, and 1 to 0 saves the final state.
		/// </summary>
		void UpdatePlayerSkillActionRemainTime()
		{
			foreach (var userPlayerSkill in UserPlayerSkillDict.Values)
			{
				if (CurrentGameTime - userPlayerSkill.LastUpdateTime > 1f)
				{
					userPlayerSkill.LastUpdateTime = CurrentGameTime - userPlayerSkill.LastUpdateTime > 2f ? CurrentGameTime : userPlayerSkill.LastUpdateTime + 1f;

					if (userPlayerSkill.ActionRemainTime > 0)
					{
						userPlayerSkill.ActionRemainTime -= 1;
						UpdatePlayerSkill(userPlayerSkill);

						if (userPlayerSkill.ActionRemainTime % 5 == 0)
						{
							UserPlayerSkillDao.Save(userPlayerSkill);
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs only when _enableEvilLeader is set. At zero, Active goes to Leave, Leave goes to
		/// LeaveTransition, and Cooldown goes to ComeTransition when CanTriggerEvilLeader allows.
		/// While counting, the state is saved on each nonzero multiple of 10.
		/// </summary>
		void UpdateEvilLeaderRemainTime()
		{
			if (_enableEvilLeader && UserEvilLeader != null && CurrentGameTime - UserEvilLeader.LastUpdateTime > 1f)
			{
				UserEvilLeader.LastUpdateTime = CurrentGameTime - UserEvilLeader.LastUpdateTime > 2f ? CurrentGameTime : UserEvilLeader.LastUpdateTime + 1f;

				if (UserEvilLeader.ActionRemainTime > 0)
				{
					UserEvilLeader.ActionRemainTime -= 1;
				}

				// _npcLock is shared with the agent updater and UpdateFightAgentProcess.
				lock (_npcLock)
				{
					if (UserEvilLeader.ActionRemainTime == 0)
					{
						switch (UserEvilLeader.ActionType)
						{
							case UserEvilLeaderAction.Active:
								UpdateEvilLeaderAction(UserEvilLeaderAction.Leave);
								break;

							case UserEvilLeaderAction.Leave:
								UpdateEvilLeaderAction(UserEvilLeaderAction.LeaveTransition);
								break;

							case UserEvilLeaderAction.Cooldown:
								if (CanTriggerEvilLeader())
								{
									UpdateEvilLeaderAction(UserEvilLeaderAction.ComeTransition);
								}
								else
								{
									// Retries the trigger check 5 seconds later instead of every
									// second.
									UserEvilLeader.ActionRemainTime = 5;
								}
								break;

							default:
								break;
						}
					}
					else if (UserEvilLeader.ActionRemainTime % 10 == 0)
					{
						UserEvilLeaderDao.Save(UserEvilLeader);
					}
				}
			}
		}

		/// <summary>
		/// While Paused, LastUpdateTime does not advance. After a pause longer than 2 seconds the
		/// clock resyncs to now, so paused time is never counted down.
		/// </summary>
		void UpdateSalesmanRemainTime()
		{
			if (_enableNpc && UserSalesman != null && CurrentGameTime - UserSalesman.LastUpdateTime > 1f && !UserSalesman.Paused)
			{
				UserSalesman.LastUpdateTime = CurrentGameTime - UserSalesman.LastUpdateTime > 2f ? CurrentGameTime : UserSalesman.LastUpdateTime + 1f;

				if (UserSalesman.ActionRemainTime > 0)
				{
					UserSalesman.ActionRemainTime -= 1;
				}

				if (UserSalesman.ActionRemainTime == 0)
				{
					switch (UserSalesman.ActionType)
					{
						case UserSalesmanAction.Active:
							UpdateSalesmanAction(UserSalesmanAction.LeaveTransition);
							break;

						case UserSalesmanAction.Cooldown:
							// With an unowned decoration, a failed CanTriggerSalesman leaves the
							// counter at 0, so the check repeats every second. When every
							// decoration is owned, the cooldown restarts from the
							// SalesmanCooldownTime config and is saved.
							if (UserDecorationDict.Values.Any(x => !x.IsOwned))
							{
								if (CanTriggerSalesman())
								{
									UpdateSalesmanAction(UserSalesmanAction.ComeTransition);
								}
							}
							else
							{
								UserSalesman.ActionRemainTime = GetGeneralConfig("SalesmanCooldownTime");
								UserSalesmanDao.Save(UserSalesman);
							}
							break;

						default:
							break;
					}
				}
				else if (UserSalesman.ActionRemainTime % 10 == 0)
				{
					// Saves on nonzero multiples of 10 while counting.
					UserSalesmanDao.Save(UserSalesman);
				}
			}
		}

		/// <summary>
		/// Works like the salesman updater. A visit needs some unowned henchman with RecommendGem
		/// above 0, and the state is saved every 30 seconds instead of every 10.
		/// </summary>
		void UpdateRecommendHenchmanRemainTime()
		{
			if (_enableNpc && UserRecommendHenchman != null && CurrentGameTime - UserRecommendHenchman.LastUpdateTime > 1f && !UserRecommendHenchman.Paused)
			{
				UserRecommendHenchman.LastUpdateTime = CurrentGameTime - UserRecommendHenchman.LastUpdateTime > 2f ? CurrentGameTime : UserRecommendHenchman.LastUpdateTime + 1f;

				if (UserRecommendHenchman.ActionRemainTime > 0)
				{
					UserRecommendHenchman.ActionRemainTime -= 1;
				}

				if (UserRecommendHenchman.ActionRemainTime == 0)
				{
					switch (UserRecommendHenchman.ActionType)
					{
						case UserRecommendHenchmanAction.Active:
							UpdateRecommendHenchmanAction(UserRecommendHenchmanAction.LeaveTransition);
							break;

						case UserRecommendHenchmanAction.Cooldown:
							if (UserHenchmanDict.Values.Any(x => !x.IsOwned && x.Henchman.RecommendGem > 0))
							{
								if (CanTriggerRecommendHenchman())
								{
									UpdateRecommendHenchmanAction(UserRecommendHenchmanAction.ComeTransition);
								}
							}
							else
							{
								UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanCooldownTime");
								UserRecommendHenchmanDao.Save(UserRecommendHenchman);
							}
							break;

						default:
							break;
					}
				}
				else if (UserRecommendHenchman.ActionRemainTime % 30 == 0)
				{
					UserRecommendHenchmanDao.Save(UserRecommendHenchman);
				}
			}
		}

		/// <summary>
		/// Runs only when _enableAgent is set. At zero, AgentWin and HenchmanWin move to their
		/// transitions, and Cooldown triggers ComeTransition or retries 3 seconds later.
		/// </summary>
		void UpdateAgentRemainTime()
		{
			if (_enableAgent && UserAgent != null && CurrentGameTime - UserAgent.LastUpdateTime > 1f)
			{
				UserAgent.LastUpdateTime = CurrentGameTime - UserAgent.LastUpdateTime > 2f ? CurrentGameTime : UserAgent.LastUpdateTime + 1f;

				if (UserAgent.ActionRemainTime > 0)
				{
					// The cooldown freezes only when no quest has started and PostAgentDialog1 is
					// finished. Any other action, or an unfinished dialog, keeps counting.
					if (HasQuestStarted || (UserAgent.ActionType != UserAgentAction.Cooldown || !IsTutorialFinished(Tutorial.PostAgentDialog1)))
					{
						UserAgent.ActionRemainTime -= 1;
					}
				}

				lock (_npcLock)
				{
					if (UserAgent.ActionRemainTime == 0)
					{
						switch (UserAgent.ActionType)
						{
							case UserAgentAction.AgentWin:
								UpdateAgentAction(UserAgentAction.AgentWinTransition);
								break;

							case UserAgentAction.HenchmanWin:
								UpdateAgentAction(UserAgentAction.HenchmanWinTransition);
								break;

							case UserAgentAction.Cooldown:
								if (CanTriggerAgent())
								{
									UpdateAgentAction(UserAgentAction.ComeTransition);
								}
								else
								{
									UserAgent.ActionRemainTime = 3;
								}
								break;

							default:
								break;
						}
					}
					else if (UserAgent.ActionRemainTime % 10 == 0)
					{
						UserAgentDao.Save(UserAgent);
					}
				}
			}
		}

		/// <summary>
		/// Two passes. ActiveHenchmanList gets frenzy payouts, earn timers and action changes;
		/// IdleHenchmanList only gets its action countdown.
		/// </summary>
		void UpdateHenchmanRemainTime()
		{
			for (var i = 0; i < ActiveHenchmanList.Count; i++)
			{
				var userHenchman = ActiveHenchmanList[i];
				if (userHenchman != null)
				{
					// Frenzy pays on a 0.2 second clock, using the same catch-up rule at 0.2 and
					// 0.4. Example: an earn of 100 and an animation time of 2 give ceil(100 / 10)
					// = 10 per tick. At five ticks a second over 2 seconds that totals 100, so one
					// animation pays about one full earn.
					if (userHenchman.ActionType == UserHenchmanAction.IdleFrenzy && CurrentGameTime - userHenchman.LastUpdateFrenzyTime > 0.2f)
					{
						userHenchman.LastUpdateFrenzyTime = CurrentGameTime - userHenchman.LastUpdateFrenzyTime > 0.4f ? CurrentGameTime : userHenchman.LastUpdateFrenzyTime + 0.2f;
						var earnCoin = (int)Math.Ceiling(GetHenchmanEarnCoin(userHenchman, withBuff: true) / (5 * GetHenchmanAnimationTime(UserHenchmanAction.IdleFrenzy)));
						EarnCoin(earnCoin, true);
						userHenchman.TriggerEarnCoin = earnCoin;
					}

					if (CurrentGameTime - userHenchman.LastUpdateTime > 1f)
					{
						userHenchman.LastUpdateTime = CurrentGameTime - userHenchman.LastUpdateTime > 2f ? CurrentGameTime : userHenchman.LastUpdateTime + 1f;

						// The coin, intel and gem timers only count in Idle or IdleFrenzy. Any
						// other action, such as IdleSleep or IdleStop, holds them in place.
						if (userHenchman.EarnCoinRemainTime > 0)
						{
							if (userHenchman.ActionType == UserHenchmanAction.Idle || userHenchman.ActionType == UserHenchmanAction.IdleFrenzy)
							{
								userHenchman.EarnCoinRemainTime -= 1;
							}
						}

						// At zero the period restarts as round(EarnCoinPeriod × modifier) and the
						// coin is paid. A timer that starts at 0 pays on the first second, and a
						// period that rounds to 0 pays every second.
						if (userHenchman.EarnCoinRemainTime == 0)
						{
							userHenchman.EarnCoinRemainTime = (int)Math.Round(userHenchman.Henchman.EarnCoinPeriod * EarnCoinPeriodModifier(userHenchman));
							var earnCoin = (int)GetHenchmanEarnCoin(userHenchman, withBuff: true);
							EarnCoin(earnCoin, true);
							userHenchman.TriggerEarnCoin = earnCoin;
						}

						if (userHenchman.EarnIntelRemainTime > 0)
						{
							if (userHenchman.ActionType == UserHenchmanAction.Idle || userHenchman.ActionType == UserHenchmanAction.IdleFrenzy)
							{
								userHenchman.EarnIntelRemainTime -= 1;
							}
						}

						if (userHenchman.EarnIntelRemainTime == 0)
						{
							userHenchman.EarnIntelRemainTime = (int)Math.Round(userHenchman.Henchman.EarnIntelPeriod * EarnIntelPeriodModifier(userHenchman));
							// Intel equals round(EarnIntel of the current upgrade ×
							// EarnBoostModifier).
							var earnIntel = (int)Math.Round(userHenchman.CurrentHenchmanUpgrade.EarnIntel * EarnBoostModifier(userHenchman));
							EarnIntel(earnIntel);
							userHenchman.TriggerEarnIntel = earnIntel;
						}

						if (userHenchman.EarnGemRemainTime > 0)
						{
							if (userHenchman.ActionType == UserHenchmanAction.Idle || userHenchman.ActionType == UserHenchmanAction.IdleFrenzy)
							{
								userHenchman.EarnGemRemainTime -= 1;
							}
						}

						if (userHenchman.EarnGemRemainTime == 0)
						{
							// The gem period has no modifier. The roll only sets TriggerPopGem,
							// and no gem is granted here.
							userHenchman.EarnGemRemainTime = userHenchman.Henchman.EarnGemPeriod;

							if (UnityEngine.Random.value <= userHenchman.Henchman.GemChance + GemChanceModifier(userHenchman))
							{
								userHenchman.TriggerPopGem = 1;
							}
						}

						// Wake up henchmen
						if (UserPlayer.WakeUpFlag && userHenchman.ActionType == UserHenchmanAction.IdleSleep)
						{
							UpdateHenchmanAction(userHenchman, UserHenchmanAction.IdleAwake);
						}

						// The switch runs only on the second the timer drops to 0. A timer already
						// at 0 leaves the henchman in its current action.
						if (userHenchman.ActionRemainTime > 0)
						{
							userHenchman.ActionRemainTime -= 1;

							if (userHenchman.ActionRemainTime == 0)
							{
								switch (userHenchman.ActionType)
								{
									case UserHenchmanAction.IdleFrenzy:
										userHenchman.TriggerBubbleText = GetHenchmanText(HenchmanTextType.FrenzyEndBubble, userHenchman.HenchmanId);
										UpdateHenchmanAction(userHenchman, UserHenchmanAction.Idle);
										break;

									case UserHenchmanAction.Idle:
										// An idle henchman falls asleep when the tutorial is done,
										// the shared sleep timer is 0 and it lacks SleepImmunity.
										// Otherwise it may roll for frenzy: FrenzyChance 0.1 with
										// modifier 1.5 gives a 15% chance, allowed only after the
										// tutorial. If it fails the roll it stops.
										if (IsTutorialFinished(Tutorial.FinishDialog) && UserData.HenchmanSleepRemainTime == 0 && (userHenchman.HenchmanSkill == null || userHenchman.HenchmanSkill.HenchmanSkillId != HenchmanSkillId.SleepImmunity))
										{
											UpdateHenchmanAction(userHenchman, UserHenchmanAction.IdleSleep);
										}
										else
										{
											var frenzyChance = userHenchman.Henchman.FrenzyChance * FrenzyModifier(userHenchman);
											if (frenzyChance >= UnityEngine.Random.value && IsTutorialFinished(Tutorial.FinishDialog))
											{
												UpdateHenchmanAction(userHenchman, UserHenchmanAction.IdleFrenzy);
											}
											else
											{
												UpdateHenchmanAction(userHenchman, UserHenchmanAction.IdleStop);
											}
										}
										break;

									case UserHenchmanAction.AgentWin:
										UpdateHenchmanAction(userHenchman, UserHenchmanAction.AgentWinTransition);
										break;

									case UserHenchmanAction.HenchmanWin:
										UpdateHenchmanAction(userHenchman, UserHenchmanAction.HenchmanWinTransition);
										break;

									default:
										// Any other action that times out returns to Idle.
										UpdateHenchmanAction(userHenchman, UserHenchmanAction.Idle);
										break;
								}
							}
						}
					}
				}
			}

			// Only henchmen with a running timer tick here. The clock is not advanced while the
			// timer is 0, so a restarted timer resyncs to now. At zero they return to Idle;
			// otherwise they save on multiples of 5.
			foreach (var userHenchman in IdleHenchmanList)
			{
				if (userHenchman.ActionRemainTime > 0 && CurrentGameTime - userHenchman.LastUpdateTime > 1f)
				{
					userHenchman.LastUpdateTime = CurrentGameTime - userHenchman.LastUpdateTime > 2f ? CurrentGameTime : userHenchman.LastUpdateTime + 1f;
					userHenchman.ActionRemainTime -= 1;

					if (userHenchman.ActionRemainTime == 0)
					{
						UpdateHenchmanAction(userHenchman, UserHenchmanAction.Idle);
					}
					else if (userHenchman.ActionRemainTime % 5 == 0)
					{
						UserHenchmanDao.Save(userHenchman);
					}
				}
			}
		}

		/// <summary>
		/// Each side attacks on its own HitPeriod clock, catching up at most one period.
		/// Random.Range with ints excludes the upper bound, so the +1 makes the max reachable. A
		/// crit doubles the damage: min 5 and max 8 give 5 to 8, or 10 to 16 on a crit.
		/// </summary>
		void UpdateFightAgentProcess()
		{
			lock (_npcLock)
			{
				if (UserData.FightingHenchman != null && UserAgent.ActionType == UserAgentAction.Fight)
				{
					var userHenchman = UserData.FightingHenchman;

					// The henchman strikes first. If it kills the agent, the agent's block below
					// fails its health check, so there is no return blow that pass.
					if (CurrentGameTime - userHenchman.LastUpdateFightTime > userHenchman.Henchman.HitPeriod && userHenchman.CurrentHealth > 0)
					{
						userHenchman.LastUpdateFightTime = CurrentGameTime - userHenchman.LastUpdateFightTime > userHenchman.Henchman.HitPeriod * 2 ? CurrentGameTime : userHenchman.LastUpdateFightTime + userHenchman.Henchman.HitPeriod;
						userHenchman.TriggerAttack = true;
						userHenchman.CombatDamage = UnityEngine.Random.Range(GetCombatMin(userHenchman), GetCombatMax(userHenchman) + 1);

						if (UnityEngine.Random.value <= userHenchman.Henchman.CritChance)
						{
							userHenchman.IsCriticalDamage = true;
							userHenchman.CombatDamage *= 2;
						}
						else
						{
							userHenchman.IsCriticalDamage = false;
						}

						// Health is clamped at 0. On a kill both sides switch to HenchmanWin and
						// the GetAgentDefend quest task advances by 1.
						if (UserAgent.CurrentHealth - userHenchman.CombatDamage > 0)
						{
							UserAgent.CurrentHealth -= userHenchman.CombatDamage;
						}
						else
						{
							UserAgent.CurrentHealth = 0;
							UpdateAgentAction(UserAgentAction.HenchmanWin);
							UpdateHenchmanAction(userHenchman, UserHenchmanAction.HenchmanWin);
							Debug.Log("Henchman win!");
							UpdateQuestTask(TaskType.GetAgentDefend, 1);
						}
					}

					if (CurrentGameTime - UserAgent.LastUpdateFightTime > UserAgent.Agent.HitPeriod && UserAgent.CurrentHealth > 0)
					{
						UserAgent.LastUpdateFightTime = CurrentGameTime - UserAgent.LastUpdateFightTime > UserAgent.Agent.HitPeriod * 2 ? CurrentGameTime : UserAgent.LastUpdateFightTime + UserAgent.Agent.HitPeriod;
						UserAgent.TriggerAttack = true;
						UserAgent.CombatDamage = UnityEngine.Random.Range(UserAgent.CombatMin, UserAgent.CombatMax + 1);

						if (UnityEngine.Random.value <= UserAgent.Agent.CritChance)
						{
							UserAgent.IsCriticalDamage = true;
							UserAgent.CombatDamage *= 2;
						}
						else
						{
							UserAgent.IsCriticalDamage = false;
						}

						// Mirrors the henchman attack. On a kill both sides switch to AgentWin.
						if (userHenchman.CurrentHealth - UserAgent.CombatDamage > 0)
						{
							userHenchman.CurrentHealth -= UserAgent.CombatDamage;
						}
						else
						{
							userHenchman.CurrentHealth = 0;
							UpdateHenchmanAction(userHenchman, UserHenchmanAction.AgentWin);
							UpdateAgentAction(UserAgentAction.AgentWin);
							Debug.Log("Agent win!");
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs once per game second. It handles automatic mission start and finish, news, ad gem
		/// and henchman sleep timers, then saves UserData.
		/// </summary>
		void UpdateUserData()
		{
			if (CurrentGameTime - UserData.LastUpdateTime > 1f)
			{
				UserData.LastUpdateTime = CurrentGameTime - UserData.LastUpdateTime > 2f ? CurrentGameTime : UserData.LastUpdateTime + 1f;

				if (_enableMission)
				{
					lock (_henchmanLock)
					{
						if (CanStartMission)
						{
							if (UserData.StartMissionRemainTime > 0)
							{
								UserData.StartMissionRemainTime -= 1;
							}

							if (UserData.StartMissionRemainTime == 0)
							{
								UserHenchman idleHenchman = null;

								// When more than one henchman is eligible, the one started last is
								// excluded so the same henchman is not picked twice in a row. With
								// a single candidate it may repeat. Ordering by Random.value gives
								// a random pick.
								if (ActiveHenchmanList
									.Where(x => !IsHoldingMission(x) && (x.ActionType == UserHenchmanAction.Idle || x.ActionType == UserHenchmanAction.IdleFrenzy || x.ActionType == UserHenchmanAction.IdleStop))
									.Count() > 1)
								{
									idleHenchman = ActiveHenchmanList
										.Where(x => !IsHoldingMission(x) && x.HenchmanId != _lastStartMissionHenchmanId && (x.ActionType == UserHenchmanAction.Idle || x.ActionType == UserHenchmanAction.IdleFrenzy || x.ActionType == UserHenchmanAction.IdleStop))
										.OrderBy(x => UnityEngine.Random.value)
										.FirstOrDefault();
								}
								else
								{
									idleHenchman = ActiveHenchmanList
										.Where(x => !IsHoldingMission(x) && (x.ActionType == UserHenchmanAction.Idle || x.ActionType == UserHenchmanAction.IdleFrenzy || x.ActionType == UserHenchmanAction.IdleStop))
										.OrderBy(x => UnityEngine.Random.value)
										.FirstOrDefault();
								}

								// With no eligible henchman the timer stays 0 and the check
								// repeats next second. With no mission for the henchman's rank it
								// waits 5 seconds.
								if (idleHenchman != null)
								{
									var mission = GetRandomMission(idleHenchman.Henchman.Rank);
									if (mission != null)
									{
										_lastStartMissionHenchmanId = idleHenchman.HenchmanId;

										StartMission(mission, idleHenchman);
									}
									else
									{
										UserData.StartMissionRemainTime = 5;
									}
								}
							}
						}

						if (CanFinishMission)
						{
							if (UserData.FinishMissionRemainTime > 0)
							{
								UserData.FinishMissionRemainTime -= 1;
							}

							if (UserData.FinishMissionRemainTime == 0)
							{
								// Picks at random among held missions whose timer is done and
								// whose spot has a henchman. If none qualifies it retries after 5
								// seconds.
								var userMission = UserMissionList
									.Where(x => x.ActionType == MissionActionType.Holding && x.ActionRemainTime == 0 && GetUserHenchmanBySpot(x.Spot) != null)
									.OrderBy(x => UnityEngine.Random.value)
									.FirstOrDefault();

								if (userMission != null)
								{
									FinishMission(userMission);
								}
								else
								{
									UserData.FinishMissionRemainTime = 5;
								}
							}
						}
					}
				}

				// True when any achievement has reached its target amount while its rating is
				// still below the achievement's rating.
				UserData.HasAchievementReward = UserAchievementDict.Values.Any(x => x.Amount >= x.Achievement.Amount && x.Rating < x.Achievement.Rating);

				if (UserData.NewsRemainTime > 0)
				{
					UserData.NewsRemainTime -= 1;
				}

				// The news timer counts down even when news is disabled. Pushing an entry first
				// ensures the queue holds a record before AssignCurrentNewsRecord runs.
				if (_enableNews && UserData.NewsRemainTime == 0)
				{
					if (NewsRecordQueue.Count == 0)
					{
						PushNews(string.Empty);
					}
					AssignCurrentNewsRecord();
				}

				if (UserData.AdsGemRemainTime > 0)
				{
					UserData.AdsGemRemainTime -= 1;
				}

				// The sleep timer counts down only on seconds with zero taps, and any tap resets
				// it to HenchmanSleepCooldownTime. Idle henchmen may sleep only once it reaches 0.
				lock (_henchmanSleepLock)
				{
					if (UserPlayer.TapCountPerSecond == 0)
					{
						if (UserData.HenchmanSleepRemainTime > 0)
						{
							UserData.HenchmanSleepRemainTime -= 1;
						}
					}
					else
					{
						UserData.HenchmanSleepRemainTime = GetCurrentHenchmanCountConfig().HenchmanSleepCooldownTime;
					}

					// When the wake-up timer reaches 0 it restarts at WakeUpHenchmanPeriod and
					// wakes every sleeping active henchman. A timer already at 0 is never
					// restarted here.
					if (UserData.WakeUpHenchmanRemainTime > 0)
					{
						UserData.WakeUpHenchmanRemainTime -= 1;

						if (UserData.WakeUpHenchmanRemainTime == 0)
						{
							UserData.WakeUpHenchmanRemainTime = WakeUpHenchmanPeriod;

							var sleepingHenchmen = ActiveHenchmanList.Where(x => x.ActionType == UserHenchmanAction.IdleSleep);

							foreach (var userHenchman in sleepingHenchmen)
							{
								UpdateHenchmanAction(userHenchman, UserHenchmanAction.IdleAwake);
							}
						}
					}
				}

				UserDataDao.Save(UserData);
			}
		}

		/// <summary>
		/// Skipped until the FinishDialog tutorial is done. Only unlocked investments tick, and
		/// each refreshes its price when its timer hits 0.
		/// </summary>
		void UpdatePlayerInvestmentRemainTime()
		{
			if (!IsTutorialFinished(Tutorial.FinishDialog))
			{
				return;
			}

			foreach (var userPlayerInvestment in UserPlayerInvestmentList.Where(x => x.Unlocked))
			{
				if (CurrentGameTime - userPlayerInvestment.LastUpdateTime > 1f)
				{
					userPlayerInvestment.LastUpdateTime = CurrentGameTime - userPlayerInvestment.LastUpdateTime > 2f ? CurrentGameTime : userPlayerInvestment.LastUpdateTime + 1f;

					if (userPlayerInvestment.RemainRefreshTime > 0)
					{
						userPlayerInvestment.RemainRefreshTime -= 1;

						if (userPlayerInvestment.RemainRefreshTime == 0)
						{
							RefreshPlayerInvestmentPrice(userPlayerInvestment, 1);
						}
					}

					// 0 is a multiple of 10, so an investment whose timer sits at 0 is saved every
					// second.
					if (userPlayerInvestment.RemainRefreshTime % 10 == 0)
					{
						UserPlayerInvestmentDao.Save(userPlayerInvestment);
					}
				}
			}
		}

		/// <summary>
		/// Missions with ActionType None are skipped. LastUpdateTime advances even while Paused or
		/// while the spot has no henchman, so that time is lost rather than caught up later.
		/// </summary>
		void UpdateMissionRemainTime()
		{
			foreach (var userMission in UserMissionList)
			{
				if (userMission.ActionType != MissionActionType.None && CurrentGameTime - userMission.LastUpdateTime > 1f)
				{
					userMission.LastUpdateTime = CurrentGameTime - userMission.LastUpdateTime > 2f ? CurrentGameTime : userMission.LastUpdateTime + 1f;


					var userHenchman = GetUserHenchmanBySpot(userMission.Spot);
					if (userHenchman != null && userMission.ActionRemainTime > 0 && !userMission.Paused)
					{
						userMission.ActionRemainTime -= 1;
					}

					// A mission still in MissionStart when its timer runs out is rejected. Others
					// are saved on nonzero multiples of 60.
					if (userMission.ActionRemainTime == 0)
					{
						if (userMission.ActionType == MissionActionType.MissionStart)
						{
							RejectStartMission(userMission, true);
						}
					}
					else if (userMission.ActionRemainTime % 60 == 0)
					{
						UserMissionDao.Save(userMission);
					}
				}
			}
		}

		/// <summary>
		/// Under _mailLock, a finished Cooldown moves to Present. UpdateGameProgress calls this
		/// without arguments, so noAds is false there.
		/// </summary>
		void UpdateMailRemainTime(bool noAds = false)
		{
			if (_enableMail && UserMail != null && CurrentGameTime - UserMail.LastUpdateTime > 1f)
			{
				lock (_mailLock)
				{
					UserMail.LastUpdateTime = CurrentGameTime - UserMail.LastUpdateTime > 2f ? CurrentGameTime : UserMail.LastUpdateTime + 1f;

					if (UserMail.ActionRemainTime > 0)
					{
						UserMail.ActionRemainTime -= 1;
					}

					if (UserMail.ActionRemainTime == 0)
					{
						switch (UserMail.ActionType)
						{
							case MailActionType.Cooldown:
								UpdateMailAction(MailActionType.Present, noAds);
								break;

							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Not called in this file. With the finger down, an active CoinHold buff and an idle
		/// player, it sets PopEarnCoin to _currentCoinHold and TapCountPerSecond to the buff amount
		/// cut to an int.
		/// </summary>
		public void UpdateCoinHoldBuffRemainTime()
		{
			if (_fingerDown)
			{
				var userBuff = UserBuffList.FirstOrDefault(x => x.BuffType == BuffType.CoinHold && x.RemainTime > 0);

				if (userBuff != null && UserPlayer.ActionType == PlayerActionType.Idle)
				{
					lock (_buffLock)
					{
						UserPlayer.PopEarnCoin = _currentCoinHold;
						UserPlayer.TapCountPerSecond = (int)userBuff.Amount;
					}
				}
			}
		}

		/// <summary>
		/// Only buffs with time left tick. Each second an AutoEarnCoin buff sets PopEarnCoin to
		/// round(Amount × BossTap amount), so 3 × 10 gives 30.
		/// </summary>
		void UpdateBuffRemainTime()
		{
			foreach (var userBuff in UserBuffList.Where(x => x.RemainTime > 0))
			{
				if (CurrentGameTime - userBuff.LastUpdateTime > 1f)
				{
					lock (_buffLock)
					{
						userBuff.LastUpdateTime = CurrentGameTime - userBuff.LastUpdateTime > 2f ? CurrentGameTime : userBuff.LastUpdateTime + 1f;

						if (userBuff.RemainTime > 0)
						{
							userBuff.RemainTime -= 1;
						}

						switch (userBuff.BuffType)
						{
							case BuffType.AutoEarnCoin:
								var earnCoin = (long)Math.Round(userBuff.Amount * UserPlayerSkillDict[PlayerSkillId.BossTap].CurrentPlayerSkillUpgrade.Amount);
								UserPlayer.PopEarnCoin = earnCoin;

								break;

							default:
								break;
						}

						// An expired buff becomes None and UpdateCurrentEarnCoin recomputes
						// earnings. The save below covers multiples of 5, including this final 0.
						if (userBuff.RemainTime == 0)
						{
							userBuff.BuffType = BuffType.None;
							UpdateCurrentEarnCoin();
						}

						if (userBuff.RemainTime % 5 == 0)
						{
							UserBuffDao.Save(userBuff);
						}
					}
				}
			}
		}
	}
}
