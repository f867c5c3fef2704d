/*
 * Shows the owned, free henchmen who could replace the one on a quest slot, along with the gem
 * price, and passes the player's choice to UserService. Init stores the slot and builds List
 * through UpdateInfo. OnSelectButtonClick then looks the chosen id up in that same List, so a
 * henchman the filter left out cannot be chosen. After a change the panel closes and refreshes the
 * quest panel if that panel is open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The screen of UserService.SelectQuestSlotHenchman: the free henchmen of the rank a quest slot needs; choosing
    // one puts him on the quest for QuestSelectHenchmanGem gems.
    public class QuestSwitchHenchmanMenuPanelView : BasePanelView
    {
        // "<gems> Gem".
        public Text PriceText;
        // One line per henchman who can take the quest: "<HenchmanId> <name> R<rank> Lv.<level>".
        public Text ListText;

        public UserQuestSlot UserQuestSlot { get; set; }
        /// <summary>
        /// UpdateInfo fills this list and OnSelectButtonClick reads it; it holds exactly the
        /// candidates written to ListText, in the same order.
        /// </summary>
        public List<UserHenchman> List = new List<UserHenchman>();

        public void Init(UserQuestSlot userQuestSlot)
        {
            UserQuestSlot = userQuestSlot;

            UpdateInfo();
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            // A rank of 0 means the slot has neither a Quest nor a DynamicQuest, and the filter
            // below then accepts any rank. For rank 3, a rank 2 henchman is left out and ranks 3
            // and 4 stay. The henchman already on the slot is always excluded.
            var henchmanRank = GetHenchmanRank();
            List = UserService.UserHenchmanDict.Values
                .Where(x => x.IsOwned
                    && x.IsAvailable
                    && x.HenchmanId != UserQuestSlot.HenchmanId
                    && (henchmanRank == 0 || x.Henchman.Rank >= henchmanRank))
                .ToList();
            List.Sort(UserHenchman.DescendingSort());

            PriceText.text = Converters.ShortenNumberText(GetSelectGem()) + " Gem";

            var builder = new StringBuilder();
            foreach (var userHenchman in List)
            {
                builder.AppendLine(userHenchman.HenchmanId + " " + userHenchman.Henchman.Name
                    + " R" + userHenchman.Henchman.Rank
                    + " Lv." + userHenchman.Level);
            }
            ListText.text = builder.ToString();
        }

        public int GetHenchmanRank()
        {
            // When a slot has both a Quest and a DynamicQuest, the Quest's rank is used.
            if (UserQuestSlot.Quest != null)
            {
                return UserQuestSlot.Quest.HenchmanRank;
            }
            if (UserQuestSlot.DynamicQuest != null)
            {
                return UserQuestSlot.DynamicQuest.HenchmanRank;
            }
            return 0;
        }

        public int GetSelectGem()
        {
            return UserService.GetGeneralConfig("QuestSelectHenchmanGem");
        }

        public void OnSelectButtonClick(int henchmanId)
        {
            // Only a slot whose ActionType is "Active" can change henchman; otherwise the click
            // does nothing, not even the negative sound.
            if (UserQuestSlot == null || UserQuestSlot.ActionType != "Active")
            {
                return;
            }

            var userHenchman = List.FirstOrDefault(x => x.HenchmanId == henchmanId);
            // IsAvailable is checked again because List was built when the panel opened, and the
            // henchman may have become busy since.
            if (userHenchman == null || !userHenchman.IsAvailable)
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            if (!UserService.CanSpendCurrency("Gem", GetSelectGem()))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGem();
            UserService.SelectQuestSlotHenchman(UserQuestSlot, userHenchman);
            Close();

            // The quest panel is refreshed only while it is shown.
            if (ViewManager.QuestPanelView.gameObject.activeSelf)
            {
                ViewManager.QuestPanelView.UpdateInfo();
            }
        }
    }
}
