/*
 * Keeps the user's timed game state moving, both one second at a time while the game runs and in a
 * single catch-up pass when a session opens or resumes. The per-tick Update methods count down
 * decoration spots, quest slots and store bundles, and they save only now and then rather than
 * every second. ResumeUpdateGameTime takes the seconds between sign-out and now and subtracts them
 * from each timer in turn. Its fromPause flag stops it from resetting henchman, player, agent and
 * NPC states. The rest of the file is lazily resolved services, a shared database lock for
 * commits, and reflection-driven preloading of the cached UserStats and UserData rows.
 */
namespace ZALNOLOR.Services
{
  using ZALNOLOR.Business;
  using ZALNOLOR.Managers;
  using ZALNOLOR.Models;
  using Melsatra;
  using Melsatra.Data;
  using SQLite4Unity3d;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using UnityEngine;

  /// <summary>
  /// UserService provides the operations against the data repositories for UserDecorationSpot.
  /// It also updates the designated `_ShouldCommitUnitOfWork` so that UnitOfWork can be committed properly
  /// when needed.
  /// </summary>
  public partial class UserService
  {
    /// <summary>
    /// Runs once per game tick and only counts down spots whose decoration earns a positive amount.
    /// Each spot keeps its own LastUpdateTime, so spots placed at different moments tick on
    /// independent one-second cadences.
    /// </summary>
    public void UpdateDecorationSpotRemainTime()
    {
      foreach (UserDecorationSpot spot in UserDecorationSpotList)
      {
        // The strict greater-than check on the one-second gap means a spot moves at most once per
        // elapsed second, however often this method is called.
        if (spot.Decoration != null && spot.Decoration.EarnCurrencyAmount > 0 && CurrentGameTime - spot.LastUpdateTime > 1f)
        {
          // When the gap is under two seconds, the clock steps exactly one second, so the cadence
          // holds without drift. A larger gap snaps to now and drops the missed seconds. Example:
          // last 10.0, now 11.4 gives 11.0; last 10.0, now 13.5 gives 13.5, and only one second is
          // deducted.
          spot.LastUpdateTime = (CurrentGameTime - spot.LastUpdateTime > 2f) ? CurrentGameTime : (spot.LastUpdateTime + 1f);
          if (spot.EarnCurrencyRemainTime > 0)
          {
            spot.EarnCurrencyRemainTime--;
          }
          // Reached in the same tick that the countdown hits zero, and also when a timer was
          // already zero, so that the payout and the reset happen in one pass.
          if (spot.EarnCurrencyRemainTime <= 0)
          {
            // Coin and Intel are credited at once through EarnCurrency. Gem is not credited here;
            // only TriggerPopGem is set, so crediting is left to whatever consumes that trigger.
            if (spot.Decoration.EarnCurrencyType == "Coin" || spot.Decoration.EarnCurrencyType == "Intel")
            {
              EarnCurrency(spot.Decoration.EarnCurrencyType, spot.Decoration.EarnCurrencyAmount);
              if (spot.Decoration.EarnCurrencyType == "Coin")
              {
                // These Trigger fields hold the amount just earned. They are set only, never
                // cleared here, so the reader that shows the earning must reset them.
                spot.TriggerEarnCoin = spot.Decoration.EarnCurrencyAmount;
              }
              else
              {
                spot.TriggerEarnIntel = spot.Decoration.EarnCurrencyAmount;
              }
            }
            else if (spot.Decoration.EarnCurrencyType == "Gem")
            {
              spot.TriggerPopGem = spot.Decoration.EarnCurrencyAmount;
            }
            // Restarts the cycle from the decoration's cooldown. An unknown EarnCurrencyType still
            // restarts the cooldown but earns nothing.
            spot.EarnCurrencyRemainTime = spot.Decoration.EarnCooldownTime;
          }
          // Saves only when the remaining time is a multiple of 10, which cuts writes to about one
          // per ten seconds. Example: a cooldown of 25 saves at 20, 10 and 0, but not right after
          // the reset to 25.
          if ((spot.EarnCurrencyRemainTime % 10) == 0)
          {
            UserDecorationSpotDao.Save(spot);
          }
        }
      }
    }

