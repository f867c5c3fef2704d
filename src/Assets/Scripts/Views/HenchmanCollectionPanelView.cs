/*
 * Draws the coin-hire screen and runs a coin hire. UpdateInfo rebuilds the price, the owned count
 * and the full henchman list from UserService, and it runs through an UpdateManager job and after
 * each hire. A hire checks the coin price, calls GachaHenchman, compares owned counts to tell a
 * new henchman, moves the tutorial on and opens EarnHenchmanPanelView.
 */
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The screen of UserService.GachaHenchman (coin hire): the next hire's price and the henchmen collected so far.
    public class HenchmanCollectionPanelView : BasePanelView
    {
        // "<price> Coin", from coin_gacha_config by the number of coin hires.
        public Text PriceText;
        // "<owned> / <all>".
        public Text OwnedCountText;
        // One line per henchman: "<HenchmanId> <name> R<rank> <owned|->".
        public Text CollectionText;

        public void Init()
        {
            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            PriceText.text = Converters.ShortenNumberText(GetGachaPrice()) + " Coin";

            // Sorted by rank, then by id within a rank. Every henchman is listed, owned or not.
            var userHenchmanList = UserService.UserHenchmanDict.Values
                .OrderBy(x => x.Henchman.Rank)
                .ThenBy(x => x.HenchmanId)
                .ToList();
            // For 12 henchmen with 4 owned, this shows "4 / 12".
            OwnedCountText.text = userHenchmanList.Count(x => x.IsOwned) + " / " + userHenchmanList.Count;

            var builder = new StringBuilder();
            foreach (var userHenchman in userHenchmanList)
            {
                builder.AppendLine(userHenchman.HenchmanId + " " + userHenchman.Henchman.Name
                    + " R" + userHenchman.Henchman.Rank
                    + " " + (userHenchman.IsOwned ? "owned" : "-"));
            }
            CollectionText.text = builder.ToString();
        }

        public long GetGachaPrice()
        {
            return UserService.GetCurrentCoinGachaConfig().GachaCoin;
        }

        public void OnGachaCoinButtonClick()
        {
            var price = GetGachaPrice();
            // When the coins do not cover the price, the negative sound plays and no hire happens.
            if (!UserService.CanSpendCurrency("Coin", price))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonBuy();

            // As in the event gacha, the owned count is taken before the hire, so that a rise
            // afterwards marks the henchman as new.
            var ownedCount = UserService.UserHenchmanDict.Values.Count(x => x.IsOwned);
            var rewardCurrencyType = string.Empty;
            var rewardCurrencyAmount = 0;
            // GachaHenchman fills the reward currency type and amount, which are handed on
            // unchanged to EarnHenchmanPanelView.
            var userHenchman = UserService.GachaHenchman("Coin", price, ref rewardCurrencyType, ref rewardCurrencyAmount);
            var isNew = UserService.UserHenchmanDict.Values.Count(x => x.IsOwned) > ownedCount;

            // The tutorial step of this button ends here and the next one points at closing the
            // panel.
            if (UserService.IsTutorialStarted("GachaCoinButton"))
            {
                UserService.CheckFinishTutorial("GachaCoinButton");
                UserService.CheckStartTutorial("CloseHenchmanCollectionPanel");
            }

            // With no henchman returned, no result panel opens, but the tutorial step above has
            // still advanced.
            if (userHenchman != null)
            {
                ViewManager.EarnHenchmanPanelView.Show();
                ViewManager.EarnHenchmanPanelView.Init(userHenchman, isNew, rewardCurrencyType, rewardCurrencyAmount);
            }

            UpdateInfo();
        }

        public override void OnCloseButtonClick()
        {
            // The panel closes first, then the close step of the tutorial finishes if it is
            // running.
            base.OnCloseButtonClick();

            if (UserService.IsTutorialStarted("CloseHenchmanCollectionPanel"))
            {
                UserService.CheckFinishTutorial("CloseHenchmanCollectionPanel");
            }
        }
    }
}
