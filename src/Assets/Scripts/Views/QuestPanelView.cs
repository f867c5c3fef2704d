/*
 * Shows every quest slot as text and runs the quest life cycle from its buttons. Init advances
 * whichever of three tutorial steps is running, copies the slots into List ordered by Slot, clears
 * the task and result texts, draws, and registers UpdateInfo with UpdateManager. The handlers look
 * the slot up by number through UserService, check its state, call the matching UserService method
 * and redraw. Every helper that depends on the quest tests Quest before DynamicQuest, so the main
 * quest wins when both are set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The quest slots (the main quest and the dynamic ones) with their tasks and state. Its handlers start a quest
    // whose tasks are met (UserService.StartQuest), swap its henchman (QuestSwitchHenchmanMenuPanelView), confirm
    // the result once the henchman is back (ConfirmQuest), and refresh a cooling dynamic slot for gems
    // (RefreshDynamicQuest).
    public class QuestPanelView : BasePanelView
    {
        // Per slot: "<slot> <Main|Dynamic> <action> <quest id> <name> - <HenchmanId> <henchman> - <cost> <currency>
        // - tasks <done>/<all>[ - <time left>]" (a cooling slot: "- refresh <gems> Gem"), then one line per task:
        // "  <task> <value>/<reference value>".
        public Text SlotListText;
        // The description and tasks of the slot last opened (OnTaskButtonClick).
        public Text TaskText;
        // What the last confirmed quest gave: "Success|Fail <text>" and its rewards.
        public Text ResultText;

        /// <summary>
        /// Fixed at Init, so slots added to UserQuestSlotDict later are listed only after the next
        /// Init; the button handlers look slots up afresh and do not use it.
        /// </summary>
        public List<UserQuestSlot> List = new List<UserQuestSlot>();

        public void Init()
        {
            // The else-if chain advances at most one tutorial step per opening: the first of the
            // three that is running is finished and its next step started.
            if (UserService.IsTutorialStarted("QuestButton"))
            {
                UserService.CheckFinishTutorial("QuestButton");
                UserService.CheckStartTutorial("QuestTaskButton");
            }
            else if (UserService.IsTutorialStarted("QuestButton2"))
            {
                UserService.CheckFinishTutorial("QuestButton2");
                UserService.CheckStartTutorial("StartQuestButton");
            }
            else if (UserService.IsTutorialStarted("QuestButton3"))
            {
                UserService.CheckFinishTutorial("QuestButton3");
                UserService.CheckStartTutorial("ConfirmQuestButton");
            }

            List = UserService.UserQuestSlotDict.Values.OrderBy(x => x.Slot).ToList();
            // Cleared so text from a previous opening does not carry over.
            TaskText.text = string.Empty;
            ResultText.text = string.Empty;

            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            var builder = new StringBuilder();
            foreach (var userQuestSlot in List)
            {
                builder.AppendLine(GetSlotText(userQuestSlot));
                // A slot with neither quest gets only its header line.
                if (userQuestSlot.Quest == null && userQuestSlot.DynamicQuest == null)
                {
                    continue;
                }
                // Tasks without QuestTask config are skipped here, as they are in the count in
                // GetSlotText and in OnTaskButtonClick.
                foreach (var userQuestTask in userQuestSlot.UserQuestTaskList.Where(x => x.QuestTask != null))
                {
                    builder.AppendLine("  " + GetTaskText(userQuestTask));
                }
            }
            SlotListText.text = builder.ToString();
        }

        public string GetSlotText(UserQuestSlot userQuestSlot)
        {
            // A null QuestSlot leaves an empty type between two spaces.
            var text = userQuestSlot.Slot + " " + (userQuestSlot.QuestSlot != null ? userQuestSlot.QuestSlot.QuestSlotType : string.Empty)
                + " " + userQuestSlot.ActionType;

            if (userQuestSlot.Quest != null || userQuestSlot.DynamicQuest != null)
            {
                text += " " + GetQuestId(userQuestSlot) + " " + GetQuestName(userQuestSlot);
                if (userQuestSlot.UserHenchman != null)
                {
                    text += " - " + userQuestSlot.UserHenchman.HenchmanId + " " + userQuestSlot.UserHenchman.Henchman.Name;
                }
                text += " - " + Converters.ShortenNumberText(UserService.GetStartQuestCurrencyAmount(userQuestSlot)) + " " + GetStartCurrencyType(userQuestSlot);
                // The completed count comes from UserService; the total counts only tasks with
                // config, so three configured tasks with two met give "tasks 2/3".
                text += " - tasks " + UserService.GetCompletedTaskCount(userQuestSlot) + "/" + userQuestSlot.UserQuestTaskList.Count(x => x.QuestTask != null);
            }

            if (userQuestSlot.ActionType == "Cooldown")
            {
                // The gem price is recomputed from the time left on every redraw, through the same
                // GetRushGem call that OnRefreshButtonClick checks against.
                text += " - refresh " + Converters.ShortenNumberText(UserService.GetRushGem(userQuestSlot.ActionRemainTime)) + " Gem";
            }
            // the time left of a started quest or a cooling slot (an active slot keeps its last count)
            if ((userQuestSlot.ActionType == "Started" || userQuestSlot.ActionType == "Cooldown") && userQuestSlot.ActionRemainTime > 0)
            {
                text += " - " + Converters.TimerText(userQuestSlot.ActionRemainTime);
            }
            return text;
        }

        // A counting task (Get..., Upgrade...) shows "<value>/<reference value>"; the others (Have..., GiveResource)
        // show what they ask for: an id, or how many.
        public string GetTaskText(UserQuestTask userQuestTask)
        {
            var questTask = userQuestTask.QuestTask;
            var description = UserService.GetOtherText("QuestTaskDescription", questTask.QuestTaskId);
            // An empty or null description falls back to the raw TaskType.
            var text = (string.IsNullOrEmpty(description) ? questTask.TaskType : description) + " ";
            // Chosen by prefix only: a type beginning with Get, with Value 40 and ReferenceValue
            // 100, gives "<description> 40/100"; any other type with ReferenceValue 5 gives
            // "<description> 5".
            if (questTask.TaskType.StartsWith("Get") || questTask.TaskType.StartsWith("Upgrade"))
            {
                return text + userQuestTask.Value + "/" + questTask.ReferenceValue;
            }
            return text + questTask.ReferenceValue;
        }

        public int GetQuestId(UserQuestSlot userQuestSlot)
        {
            // DynamicQuestId is returned whenever Quest is null, even if DynamicQuest is also
            // null; the callers here reach this only after checking that one of them is set.
            return userQuestSlot.Quest != null ? userQuestSlot.QuestId : userQuestSlot.DynamicQuestId;
        }

        public string GetQuestName(UserQuestSlot userQuestSlot)
        {
            return userQuestSlot.Quest != null
                ? UserService.GetOtherText("QuestName", userQuestSlot.QuestId)
                : UserService.GetOtherText("DynamicQuestName", userQuestSlot.DynamicQuestId);
        }

        public string GetStartCurrencyType(UserQuestSlot userQuestSlot)
        {
            if (userQuestSlot.Quest != null)
            {
                return userQuestSlot.Quest.StartCurrencyType;
            }
            if (userQuestSlot.DynamicQuest != null)
            {
                return userQuestSlot.DynamicQuest.StartCurrencyType;
            }
            // With neither quest set, the currency type is an empty string.
            return string.Empty;
        }

        public void OnTaskButtonClick(int slot)
        {
            var userQuestSlot = UserService.GetUserQuestSlot(slot);
            // A slot without a quest is ignored without a sound and leaves TaskText as it was.
            if (userQuestSlot == null || (userQuestSlot.Quest == null && userQuestSlot.DynamicQuest == null))
            {
                return;
            }

            SoundManager.PlayButtonGeneral();

            var description = userQuestSlot.Quest != null
                ? UserService.GetOtherText("QuestDescription", userQuestSlot.QuestId)
                : UserService.GetOtherText("DynamicQuestDescription", userQuestSlot.DynamicQuestId);
            var builder = new StringBuilder();
            builder.AppendLine(GetQuestId(userQuestSlot) + " " + GetQuestName(userQuestSlot));
            builder.AppendLine(description);
            foreach (var userQuestTask in userQuestSlot.UserQuestTaskList.Where(x => x.QuestTask != null))
            {
                builder.AppendLine(GetTaskText(userQuestTask));
            }
            TaskText.text = builder.ToString();

            // Opening a task list while this tutorial step is running ends it and starts the
            // dialog step.
            if (UserService.IsTutorialStarted("QuestTaskButton"))
            {
                UserService.CheckFinishTutorial("QuestTaskButton");
                UserService.CheckStartTutorial("QuestTaskDialog");
            }
        }

        public void OnStartButtonClick(int slot)
        {
            var userQuestSlot = UserService.GetUserQuestSlot(slot);
            // Two gates, each playing the negative sound: UserService.CanStartQuest, then whether
            // the quest's start cost can be spent in its currency.
            if (userQuestSlot == null || !UserService.CanStartQuest(userQuestSlot))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            if (!UserService.CanSpendCurrency(GetStartCurrencyType(userQuestSlot), UserService.GetStartQuestCurrencyAmount(userQuestSlot)))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonBuy();
            UserService.StartQuest(userQuestSlot);

            // This step ends here, and no next step is started.
            if (UserService.IsTutorialStarted("StartQuestButton"))
            {
                UserService.CheckFinishTutorial("StartQuestButton");
            }

            // Redraw at once so the new state shows before the next update job.
            UpdateInfo();
        }

        public void OnSwitchHenchmanButtonClick(int slot)
        {
            var userQuestSlot = UserService.GetUserQuestSlot(slot);
            // Only an Active slot can change its henchman; any other state is ignored without a
            // sound.
            if (userQuestSlot == null || userQuestSlot.ActionType != "Active")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            ViewManager.QuestSwitchHenchmanMenuPanelView.Show();
            ViewManager.QuestSwitchHenchmanMenuPanelView.Init(userQuestSlot);
        }

        // Once the quest's henchman is back: collect the rewards (or take the failure).
        public void OnConfirmButtonClick(int slot)
        {
            var userQuestSlot = UserService.GetUserQuestSlot(slot);
            // All of these must hold: the slot exists, its quest has ended as Completed or Failed,
            // a henchman is assigned (HenchmanId is not 0), and that henchman is the one the
            // player's QuestReturnHenchmanId names.
            if (userQuestSlot == null
                || (userQuestSlot.ActionType != "Completed" && userQuestSlot.ActionType != "Failed")
                || userQuestSlot.HenchmanId == 0
                || UserService.UserPlayer.QuestReturnHenchmanId != userQuestSlot.HenchmanId)
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGeneral();
            // The result text is built before ConfirmQuest, so it reads the slot's quest and state
            // as they were at the click.
            ResultText.text = GetResultText(userQuestSlot);
            UserService.ConfirmQuest(userQuestSlot);

            // Confirming during this tutorial step ends it and starts the FinishDialog step, which
            // OnAcceptButtonClick in the trade panel checks before it asks for a rating.
            if (UserService.IsTutorialStarted("ConfirmQuestButton"))
            {
                UserService.CheckFinishTutorial("ConfirmQuestButton");
                UserService.CheckStartTutorial("FinishDialog");
            }

            UpdateInfo();
        }

        public string GetResultText(UserQuestSlot userQuestSlot)
        {
            // Only Completed counts as success; Failed, or any other state, reads as Fail.
            var success = userQuestSlot.ActionType == "Completed";
            var text = success ? "Success " : "Fail ";
            if (userQuestSlot.Quest != null)
            {
                text += UserService.GetOtherText(success ? "QuestSuccessText" : "QuestFailText", userQuestSlot.QuestId);
                // Rewards are listed only on success.
                if (success)
                {
                    text += GetRewardText(userQuestSlot.Quest.CoinReward, userQuestSlot.Quest.IntelReward, userQuestSlot.Quest.GemReward, userQuestSlot.Quest.PhaseTokenReward);
                }
            }
            else if (userQuestSlot.DynamicQuest != null)
            {
                text += UserService.GetOtherText(success ? "DynamicQuestSuccessText" : "DynamicQuestFailText", userQuestSlot.DynamicQuestId);
                if (success)
                {
                    text += GetRewardText(userQuestSlot.DynamicQuest.CoinReward, userQuestSlot.DynamicQuest.IntelReward, userQuestSlot.DynamicQuest.GemReward, userQuestSlot.DynamicQuest.PhaseTokenReward);
                }
            }
            return text;
        }

        /// <summary>
        /// Each reward above zero adds " +&lt;amount&gt; &lt;name&gt;" in the order Coin, Intel,
        /// Gem, PhaseToken; zero or negative rewards are left out, so all zero gives an empty
        /// string.
        /// </summary>
        public string GetRewardText(long coin, int intel, int gem, int phaseToken)
        {
            var text = string.Empty;
            if (coin > 0)
            {
                text += " +" + Converters.ShortenNumberText(coin) + " Coin";
            }
            if (intel > 0)
            {
                text += " +" + Converters.ShortenNumberText(intel) + " Intel";
            }
            if (gem > 0)
            {
                text += " +" + Converters.ShortenNumberText(gem) + " Gem";
            }
            if (phaseToken > 0)
            {
                text += " +" + Converters.ShortenNumberText(phaseToken) + " PhaseToken";
            }
            return text;
        }

        // A dynamic slot cooling down gets its next quest now, for the rush price of the time left.
        public void OnRefreshButtonClick(int slot)
        {
            var userQuestSlot = UserService.GetUserQuestSlot(slot);
            // Only a Dynamic slot in Cooldown can be refreshed; a null QuestSlot or any other
            // state plays the negative sound.
            if (userQuestSlot == null
                || userQuestSlot.QuestSlot == null
                || userQuestSlot.QuestSlot.QuestSlotType != "Dynamic"
                || userQuestSlot.ActionType != "Cooldown")
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            // The price comes from the time left at the click, so it can differ from the figure
            // drawn on the last redraw.
            var rushGem = UserService.GetRushGem(userQuestSlot.ActionRemainTime);
            if (!UserService.CanSpendCurrency("Gem", rushGem))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGem();
            UserService.RefreshDynamicQuest(userQuestSlot);
            // Redraw so the slot's new state shows at once.
            UpdateInfo();
        }
    }
}
