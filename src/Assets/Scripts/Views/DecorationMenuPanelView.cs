/*
 * Lists the non-event decorations with price and state, and each decoration spot with what it
 * holds. UpdateInfo rebuilds both texts: once in Init, then as a job registered with UpdateManager
 * on this gameObject, and again right after a purchase. A buy click must pass CanBuy and then
 * CanSpendCurrency before BuyDecoration runs and the earn panel opens. A spot click opens the
 * switch menu for that spot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The screen of UserService.BuyDecoration(decoration, false): the decorations with their price and state, and
    // the office's decoration spots (opening one lists what can be placed there).
    public class DecorationMenuPanelView : BaseTogglePanelView
    {
        // One line per decoration: "<DecorationId> <name> <type> <price> <currency> <state>", the state being placed,
        // owned, for sale, salesman only, "quest <id>" (a quest to finish first) or "blueprint <n>/<needed>".
        public Text ListText;
        // One line per spot: "<DecorationType>: <DecorationId> <name>" or "<DecorationType>: -".
        public Text SpotListText;

        /// <summary>
        /// UpdateInfo lists only what is in here.
        /// </summary>
        public List<Decoration> List = new List<Decoration>();

        public void Init()
        {
            // The list is replaced rather than appended to, so calling Init again does not
            // duplicate entries.
            List = UserService.DecorationDict.Values
                .Where(x => !UserService.IsEventItem(x))
                .OrderBy(x => x.Sequence)
                .ToList();

            UpdateInfo();
            // The job keeps both texts in step with changes made elsewhere; how often it runs is
            // up to UpdateManager.
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            var builder = new StringBuilder();
            foreach (var decoration in List)
            {
                builder.AppendLine(decoration.DecorationId + " " + UserService.GetOtherText("DecorationName", decoration.DecorationId)
                    + " " + decoration.DecorationType
                    + " " + Converters.ShortenNumberText(decoration.CurrencyAmount) + " " + decoration.CurrencyType
                    + " " + GetStateText(decoration));
            }
            ListText.text = builder.ToString();

            builder = new StringBuilder();
            foreach (var userDecorationSpot in UserService.UserDecorationSpotList)
            {
                builder.AppendLine(userDecorationSpot.DecorationType + ": "
                    + (userDecorationSpot.DecorationId > 0
                        ? userDecorationSpot.DecorationId + " " + UserService.GetOtherText("DecorationName", userDecorationSpot.DecorationId)
                        : "-"));
            }
            SpotListText.text = builder.ToString();
        }

        public string GetStateText(Decoration decoration)
        {
            // The checks run in order and the first match wins. For example, a decoration with
            // PrerequisiteQuestId 12 not yet rewarded and RequireBlueprintCount 3 shows "quest
            // 12", not its blueprint count.
            var userDecoration = UserService.GetUserDecoration(decoration.DecorationId);
            if (userDecoration != null && userDecoration.IsOwned)
            {
                var userDecorationSpot = UserService.GetUserDecorationSpot(decoration.DecorationType);
                // An owned decoration counts as placed only when the spot for its type holds this
                // very id.
                return userDecorationSpot != null && userDecorationSpot.DecorationId == decoration.DecorationId ? "placed" : "owned";
            }
            if (decoration.SalesmanOnly)
            {
                return "salesman only";
            }
            if (decoration.PrerequisiteQuestId > 0 && !UserService.IsQuestRewarded(decoration.PrerequisiteQuestId))
            {
                return "quest " + decoration.PrerequisiteQuestId;
            }
            if (decoration.RequireBlueprintCount > 0 && !UserService.HasEnoughBlueprintCount(decoration.DecorationId))
            {
                // With no user record the count reads 0, e.g. "blueprint 0/3".
                return "blueprint " + (userDecoration != null ? userDecoration.BlueprintCount : 0) + "/" + decoration.RequireBlueprintCount;
            }
            return "for sale";
        }

        // For sale from the menu: not owned, not the salesman's only, its quest done and its blueprints collected.
        public bool CanBuy(Decoration decoration)
        {
            var userDecoration = UserService.GetUserDecoration(decoration.DecorationId);
            // This requires a UserDecoration record to exist, which GetStateText does not. It also
            // rejects event items, since an id passed to OnBuyButtonClick is not limited to List.
            return userDecoration != null
                && !userDecoration.IsOwned
                && !decoration.SalesmanOnly
                && !UserService.IsEventItem(decoration)
                && (decoration.PrerequisiteQuestId == 0 || UserService.IsQuestRewarded(decoration.PrerequisiteQuestId))
                && (decoration.RequireBlueprintCount == 0 || UserService.HasEnoughBlueprintCount(decoration.DecorationId));
        }

        public void OnBuyButtonClick(int decorationId)
        {
            var decoration = UserService.GetDecoration(decorationId);
            // An unknown id or a decoration that cannot be bought gets the negative sound and
            // nothing else.
            if (decoration == null || !CanBuy(decoration))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            // Affordability is checked separately, after eligibility, with the same negative
            // sound.
            if (!UserService.CanSpendCurrency(decoration.CurrencyType, decoration.CurrencyAmount))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonBuy();
            UserService.BuyDecoration(decoration, false);

            // The earn panel is shown first and then filled with the bought decoration.
            ViewManager.EarnDecorationPanelView.Show();
            ViewManager.EarnDecorationPanelView.Init(decoration);

            // Redrawn at once, so the state reads "owned" without waiting for the update job.
            UpdateInfo();
        }

        // Lists the owned decorations that can go on the spot of that type.
        public void OnSpotButtonClick(string decorationType)
        {
            var userDecorationSpot = UserService.GetUserDecorationSpot(decorationType);
            // An unknown type returns silently, without a button sound.
            if (userDecorationSpot == null)
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            ViewManager.SwitchDecorationMenuPanelView.Show();
            ViewManager.SwitchDecorationMenuPanelView.Init(userDecorationSpot);
        }

        public void OnEventButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.EventPanelView.Show();
            ViewManager.EventPanelView.Init();
        }
    }
}
