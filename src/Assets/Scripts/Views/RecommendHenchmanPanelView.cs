/*
 * Shows the advisor's recommended henchman with name, rank and gem price. Init pauses
 * UserService.UserRecommendHenchman and the overridden Close resumes it, so every way out of the
 * panel lets the advisor's timer run again: buying, rejecting, or an Init with no henchman.
 */
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The advisor's offer: buy the henchman he recommends for its RecommendGem gems (UserService.UnlockHenchman,
    // which also sends the advisor away), or let the advisor leave. His timer stops while it is open.
    public class RecommendHenchmanPanelView : BasePanelView
    {
        public Text HenchmanNameText;
        public Text RankText;
        // "<RecommendGem> Gem".
        public Text PriceText;

        public Henchman Henchman { get; set; }

        public void Init(Henchman henchman)
        {
            Henchman = henchman;
            // A null henchman closes the panel at once, before anything is paused or shown.
            if (Henchman == null)
            {
                Close();
                return;
            }

            UserService.UserRecommendHenchman.Paused = true;

            HenchmanNameText.text = Henchman.Name;
            RankText.text = "R" + Henchman.Rank;
            PriceText.text = Converters.ShortenNumberText(Henchman.RecommendGem) + " Gem";

            RefreshLanguage();
        }

        public void OnBuyButtonClick()
        {
            // The purchase is refused silently unless the advisor is still "Active".
            if (Henchman == null || UserService.UserRecommendHenchman.ActionType != "Active")
            {
                return;
            }

            var userHenchman = UserService.GetUserHenchman(Henchman.HenchmanId);
            // A henchman with no user record, or one already owned, cannot be bought.
            if (userHenchman == null || userHenchman.IsOwned)
            {
                return;
            }

            if (!UserService.CanSpendCurrency("Gem", Henchman.RecommendGem))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGem();
            // Closing comes before spending, so the advisor is already unpaused when
            // UnlockHenchman runs.
            Close();

            UserService.SpendCurrency("Gem", Henchman.RecommendGem);
            UserService.UpdateStatsAction("RecommendHenchmanGemCount", Henchman.RecommendGem);
            UserService.UnlockHenchman(userHenchman);

            // The reward panel is shown first and then filled with the newly owned henchman.
            ViewManager.EarnHenchmanPanelView.Show();
            ViewManager.EarnHenchmanPanelView.Init(userHenchman, true);
        }

        public void OnRejectButtonClick()
        {
            SoundManager.PlayButtonNegative();
            // Only an "Active" advisor is sent into "LeaveTransition"; in any other state the
            // panel just closes.
            if (UserService.UserRecommendHenchman.ActionType == "Active")
            {
                UserService.UpdateRecommendHenchmanAction("LeaveTransition");
            }
            Close();
        }

        public override void Close(bool dispose = true)
        {
            // The guard lets Close run even when UserRecommendHenchman is null.
            if (UserService.UserRecommendHenchman != null)
            {
                UserService.UserRecommendHenchman.Paused = false;
            }
            base.Close(dispose);
        }
    }
}