    /// <summary>
    /// UpdateQuestSlotRemainTime update the remain time for Quest Slot and also check whether Henchman remain time.
    /// </summary>
    public void UpdateQuestSlotRemainTime()
    {
      // Only slots in the Started or Cooldown state count down. Completed, Failed and other states
      // stay frozen until something else changes them.
      foreach (UserQuestSlot uqs in UserQuestSlotDict.Values)
      {
        if (uqs.ActionType == "Started" || uqs.ActionType == "Cooldown")
        {
          if (CurrentGameTime - uqs.LastUpdateTime > 1f)
          {
            // Uses the same catch-up rule as the decoration spots: step one second, or snap to now
            // after a gap longer than two seconds.
            uqs.LastUpdateTime = (CurrentGameTime - uqs.LastUpdateTime > 2f) ? CurrentGameTime : (uqs.LastUpdateTime + 1f);

            if (uqs.ActionRemainTime > 0)
            {
              uqs.ActionRemainTime--;
            }

            // Fires only on the exact tick that reaches zero, because the decrement above stops at
            // zero.
            if (uqs.ActionRemainTime == 0)
            {
              if (uqs.ActionType == "Started")
              {
                // Quest Completed, check if the quest is passed
                float rand = UnityEngine.Random.value;
                // The pass roll draws one random value and tests it against two thresholds. The
                // quest's OverrideAccuracy applies when a quest is set, and the henchman's active
                // accuracy always applies; passing either one succeeds. Example: rand 0.55,
                // override 0.5, henchman accuracy 0.6 gives Completed.
                if ((uqs.Quest != null && rand <= uqs.Quest.OverrideAccuracy) || rand <= GetActiveAccuracy(uqs.UserHenchman, true))
                {
                  // Pass
                  UpdateQuestSlotAction(uqs, "Completed");
                }
                else
                {
                  // Failed
                  UpdateQuestSlotAction(uqs, "Failed");
                }
              }
              else if (uqs.ActionType == "Cooldown" || uqs.QuestSlot.QuestSlotType == "Dynamic")
              {
                // Since the outer check admits only Started or Cooldown, this branch runs for
                // Cooldown slots once their wait ends, and the next dynamic quest is loaded into
                // the slot.
                UpdateNextDynamicQuest(uqs);
              }
            }
            else if (uqs.ActionRemainTime % 5 == 0)
            {
              // Mid-countdown saves happen every fifth second. Zero is excluded, because the
              // completion paths above handle that tick.
              UserQuestSlotDao.Save(uqs);
            }
          }
        }
      }
    }

    /// <summary>
    /// Counts down limited-time store bundles once per second with the same catch-up rule. Bundles
    /// already at zero are skipped entirely.
    /// </summary>
    public void UpdateStoreProductBundleRemainTime()
    {
      foreach (UserStoreProductBundle usb in UserStoreProductBundleList)
      {
        if (usb.RemainTime > 0 && CurrentGameTime - usb.LastUpdateTime > 1f)
        {
          usb.LastUpdateTime = (CurrentGameTime - usb.LastUpdateTime > 2f) ? CurrentGameTime : (usb.LastUpdateTime + 1f);

          if (usb.RemainTime > 0)
          {
            usb.RemainTime--;
          }
          // When the countdown reaches zero, 0 % 5 is 0, so the final expired state is always
          // saved along with every fifth second.
          if (usb.RemainTime % 5 == 0)
          {
            UserStoreProductBundleDao.Save(usb);
          }
        }
      }
    }

    /// <summary>
    /// Server time is a float seconds counter. SetServerTime fixes a base value, and
    /// UpdateServerTime then adds frame deltas to it, so it advances only as fast as callers feed
    /// it.
    /// </summary>
    public float ServerTime
    {
      get { return _serverTime; }
    }

    public void SetServerTime(float serverTime)
    {
      _serverTime = serverTime;
    }

    public void UpdateServerTime(float deltaTime)
    {
      _serverTime += deltaTime;
    }

    /// <summary>
    /// Generally called just after user session open in order to update the
    /// delayed in-game data and logic based on the time lapsed since user
    /// session.
    /// </summary>
    public void ResumeUpdateGameTime(DateTime signOut, DateTime now, bool fromPause)
    {
      float delta = (float)(now - signOut).TotalSeconds;
      // A sign-out time later than now, for example after a device clock change, counts as no time
      // passed rather than adding time back.
      if (delta < 0)
      {
        delta = 0;
      }

      int newValue = 0;

      // Update Vault coin
      if (IsTutorialFinished("FinishDialog"))
      {
        // Offline vault income is granted only after the FinishDialog tutorial step; before it,
        // the delta is ignored for the vault.
        UpdateOfflineVaultCoin(delta);
      }

      // Update UserData
      newValue = (int)(UserData.StartMissionRemainTime - delta);
      if (newValue > 0)
      {
        UserData.StartMissionRemainTime = newValue;
      }
      else
      {
        UserData.StartMissionRemainTime = 0;
      }

      newValue = (int)(UserData.FinishMissionRemainTime - delta);
      if (newValue > 0)
      {
        UserData.FinishMissionRemainTime = newValue;
      }
      else
      {
        UserData.FinishMissionRemainTime = 0;
      }

      // The news timer is not reduced by delta; every resume restarts it at the configured
      // cooldown.
      UserData.NewsRemainTime = GetGeneralConfig("NewsCooldownTime");

      newValue = (int)(UserData.AdsGemRemainTime - delta);
      if (newValue > 0)
      {
        UserData.AdsGemRemainTime = newValue;
      }
      else
      {
        UserData.AdsGemRemainTime = 0;
      }

      UserDataDao.Save(UserData);

      // Update UserMission
      foreach (UserMission userMission in UserMissionList.Where(x => x.ActionType != "None"))
      {
        newValue = (int)(userMission.ActionRemainTime - delta);
        if (newValue > 0)
        {
          userMission.ActionRemainTime = newValue;
          UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);
          if (userHenchman != null)
          {
            // A henchman whose mission is still running has its StartMission action restored on a
            // cold start. On resume from pause, the live scene still has it, so it is left alone.
            if (userMission.ActionType == "MissionStart" && !fromPause)
            {
              UpdateHenchmanAction(userHenchman, "StartMission");
            }
          }
        }
        else
        {
          userMission.ActionRemainTime = 0;
          if (userMission.ActionType == "MissionStart")
          {
            if (!fromPause)
            {
              // A start mission that expired while away is rejected rather than run; the second
              // argument is passed as true for this offline path.
              RejectStartMission(userMission, true);
            }
          }
          else if (userMission.ActionType == "MissionFinish")
          {
            UserHenchman userHenchman = GetUserHenchmanBySpot(userMission.Spot);
            if (userHenchman != null)
            {
              if (!fromPause)
              {
                UpdateHenchmanAction(userHenchman, "FinishMission");
              }
            }
          }
        }
        UserMissionDao.Save(userMission);
      }

