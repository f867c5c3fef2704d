using Melsatra;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // One investment in detail: its price, the shares held and what they are worth; its sell handler is the screen
    // of UserService.SellPlayerInvestment.
    public class PlayerInvestmentPanelView : BasePanelView
    {
        // Where the panel was opened from: the market (a BuyPlayerInvestmentElementView) or the held investments
        // (PlayerInvestmentMenuPanelView).
        public enum InvestmentDetail
        {
            Buy,
            Sell
        }

        public Text InvestmentNameText;
        public Text CurrentPriceText;
        // "<units> / <max units>".
        public Text ShareCountText;
        // The average price paid.
        public Text BuyPriceText;
        // What the held shares are worth at the current price.
        public Text ValueText;
        public Text RefreshTimeText;

        public UserPlayerInvestment UserPlayerInvestment { get; set; }
        public InvestmentDetail Detail { get; set; }

        // True: the panel closes once every share is sold (the investment leaves the held list).
        private bool _closeWhenSoldOut;

        public void Init(UserPlayerInvestment userPlayerInvestment, InvestmentDetail investmentDetail, bool closeWhenSoldOut)
        {
            ClearDisposables();

            UserPlayerInvestment = userPlayerInvestment;
            Detail = investmentDetail;
            _closeWhenSoldOut = closeWhenSoldOut;

            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment, () => UserPlayerInvestment.CurrentPrice, UpdateInfo));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment, () => UserPlayerInvestment.ShareCount, UpdateInfo));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment, () => UserPlayerInvestment.RemainRefreshTime, UpdateInfo));

            UpdateInfo();
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            var playerInvestment = UserPlayerInvestment.PlayerInvestment;

            InvestmentNameText.text = UserService.GetOtherText("PlayerInvestmentName", playerInvestment.PlayerInvestmentId);
            CurrentPriceText.text = UserPlayerInvestment.CurrentPrice >= 1000
                ? Converters.ShortenNumberText((long)UserPlayerInvestment.CurrentPrice)
                : Converters.FloatText(UserPlayerInvestment.CurrentPrice);
            ShareCountText.text = Converters.ShortenNumberText(UserPlayerInvestment.ShareCount * playerInvestment.UnitPerShare)
                + " / " + Converters.ShortenNumberText(UserService.GetMaxShareCount(playerInvestment) * playerInvestment.UnitPerShare);
            BuyPriceText.text = Converters.FloatText(UserPlayerInvestment.BuyPrice);
            ValueText.text = Converters.ShortenNumberText((long)(UserPlayerInvestment.CurrentPrice * playerInvestment.UnitPerShare * UserPlayerInvestment.ShareCount));
            RefreshTimeText.text = Converters.UnitTimerText(UserPlayerInvestment.RemainRefreshTime, false, 1);
        }

        // Sells every share held at the current price.
        public void OnSellButtonClick()
        {
            if (UserPlayerInvestment == null || UserPlayerInvestment.ShareCount <= 0)
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonSell();
            UserService.SellPlayerInvestment(UserPlayerInvestment, UserPlayerInvestment.ShareCount);
            UpdateInfo();

            if (UserPlayerInvestment.ShareCount == 0 && _closeWhenSoldOut)
            {
                Close();
            }
        }

        // The config-test tools act on the investment open here.
        public void OnConfigTestChangePatternClick(int pattern)
        {
            UserService.ConfigTest_ChangePattern(UserPlayerInvestment, pattern, 0);
        }

        public void OnConfigTestRefreshPriceClick()
        {
            UserService.ConfigTest_RefreshPrice(UserPlayerInvestment);
        }

        public void OnConfigTestGenerateFileClick(int refreshCount)
        {
            UserService.ConfigTest_GenerateFile(UserPlayerInvestment, refreshCount);
        }
    }
}
