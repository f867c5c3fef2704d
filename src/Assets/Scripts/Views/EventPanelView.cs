/*
 * Shows the active server event and runs its gacha and bonus claim. Init clears EventData and,
 * when a ServerEventService is registered, asks it for the active events; OnActiveEventInfo keeps
 * the first one that UserService knows and redraws. UpdateInfo builds every text from EventData
 * and UserService, and it runs right away, as an UpdateManager job, and after each button action.
 * Both buttons check the cost or eligibility first, then call UserService, then open a result
 * panel with Show before Init.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melsatra;
using Melsatra.EventService;
using ZALNOLOR.Business;
using ZALNOLOR.Services;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The active server event (ServerEventService.GetActiveEventInfo): its gacha, paid in Phase Tokens
    // (UserService.GachaEventItem), and its bonus henchman once every other item is owned (CollectEventBonusItem).
    public class EventPanelView : BasePanelView
    {
        // "<EventId> <name>"; empty when no event runs.
        public Text EventNameText;
        // The player's Phase Tokens.
        public Text PhaseTokenText;
        // A pull's price: "<amount> PhaseToken".
        public Text PriceText;
        // One line per item: "<EventItemId> <Henchman|Decoration> <ReferenceId> <name> <rarity> <owned|->".
        public Text ItemListText;
        // The bonus: "<HenchmanId> <name> <collected|ready|->".
        public Text BonusText;

        public EventData EventData { get; set; }

        public void Init()
        {
            // Clearing EventData first means a reopened panel shows no event from an earlier call
            // until OnActiveEventInfo sets one.
            EventData = null;

            ServerEventService serverEventService = null;
            // When no ServerEventService is registered, TryResolve leaves it null, and the panel
            // stays without an event.
            SC.TryResolve<ServerEventService>(out serverEventService);
            if (serverEventService != null)
            {
                // The answer comes back through OnActiveEventInfo, which sets EventData and
                // redraws.
                serverEventService.GetActiveEventInfo(OnActiveEventInfo, false);
            }

            UpdateInfo();
            // The job is registered under this gameObject, so the token count and owned marks keep
            // following UserService while the panel exists.
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void OnActiveEventInfo(List<ServerEventInfo> serverEventInfoList)
        {
            // Keeps the first listed event that has EventData. For events [A, B], where
            // GetEventData(A) is null and B is known, the result is B. A null list, an empty list
            // or one with no known event gives null.
            EventData = serverEventInfoList == null
                ? null
                : serverEventInfoList.Select(x => UserService.GetEventData(x.EventId)).FirstOrDefault(x => x != null);
            UpdateInfo();
        }

        public void UpdateInfo()
        {
            // The token count and the price are drawn even when there is no event; only the event
            // texts are cleared below.
            PhaseTokenText.text = Converters.FloorNumberText(UserService.UserData.UserPhaseToken);
            PriceText.text = Converters.ShortenNumberText(GetGachaPrice()) + " PhaseToken";

            if (EventData == null)
            {
                EventNameText.text = string.Empty;
                ItemListText.text = string.Empty;
                BonusText.text = string.Empty;
                return;
            }

            EventNameText.text = EventData.EventId + " " + UserService.GetOtherText("EventName", EventData.EventId);

            var builder = new StringBuilder();
            // Items of rarity "Bonus" are left out here, because BonusText shows them on their own
            // line.
            foreach (var eventItem in EventData.EventItemList.Where(x => x.Rarity != "Bonus"))
            {
                builder.AppendLine(eventItem.EventItemId + " " + eventItem.EventItemType + " " + eventItem.ReferenceId
                    + " " + GetItemName(eventItem) + " " + eventItem.Rarity
                    + " " + (IsItemOwned(eventItem) ? "owned" : "-"));
            }
            ItemListText.text = builder.ToString();

            var bonusItem = GetBonusItem();
            if (bonusItem == null)
            {
                BonusText.text = string.Empty;
            }
            else
            {
                var userEvent = UserService.GetUserEvent(EventData.EventId);
                BonusText.text = bonusItem.ReferenceId + " " + GetItemName(bonusItem) + " "
                    + (userEvent != null && userEvent.BonusCollected ? "collected" : UserService.CanCollectEventBonusItem(EventData) ? "ready" : "-");
            }
        }

        public int GetGachaPrice()
        {
            // One config value prices every pull, whatever the event.
            return UserService.GetGeneralConfig("GachaPhaseTokenAmount");
        }

        public EventItem GetBonusItem()
        {
            // Gives the first item of rarity "Bonus". It is null when there is no event or no
            // bonus item, and both buttons and UpdateInfo depend on that null.
            return EventData == null ? null : EventData.EventItemList.FirstOrDefault(x => x.Rarity == "Bonus");
        }

        public string GetItemName(EventItem eventItem)
        {
            // Any type other than "Henchman" is looked up as a decoration name.
            if (eventItem.EventItemType == "Henchman")
            {
                var henchman = UserService.GetHenchman(eventItem.ReferenceId);
                // A henchman id unknown to UserService shows as an empty name rather than failing.
                return henchman != null ? henchman.Name : string.Empty;
            }
            return UserService.GetOtherText("DecorationName", eventItem.ReferenceId);
        }

        public bool IsItemOwned(EventItem eventItem)
        {
            if (eventItem.EventItemType == "Henchman")
            {
                return UserService.IsHenchmanOwned(eventItem.ReferenceId);
            }
            // A decoration counts as owned only when a user record exists and its IsOwned flag is
            // set.
            var userDecoration = UserService.GetUserDecoration(eventItem.ReferenceId);
            return userDecoration != null && userDecoration.IsOwned;
        }

        public void OnGachaButtonClick()
        {
            if (EventData == null)
            {
                return;
            }

            // When the player cannot pay, the negative sound plays and nothing is pulled.
            if (!UserService.CanSpendPhaseToken(GetGachaPrice()))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonBuy();

            // The owned count before the pull is compared with the count after it, to tell a new
            // henchman from a duplicate.
            var ownedCount = UserService.UserHenchmanDict.Values.Count(x => x.IsOwned);
            UserHenchman userHenchman = null;
            UserDecoration userDecoration = null;
            var duplicateEventItem = false;
            // GachaEventItem fills the ref arguments: the henchman or decoration record won, and
            // whether the item was a duplicate.
            var eventItem = UserService.GachaEventItem(EventData, ref userHenchman, ref userDecoration, ref duplicateEventItem);
            // With no item won, no result panel opens.
            if (eventItem == null)
            {
                return;
            }

            if (eventItem.EventItemType == "Decoration" && userDecoration != null)
            {
                ViewManager.EventDecorationDetailPanelView.Show();
                ViewManager.EventDecorationDetailPanelView.Init(userDecoration.Decoration, duplicateEventItem);
            }
            else if (eventItem.EventItemType == "Henchman" && userHenchman != null)
            {
                var currencyType = string.Empty;
                var currencyAmount = 0;
                // Compensation is asked for only on a duplicate; otherwise the type stays empty
                // and the amount 0 for EarnHenchmanPanelView.
                if (duplicateEventItem)
                {
                    UserService.GachaEventItemCompensation(ref currencyType, ref currencyAmount);
                }
                // With 5 owned before and 6 after, isNew is true. A duplicate leaves 5, so it is
                // false.
                var isNew = UserService.UserHenchmanDict.Values.Count(x => x.IsOwned) > ownedCount;
                ViewManager.EarnHenchmanPanelView.Show();
                ViewManager.EarnHenchmanPanelView.Init(userHenchman, isNew, currencyType, currencyAmount);
            }

            UpdateInfo();
        }

        public void OnBonusButtonClick()
        {
            var bonusItem = GetBonusItem();
            // Fails with the negative sound when the event has no bonus item or UserService says
            // it cannot be collected yet.
            if (bonusItem == null || !UserService.CanCollectEventBonusItem(EventData))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            var userHenchman = UserService.GetUserHenchman(bonusItem.ReferenceId);
            // A bonus henchman missing from the user's records ends the click silently, after the
            // checks above have passed.
            if (userHenchman == null)
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            // isNew is read before CollectEventBonusItem, so it reflects ownership from before the
            // collect.
            var isNew = !userHenchman.IsOwned;
            UserService.CollectEventBonusItem(EventData);

            ViewManager.EarnHenchmanPanelView.Show();
            ViewManager.EarnHenchmanPanelView.Init(userHenchman, isNew);

            UpdateInfo();
        }
    }
}