      // Update UserHenchman            
      for (int i = 0; i < ActiveHenchmanList.Count; i++)
      {
        UserHenchman userHenchman = ActiveHenchmanList[i];
        // Transitional and animation-driven states cannot go on without the scene, so on a cold
        // start each one collapses to a stable state: Idle, Wounded, seated, QuestStart or queued
        // for quest return. Mission and QuestReturn states are kept as they are.
        switch (userHenchman.ActionType)
        {
          case "IdleFrenzy":
          case "IdleStop":
          case "IdleSleep":
          case "IdleAwake":
          case "StartMissionLeaveTransition":
          case "FinishMissionLeaveTransitionFail":
          case "HenchmanWin":
            if (!fromPause)
            {
              UpdateHenchmanAction(userHenchman, "Idle");
              // Returning to Idle also restarts all three earning countdowns from the henchman's
              // base periods. The coin period modifier scales each of them. Example: period 60 and
              // modifier 0.9 gives Math.Round(54.0) = 54.
              userHenchman.EarnCoinRemainTime = (int)(System.Math.Round(userHenchman.Henchman.EarnCoinPeriod * EarnCoinPeriodModifier(userHenchman)));
              userHenchman.EarnIntelRemainTime = (int)(System.Math.Round(userHenchman.Henchman.EarnIntelPeriod * EarnCoinPeriodModifier(userHenchman)));
              userHenchman.EarnGemRemainTime = (int)(System.Math.Round(userHenchman.Henchman.EarnGemPeriod * EarnCoinPeriodModifier(userHenchman)));
            }
            break;
          case "AgentWin":
            if (!fromPause)
            {
              UpdateHenchmanAction(userHenchman, "Wounded");
            }
            break;
          case "AgentWinTransition":
          case "HenchmanWinTransition":
          case "FinishMissionLeaveTransition":
            if (!fromPause)
            {
              HenchmanArriveSeat(userHenchman);
            }
            break;
          case "FightTransition":
          case "Standby":
          case "Fight":
            if (!fromPause)
            {
              UpdateHenchmanAction(userHenchman, "Idle");
            }
            break;
          case "StartMission":
          case "FinishMission":
          case "QuestReturn":
            // These states are driven by the mission and quest-slot timers, which are handled
            // elsewhere in this method, so the henchman itself is not changed here.
            break;
          case "QuestStartTransition":
            if (!fromPause)
            {
              UpdateHenchmanAction(userHenchman, "QuestStart");
            }
            break;
          case "QuestReturnTransition":
            if (!fromPause)
            {
              EnqueueQuestReturnHenchmanId(userHenchman.HenchmanId);
            }
            break;
          default:
            // Any other state with a positive timer is counted down by delta. When the timer runs
            // out, the henchman drops to Idle instead of finishing its action.
            if (userHenchman.ActionRemainTime > 0)
            {
              newValue = (int)(userHenchman.ActionRemainTime - delta);
              if (newValue > 0)
              {
                userHenchman.ActionRemainTime = newValue;
              }
              else
              {
                UpdateHenchmanAction(userHenchman, "Idle");
              }
            }
            break;
        }
        UserHenchmanDao.Save(userHenchman);
      }

      // Update Henchman when it is in idle state 
      if (!fromPause)
      {
        // Idle henchmen can still hold a pending quest transition, so the same two quest cases are
        // replayed for them. Every idle henchman is saved, even one that did not change.
        for (int i = 0; i < IdleHenchmanList.Count; i++)
        {
          UserHenchman userHenchman = IdleHenchmanList[i];
          switch (userHenchman.ActionType)
          {
            case "QuestStartTransition":
              UpdateHenchmanAction(userHenchman, "QuestStart");
              break;
            case "QuestReturnTransition":
              EnqueueQuestReturnHenchmanId(userHenchman.HenchmanId);
              break;
          }
          UserHenchmanDao.Save(userHenchman);
        }
      }

      // Update Investment
      if (IsTutorialFinished("FinishDialog"))
      {
        // Runs only for unlocked investments and only after the FinishDialog tutorial.
        foreach (UserPlayerInvestment userPlayerInvestment in UserPlayerInvestmentList.Where(x => x.Unlocked))
        {
          if (userPlayerInvestment.RemainRefreshTime > 0)
          {
            newValue = (int)(userPlayerInvestment.RemainRefreshTime - delta);
            if (newValue > 0)
            {
              if (userPlayerInvestment.PlayerInvestment.InvestmentType == "Stock")
              {
                // Any time still left is multiplied by the stock or resource refresh modifier,
                // which rescales the pending refresh. An investment type other than these two
                // leaves RemainRefreshTime unchanged.
                userPlayerInvestment.RemainRefreshTime = (int)(System.Math.Round(newValue * StockRefreshPeriodModifier));
              }
              else if (userPlayerInvestment.PlayerInvestment.InvestmentType == "Resource")
              {
                userPlayerInvestment.RemainRefreshTime = (int)(System.Math.Round(newValue * ResourceRefreshPeriodModifier));
              }
            }
            else
            {
              // The overrun past zero decides how many refreshes were missed, capped at 5.
              // Example: newValue -250 and a refresh time of 100 gives 250/100 + 1 = 3 refreshes.
              int refreshCount = Math.Min(5, Math.Abs(newValue) / userPlayerInvestment.PlayerInvestment.InvestmentRefreshTime + 1);
              RefreshPlayerInvestmentPrice(userPlayerInvestment, refreshCount);
            }

            UserPlayerInvestmentDao.Save(userPlayerInvestment);
          }
          else
          {
            // An investment whose timer is already zero or below gets a single refresh. This
            // branch does not call UserPlayerInvestmentDao.Save itself.
            RefreshPlayerInvestmentPrice(userPlayerInvestment, 1);
          }
        }
      }

      // Update UserPlayer
      if (!fromPause)
      {
        // After a cold start, the player character always begins Idle with no action time.
        if (UserPlayer.ActionType != "Idle")
        {
          UserPlayer.ActionRemainTime = 0;
          UserPlayer.ActionType = "Idle";
          UserPlayerDao.Save(UserPlayer);
        }
      }

      // Update UserEvilLeader
      if (!fromPause)
      {
        if (IsTutorialFinished("EvilLeaderHint"))
        {
          // A running cooldown is shortened by delta. If it expired offline, it is set to a fixed
          // 60 seconds, so the evil leader never appears right at launch.
          if (UserEvilLeader.ActionType == "Cooldown")
          {
            newValue = (int)(UserEvilLeader.ActionRemainTime - delta);
            if (newValue > 0)
            {
              UserEvilLeader.ActionRemainTime = newValue;
            }
            else
            {
              UserEvilLeader.ActionRemainTime = 60; // Default time 60s
            }
            UserEvilLeaderDao.Save(UserEvilLeader);
          }
          else
          {
            // A leader that was in any non-Cooldown state is sent back to a fresh full cooldown of
            // the configured duration plus its modifier.
            UserEvilLeader.ActionRemainTime = GetGeneralConfig("EvilLeaderDuration") + EvilLeaderDurationModifier;
            UserEvilLeader.ActionType = "Cooldown";
            UserEvilLeaderDao.Save(UserEvilLeader);
          }
        }
        else
        {
          // Before the EvilLeaderHint tutorial, a one-second cooldown is kept, so the leader comes
          // back almost at once when the normal tick resumes.
          UserEvilLeader.ActionRemainTime = 1;
          UserEvilLeader.ActionType = "Cooldown";
          UserEvilLeaderDao.Save(UserEvilLeader);
        }
      }

      // Update UserAgent
      if (!fromPause)
      {
        // Whether the agent was arriving, fighting or in a win state, it is put back into Cooldown
        // on a cold start. The two conditions lead to the same result.
        if (UserAgent.ActionType == "ComeTransition" || UserAgent.ActionType == "Standby" || UserAgent.ActionType == "Fight")
        {
          UpdateAgentAction("Cooldown");
        }
        else if (UserAgent.ActionType == "AgentWin" || UserAgent.ActionType == "HenchmanWin" || UserAgent.ActionType == "AgentWinTransition" || UserAgent.ActionType == "HenchmanWinTransition")
        {
          UpdateAgentAction("Cooldown");
        }
      }

      // Update UserPlayerSkill
      foreach (UserPlayerSkill userSkill in UserPlayerSkillDict.Values)
      {
        // Each skill's timer covers either its active time or its cooldown, whichever state it is
        // in.
        newValue = (int)(userSkill.ActionRemainTime - delta);

        if (newValue > 0) // Still have time left for Active or Cooldown
        {
          userSkill.ActionRemainTime = newValue;
        }
        else if (newValue < 0 && userSkill.ActionType == "Active") // delta is so high that Active is completed, goes to cooldown
        {
          userSkill.ActionType = "Cooldown";
          if (Math.Abs(newValue) < userSkill.CurrentPlayerSkillUpgrade.CooldownTime) // still cooldown left
          {
            userSkill.ActionRemainTime = userSkill.CurrentPlayerSkillUpgrade.CooldownTime - Math.Abs(newValue);
          }
          else
          {
            userSkill.ActionRemainTime = 0;
          }
        }
        else // Just Exactly when done
        {
          // Reached for an exact zero and also for a Cooldown skill that overran. In both cases
          // the timer is simply zeroed.
          userSkill.ActionRemainTime = 0;
        }

        // UpdatePlayerSkill is called for every skill after its timer changes, whether or not the
        // timer expired.
        UpdatePlayerSkill(userSkill);
        UserPlayerSkillDao.Save(userSkill);
      }

      // Update UserMail
      if (UserMail.ActionRemainTime > 0)
      {
        newValue = (int)(UserMail.ActionRemainTime - delta);
        if (newValue > 0)
        {
          UserMail.ActionRemainTime = newValue;
        }
        else
        {
          UserMail.ActionRemainTime = 0;
          // An expired mail timer is zeroed and then handed to UpdateMailRemainTime with true,
          // which handles the expiry.
          UpdateMailRemainTime(true);
        }
        UserMailDao.Save(UserMail);
      }

      // Update UserBuff
      foreach (UserBuff userBuff in UserBuffList)
      {
        if (userBuff.RemainTime > 0)
        {
          newValue = (int)(userBuff.RemainTime - delta);
          if (newValue > 0)
          {
            userBuff.RemainTime = newValue;
          }
          else
          {
            // An expired buff is cleared by setting its type to None, not removed from
            // UserBuffList.
            userBuff.BuffType = "None";
            userBuff.RemainTime = 0;
          }
          UserBuffDao.Save(userBuff);
        }
      }
      // Called once, after every buff has been settled.
      UpdateCurrentEarnCoin();

      // Update UserDecorationSpot
      foreach (UserDecorationSpot spot in UserDecorationSpotList)
      {
        if (spot.EarnCurrencyRemainTime > 0)
        {
          newValue = (int)(spot.EarnCurrencyRemainTime - delta);
          // Decoration timers never drop below 3 seconds from offline time. The payout therefore
          // happens through the per-second tick in UpdateDecorationSpotRemainTime, at most one
          // cycle's worth. Example: 50 remaining and a delta of 100 gives 3.
          if (newValue > 3)
          {
            spot.EarnCurrencyRemainTime = newValue;
          }
          else
          {
            spot.EarnCurrencyRemainTime = 3;
          }
          UserDecorationSpotDao.Save(spot);
        }
      }

      // Update UserSalesman
      if (_enableNpc)
      {
        if (UserSalesman.ActionType == "ComeTransition")
        {
          if (!fromPause)
          {
            // A salesman caught arriving goes into cooldown. It gets the full configured cooldown
            // when every decoration is already owned, and only 20 seconds when there is still
            // something to sell.
            bool hasUnlock = UserDecorationDict.Values.Any(x => !x.IsOwned);
            if (!hasUnlock)
            {
              UserSalesman.ActionType = "Cooldown";
              UserSalesman.ActionRemainTime = GetGeneralConfig("SalesmanCooldownTime");
              UserSalesmanDao.Save(UserSalesman);
            }
            else
            {
              UserSalesman.ActionType = "Cooldown";
              UserSalesman.ActionRemainTime = 20;
              UserSalesmanDao.Save(UserSalesman);
            }
          }
        }
        else if (UserSalesman.ActionType == "LeaveTransition")
        {
          if (!fromPause)
          {
            UserSalesman.ActionType = "Cooldown";
            UserSalesman.ActionRemainTime = GetGeneralConfig("SalesmanCooldownTime");
            UserSalesmanDao.Save(UserSalesman);
          }
        }
        else if (UserSalesman.ActionRemainTime > 0)
        {
          newValue = (int)(UserSalesman.ActionRemainTime - delta);
          if (newValue > 0)
          {
            UserSalesman.ActionRemainTime = newValue;
          }
          else
          {
            // A salesman wait that expired offline is set to 20 seconds rather than zero, so the
            // visit is delayed slightly after launch.
            UserSalesman.ActionRemainTime = 20;
          }
          UserSalesmanDao.Save(UserSalesman);
        }
      }

      // Update UserRecommendHenchman
      if (_enableNpc)
      {
        if (UserRecommendHenchman.ActionType == "ComeTransition")
        {
          if (!fromPause)
          {
            // A recommender caught arriving is sent to cooldown only when no unowned henchman has
            // a positive RecommendGem. Otherwise it is left in ComeTransition.
            bool hasUnlock = UserHenchmanDict.Values.Any(x => !x.IsOwned && x.Henchman.RecommendGem > 0);
            if (!hasUnlock)
            {
              UserRecommendHenchman.ActionType = "Cooldown";
              UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanCooldownTime");
              UserRecommendHenchmanDao.Save(UserRecommendHenchman);
            }
          }
        }
        else if (UserRecommendHenchman.ActionType == "LeaveTransition")
        {
          if (!fromPause)
          {
            UserRecommendHenchman.ActionType = "Cooldown";
            UserRecommendHenchman.ActionRemainTime = GetGeneralConfig("RecommendHenchmanCooldownTime");
            UserRecommendHenchmanDao.Save(UserRecommendHenchman);
          }
        }
        else if (UserRecommendHenchman.ActionRemainTime > 0)
        {
          newValue = (int)(UserRecommendHenchman.ActionRemainTime - delta);
          if (newValue > 0)
          {
            UserRecommendHenchman.ActionRemainTime = newValue;
          }
          else
          {
            // An expired recommender wait is set to 5 seconds, and
            // UpdateRecommendHenchmanRemainTime is then called.
            UserRecommendHenchman.ActionRemainTime = 5;
            UpdateRecommendHenchmanRemainTime();
          }
          UserRecommendHenchmanDao.Save(UserRecommendHenchman);
        }
      }

      // Update UserQuestSlot
      foreach (UserQuestSlot userQuestSlot in UserQuestSlotDict.Values)
      {
        // Unlike the per-tick method, offline time only zeroes the slot timer here. It does not
        // roll the pass or fail result and does not start the next dynamic quest.
        if (userQuestSlot.ActionRemainTime > 0)
        {
          newValue = (int)(userQuestSlot.ActionRemainTime - delta);
          if (newValue > 0)
          {
            userQuestSlot.ActionRemainTime = newValue;
          }
          else
          {
            userQuestSlot.ActionRemainTime = 0;
          }
          UserQuestSlotDao.Save(userQuestSlot);
        }

        if (userQuestSlot.UserHenchman != null)
        {
          if (userQuestSlot.ActionType == "Completed" || userQuestSlot.ActionType == "Failed")
          {
            // A henchman whose quest has ended but who is still away is started on the return
            // transition. One already returning or returned is not restarted.
            if (userQuestSlot.UserHenchman.ActionType != "QuestReturnTransition" && userQuestSlot.UserHenchman.ActionType != "QuestReturn")
            {
              UpdateHenchmanAction(userQuestSlot.UserHenchman, "QuestReturnTransition");
            }
          }
        }
        // Only one returning henchman is recorded. Once QuestReturnHenchmanId is nonzero, later
        // slots are skipped, so the first match in dictionary order wins.
        if (!fromPause && UserPlayer.QuestReturnHenchmanId == 0 && userQuestSlot.ActionRemainTime == 0 &&
            userQuestSlot.UserHenchman != null && userQuestSlot.UserHenchman.ActionType == "QuestReturn")
        {
          if (userQuestSlot.ActionType == "Completed" || userQuestSlot.ActionType == "Failed")
          {
            UserPlayer.QuestReturnHenchmanId = userQuestSlot.UserHenchman.HenchmanId;
            Debug.Log("quest return henchman id = " + UserPlayer.QuestReturnHenchmanId);
          }
        }
      }

      // Update UserStoreProductBundle
      foreach (UserStoreProductBundle userStoreProductBundle in UserStoreProductBundleList.Where(x => x.RemainTime > 0 && x.RemainTime != x.StoreProduct.BundleDuration))
      {
        newValue = (int)(userStoreProductBundle.RemainTime - delta);
        if (newValue > 0)
        {
          userStoreProductBundle.RemainTime = newValue;
        }
        else
        {
          userStoreProductBundle.RemainTime = 0;
        }
        UserStoreProductBundleDao.Save(userStoreProductBundle);
      }
    }

    #region Statistics Operations

    /// <summary>
    /// The service is resolved from SC on first access and cached in _StatisticsService. The three
    /// properties below follow the same pattern.
    /// </summary>
    protected StatisticsService StatisticsService
    {
      get
      {
        if (_StatisticsService == null)
        {
          _StatisticsService = SC.Resolve<StatisticsService>();
        }
        return _StatisticsService;
      }
    }

    protected TapjoyService TapjoyService
    {
      get
      {
        if (_TapjoyService == null)
        {
          _TapjoyService = SC.Resolve<TapjoyService>();
        }
        return _TapjoyService;
      }
    }

    protected SoundManager SoundManager
    {
      get
      {
        if (_SoundManager == null)
        {
          _SoundManager = SC.Resolve<SoundManager>();
        }
        return _SoundManager;
      }
    }

    #endregion

    protected IUnitOfWork UnitOfWork
    {
      get
      {
        if (_UnitOfWork == null)
        {
          _UnitOfWork = SC.Resolve<IUnitOfWork>();
        }
        return _UnitOfWork;
      }
    }

    /// <summary>
    /// The connection is taken from EVLSQLiteDatabaseService once and cached. ResetConnection
    /// clears the cache so that the next access resolves it again.
    /// </summary>
    protected SQLiteConnection Connection
    {
      get
      {
        if (_Connection == null)
        {
          EVLSQLiteDatabaseService databaseService = SC.Resolve<EVLSQLiteDatabaseService>();
          _Connection = databaseService.Connection;
        }
        return _Connection;
      }
    }

    /// <summary>
    /// Make the commit when it is required.
    /// For example, some of service operations may modify those tables which are optional tables for a Unit of Work Object combining
    /// with update the table which is the higher priority table for a Unit of Work Boject.
    /// In this case, `_ShouldCommitUnitOfWork` flags set to be true. So that the operate will be commited when this method is called again.
    /// </summary>
    public void CommitUnitOfWork()
    {
      // The shared _dbLock serializes this with CommitDatabase. A transaction is opened first when
      // none is active, so the unit of work commits inside one.
      lock (_dbLock)
      {
        if (Connection != null && !Connection.IsInTransaction)
        {
          Connection.BeginTransaction();
        }
        UnitOfWork.Commit();
        // The pending flag is cleared and the commit time recorded only after Commit returns. A
        // throwing Commit leaves both unchanged.
        _ShouldCommitUnitOfWork = false;
        LastCommitUnitOfWorkTime = GameTime.CurrentGameTime;
      }
    }

    public void CommitDatabase()
    {
      lock (_dbLock)
      {
        try
        {
          // Opening a transaction when none is active gives Commit something to commit. With a
          // null connection, the flag and timestamp are still updated.
          if (Connection != null)
          {
            if (!Connection.IsInTransaction)
            {
              Connection.BeginTransaction();
            }
            Connection.Commit();
          }
          _ShouldCommitDatabase = false;
          LastCommitDatabaseTime = GameTime.CurrentGameTime;
        }
        catch (Exception e)
        {
          Debug.LogError("DB exception: " + e.Message);
          Connection.Rollback();
        }
      }
    }

    #region Quit Game

    public void ResetConnection()
    {
      _Connection = null;
    }

    #endregion

    #region Preload Operations

    /// <summary>
    /// Built once by reflection over this instance's properties, public and non-public, ordered by
    /// name and filtered to those carrying PreloadAttribute.
    /// </summary>
    public List<PropertyInfo> PreloadPropertyList
    {
      get
      {
        if (_PreloadPropertyList == null)
        {
          _PreloadPropertyList = this.GetType()
                                     .GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                                     .OrderBy(x => x.Name)
                                     .Where(x => x.GetCustomAttributes(true).Any(attribute => attribute is PreloadAttribute))
                                     .ToList();
        }
        return _PreloadPropertyList;
      }
    }

    /// <summary>
    /// A coroutine that calls each preload getter to force its lazy load, then yields progress as a
    /// fraction. Example: four properties yield 0, 0.25, 0.5 and 0.75, then 1.0. With none, only
    /// 1.0 is yielded.
    /// </summary>
    public IEnumerator PreloadAsync()
    {
      for (int i = 0, total = PreloadPropertyList.Count; i < total; i++)
      {
        var property = PreloadPropertyList[i];
        MethodInfo getMethod = property.GetGetMethod(true);
        getMethod.Invoke(this, null);
        // Progress is yielded after each load, so each value reports loads already finished,
        // counting the one just done.
        yield return (float)i / total;
      }
      yield return 1.0f;
    }

    #endregion

    #region User Stats Operations

    /// <summary>
    /// User Stats
    /// </summary>
    [Preload]
    public UserStats UserStats
    {
      get
      {
        // Loads the first stored stats row. When none exists, a zeroed record is created and
        // inserted, so the property never returns null after its first read.
        if (_UserStats == null)
        {
          _UserStats = UserStatsDao.GetAll().ToList().FirstOrDefault();
          if (_UserStats == null)
          {
            _UserStats = new UserStats()
            {
              Tutorial = string.Empty,
              Retained = false,
              Paid = false,
              GemsBought = 0,
              PhaseTokenBought = 0,
              MailWithoutVideoGems = 0,
              MailWithVideoGems = 0,
              EvilLeaderGems = 0,
              AchievementGems = 0,
              DecorationCoinSpent = 0,
              DecorationGemSpent = 0,
              HenchmanCoinProfit = 0,
              HenchmanCoinLoss = 0,
              HenchmanUpgradeCoinsSpent = 0,
              EvilLeaderSuccessCount = 0,
              EvilLeaderFailCount = 0,
              StockSellCount = 0,
              ResourceSellCount = 0,
              HenchmanCoinGachaCount = 0,
              HenchmanGemGachaCount = 0,
              HenchmanCoinDuplicateCount = 0,
              HenchmanGemDuplicateCount = 0,
              VideoViews = 0,
              NoPayLeaveCount = 0,
              RecoverGemCount = 0,
              RecommendHenchmanGemCount = 0,
              StarterPackBought = false,
              FBFollowGem = false

            };
            UserStatsDao.Create(_UserStats);
          }
        }
        return _UserStats;
      }
    }

    /// <summary>
    /// Updates one stats counter under _statsLock and then saves the whole record. An unrecognized
    /// action changes nothing but still saves.
    /// </summary>
    public void UpdateStatsAction(string action, long amount = 1)
    {
      lock (_statsLock)
      {
        switch (action)
        {
          case "FBFollowGem":
            {
              // Flags like this one only ever go from false to true; calling again has no effect.
              if (!UserStats.FBFollowGem)
              {
                UserStats.FBFollowGem = true;
              }
              break;
            }

          case "RateUsPopup":
            {
              if (!UserStats.RateUsPopup)
              {
                UserStats.RateUsPopup = true;
              }
              break;
            }
          case "SuccessTrade":
            {
              // Most counters are int, so the long amount is narrowed with a cast. Coin totals
              // such as DecorationCoinSpent and HenchmanCoinProfit take the long amount directly.
              UserStats.SuccessTrade += (int)amount;
              break;
            }
          case "JustRemoveAds":
            {
              // Buying gems, phase tokens or ad removal marks the user as Paid; nothing here sets
              // it back to false.
              if (!UserStats.Paid)
              {
                UserStats.Paid = true;
              }
              break;
            }
          case "GemsBought":
            {
              if (!UserStats.Paid)
              {
                UserStats.Paid = true;
              }
              UserStats.GemsBought += (int)amount;
              break;
            }
          case "PhaseTokenBought":
            {
              if (!UserStats.Paid)
              {
                UserStats.Paid = true;
              }
              UserStats.PhaseTokenBought += (int)amount;
              break;
            }
          case "MailWithVideoGems":
            {
              UserStats.MailWithVideoGems += (int)amount;
              break;
            }
          case "MailWithoutVideoGems":
            {
              UserStats.MailWithoutVideoGems += (int)amount;
              break;
            }
          case "EvilLeaderGems":
            {
              UserStats.EvilLeaderGems += (int)amount;
              break;
            }
          case "AchievementGems":
            {
              UserStats.AchievementGems += (int)amount;
              break;
            }
          case "MakeItRainGemSpent":
            {
              UserStats.MakeItRainGemSpent += (int)amount;
              break;
            }
          case "PowerOfHoldingGemSpent":
            {
              UserStats.PowerOfHoldingGemSpent += (int)amount;
              break;
            }
          case "SkillRefreshGemSpent":
            {
              UserStats.SkillRefreshGemSpent += (int)amount;
              break;
            }
          case "DecorationCoinSpent":
            {
              UserStats.DecorationCoinSpent += amount;
              break;
            }
          case "DecorationGemSpent":
            {
              UserStats.DecorationGemSpent += (int)amount;
              break;
            }
          case "HenchmanCoinProfit":
            {
              UserStats.HenchmanCoinProfit += amount;
              break;
            }
          case "HenchmanCoinLoss":
            {
              UserStats.HenchmanCoinLoss += amount;
              break;
            }
          case "HenchmanGemProfit":
            {
              UserStats.HenchmanGemProfit += (int)amount;
              break;
            }
          case "HenchmanGemLoss":
            {
              UserStats.HenchmanGemLoss += (int)amount;
              break;
            }
          case "HenchmanUpgradeCoinSpent":
            {
              UserStats.HenchmanUpgradeCoinsSpent += amount;
              break;
            }
          case "EvilLeaderSuccessCount":
            {
              UserStats.EvilLeaderSuccessCount += (int)amount;
              break;
            }
          case "EvilLeaderFailCount":
            {
              UserStats.EvilLeaderFailCount += (int)amount;
              break;
            }
          case "StockSellCount":
            {
              UserStats.StockSellCount += (int)amount;
              break;
            }
          case "ResourceSellCount":
            {
              UserStats.ResourceSellCount += (int)amount;
              break;
            }
          case "HenchmanCoinGachaCount":
            {
              UserStats.HenchmanCoinGachaCount += (int)amount;
              break;
            }
          case "HenchmanGemGachaCount":
            {
              UserStats.HenchmanGemGachaCount += (int)amount;
              break;
            }
          case "HenchmanCoinDuplicateCount":
            {
              UserStats.HenchmanCoinDuplicateCount += (int)amount;
              break;
            }
          case "HenchmanGemDuplicateCount":
            {
              UserStats.HenchmanGemDuplicateCount += (int)amount;
              break;
            }
          case "VideoViews":
            {
              UserStats.VideoViews += (int)amount;
              break;
            }
          case "NoPayLeaveCount":
            {
              UserStats.NoPayLeaveCount += (int)amount;
              break;
            }
          case "RecoverGemCount":
            {
              UserStats.RecoverGemCount += (int)amount;
              break;
            }
          case "RecommendHenchmanGemCount":
            {
              UserStats.RecommendHenchmanGemCount += (int)amount;
              break;
            }

          case "StarterPackBought":
            {
              if (!UserStats.StarterPackBought)
              {
                UserStats.StarterPackBought = true;
              }
              break;
            }
        }

        UserStatsDao.Save(UserStats);
      }
    }

    /// <summary>
    /// Reads the stats record, which loads or creates it on first use.
    /// </summary>
    public bool IsStarterPackBought()
    {
      return UserStats.StarterPackBought;
    }

    #endregion

    #region User Data Operations

    /// <summary>
    /// User Data
    /// </summary>
    [Preload]
    public UserData UserData
    {
      get
      {
        // Like UserStats, this loads the first stored row or creates and inserts defaults. The
        // defaults include starting currency from InitialConfig, a 5-second finish-mission timer
        // and a 300-second ads-gem timer.
        if (_UserData == null)
        {
          _UserData = UserDataDao.GetAll().ToList().FirstOrDefault();
          if (_UserData == null)
          {
            _UserData = new UserData()
            {
              UserCoin = InitialConfig.InitialCoin,
              UserGem = InitialConfig.InitialGem,
              UserIntel = InitialConfig.InitialIntel,
              Inited = false,
              GameTime = 0f,
              StartMissionRemainTime = 0,
              FinishMissionRemainTime = 5,
              NewsRemainTime = GetGeneralConfig("NewsCooldownTime"),
              HenchmanSleepRemainTime = GetCurrentHenchmanCountConfig().HenchmanSleepCooldownTime,
              AdsGemRemainTime = 300,
              GemGachaRank4Count = 0,
              EventGachaDuplicateCount = 0
            };
            UserDataDao.Create(_UserData);
          }
        }
        return _UserData;
      }
    }

    /// <summary>
    /// Resets all three currencies to their initial configured values and saves at once.
    /// </summary>
    public void InitUserCurrency()
    {
      UserData.UserCoin = InitialConfig.InitialCoin;
      UserData.UserGem = InitialConfig.InitialGem;
      UserData.UserIntel = InitialConfig.InitialIntel;
      UserDataDao.Save(UserData);
    }

    /// <summary>
    /// Rebuilds UserData's links to the current start mission, finish mission and fighting henchman
    /// from the loaded lists. Each link is null when no item matches.
    /// </summary>
    public void InitUserData()
    {
      UserData.StartMission = UserMissionList.FirstOrDefault(x => x.ActionType == "MissionStart");
      UserData.FinishMission = UserMissionList.FirstOrDefault(x => x.ActionType == "MissionFinish");
      UserData.FightingHenchman = ActiveHenchmanList.FirstOrDefault(x => x.ActionType == "Fight");

      ResetGemTapCount();
      ResetIntelTapCount();

      // A negative coin balance is taken as a wrapped overflow and stored as long.MaxValue. The
      // record is saved only in that case.
      if (UserData.UserCoin < 0)
      {
        UserData.UserCoin = long.MaxValue;
        UserDataDao.Save(UserData);
      }
    }
    #endregion
  }
}
