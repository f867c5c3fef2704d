/*
 * One row of the investment purchase list, bound to a single UserPlayerInvestment. Init sets the
 * art that depends only on the investment definition, then calls Resubscribe. Resubscribe attaches
 * handlers for refresh time, price, share count and unlock state, and runs each handler once.
 * Price and share changes feed UpdateButtonBackground, which recomputes whether the buy-max and
 * unlock buttons are affordable. Clicks open the detail panel, buy as many shares as coins and the
 * share cap allow, or spend the unlock cost.
 */
#region

using System;
using ZALNOLOR.Business;
using ZALNOLOR.Databases;
using ZALNOLOR.Managers;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ZALNOLOR.Views
{
    public class BuyPlayerInvestmentElementView : BaseView
    {
        public Image InvestmentIcon, InvestmentTypeBg, InvestmentTypeBar;

        public Text InvestmentNameText, CurrentPriceText, RefreshTimeText, ShareCountText;

        public Button BuyButton;

        public Text BuyText, BuyCostText;

        public Image BuyBackground;

        public GameObject MaxLotBlock;

        public GameObject AvailableContainer;

        public Button UnlockButton;

        public Text UnlockText;

        public Image UnlockCostIcon;

        public Text UnlockCostText;

        public Image UnlockBackground;

        public UserPlayerInvestment UserPlayerInvestment { get; set; }

        /// <summary>
        /// Number of shares the buy-max button would purchase; UpdateButtonBackground recomputes it
        /// only while one share is affordable.
        /// </summary>
        int _allowLotCount;

        bool _canSpendBuy, _canSpendUnlock;

        public void Init(UserPlayerInvestment userPlayerInvestment)
        {
            UserPlayerInvestment = userPlayerInvestment;

            InvestmentIcon.sprite = ViewManager.IconAtlas.GetSprite(UserPlayerInvestment.PlayerInvestment.Icon);
            InvestmentIcon.SetNativeSize();
            // Sprite names are the lower-cased investment type plus a suffix, so a type "Tech"
            // reads "tech_frame" and "tech_menu_box_top_banner".
            InvestmentTypeBg.sprite =
                ViewManager.UIAtlas.GetSprite(UserPlayerInvestment.PlayerInvestment.InvestmentType.ToLower() +
                                              "_frame");
            InvestmentTypeBar.sprite =
                ViewManager.UIAtlas.GetSprite(UserPlayerInvestment.PlayerInvestment.InvestmentType.ToLower() +
                                              "_menu_box_top_banner");

            // The unlock icon follows the same scheme: currency "Gem" gives "icon_gem".
            UnlockCostIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + UserPlayerInvestment.PlayerInvestment.UnlockCurrencyType.ToLower());
            UnlockCostText.text =  Converters.ShortenNumberText(UserPlayerInvestment.PlayerInvestment.UnlockCurrencyAmount);

            Resubscribe();
        }

        /// <summary>
        /// Each call adds four more subscriptions to the disposables, so clear the existing ones
        /// before calling it again or every handler is registered twice.
        /// </summary>
        public void Resubscribe()
        {
            InvestmentNameText.text = UserService.GetOtherText("PlayerInvestmentName",
                UserPlayerInvestment.PlayerInvestment.PlayerInvestmentId);
            
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment,
                () => UserPlayerInvestment.RemainRefreshTime,
                OnRemainRefreshTimeChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment,
                () => UserPlayerInvestment.CurrentPrice,
                OnCurrentPriceChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment,
                () => UserPlayerInvestment.ShareCount, OnLotCountChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserPlayerInvestment,
                () => UserPlayerInvestment.Unlocked, OnUnlockedChanged));

            // Invoking the handlers directly fills the labels and buttons with the current values
            // without waiting for a property change.
            OnRemainRefreshTimeChanged();
            OnCurrentPriceChanged();
            OnLotCountChanged();
            OnUnlockedChanged();
        }

        public void OnRemainRefreshTimeChanged()
        {
            RefreshTimeText.text = Converters.UnitTimerText(UserPlayerInvestment.RemainRefreshTime, false, 1);
        }

        public void OnCurrentPriceChanged()
        {
            // Prices of 1000 or more are truncated to a long before shortening, so 1234.56 uses
            // 1234. Smaller prices keep their fraction through FloatText.
            CurrentPriceText.text = UserPlayerInvestment.CurrentPrice >= 1000
                ? Converters.ShortenNumberText((long)UserPlayerInvestment.CurrentPrice)
                : Converters.FloatText(UserPlayerInvestment.CurrentPrice);
            UpdateButtonBackground();
        }

        public void OnLotCountChanged()
        {
            // Shows units held rather than shares: 3 shares at 100 units per share displays 300.
            ShareCountText.text = Converters.ShortenNumberText(UserPlayerInvestment.ShareCount *
                                                               UserPlayerInvestment.PlayerInvestment.UnitPerShare);
            // The max-lot overlay appears once owned shares reach the cap from GetMaxShareCount.
            MaxLotBlock.gameObject.SetActive((UserPlayerInvestment.ShareCount >= UserService.GetMaxShareCount(UserPlayerInvestment.PlayerInvestment)));
            UpdateButtonBackground();
        }

        public void OnUnlockedChanged()
        {
            AvailableContainer.SetActive(UserPlayerInvestment.Unlocked);
            UnlockButton.gameObject.SetActive(!UserPlayerInvestment.Unlocked);
            BuyButton.gameObject.SetActive(UserPlayerInvestment.Unlocked);
            InvestmentIcon.color = UserPlayerInvestment.Unlocked
                ? Color.white
                : new Color(0.5f, 0.5f, 0.5f);
        }

        public void UpdateButtonBackground()
        {
            // Affordability is judged on a single share, whose cost is price times UnitPerShare,
            // truncated to a long.
            _canSpendBuy = UserService.CanSpendCurrency("Coin",
                (long)(UserPlayerInvestment.CurrentPrice * UserPlayerInvestment.PlayerInvestment.UnitPerShare));
            if (_canSpendBuy)
            {
                // The buy-max count is the smaller of the room left under the cap and the whole
                // shares the coins cover. Example: cap 10, owned 4, 5000 coins, 100 units at price
                // 12.5 gives 1250 per share, so min(6, 4) = 4 and the label shows 5000. At the cap
                // the count is 0 and so is the label.
                _allowLotCount =
                    (int)Math.Min(
                        UserService.GetMaxShareCount(UserPlayerInvestment.PlayerInvestment) -
                        UserPlayerInvestment.ShareCount,
                        UserService.UserData.UserCoin / (long)(UserPlayerInvestment.PlayerInvestment.UnitPerShare *
                                                               UserPlayerInvestment.CurrentPrice));
                BuyCostText.text = Converters.ShortenNumberText((long)(_allowLotCount *
                                                                UserPlayerInvestment.PlayerInvestment.UnitPerShare *
                                                                UserPlayerInvestment.CurrentPrice));
            }
            else
            {
                // When even one share is unaffordable, the label shows that single share's cost
                // beside a grey button.
                BuyCostText.text = Converters.ShortenNumberText((long)(UserPlayerInvestment.PlayerInvestment.UnitPerShare *
                                                                UserPlayerInvestment.CurrentPrice));
            }

            // Unaffordable captions are wrapped in a rich-text colour tag to dim them.
            BuyText.text = _canSpendBuy
                ? UserService.GetUIText("BuyMaxText")
                : "<color=#3c4663>" + UserService.GetUIText("BuyMaxText") + "</color>";
            BuyBackground.sprite = _canSpendBuy
                ? ViewManager.UIAtlas.GetSprite("button_blue")
                : ViewManager.UIAtlas.GetSprite("button_grey");

            // Reset first so the flag stays false once the investment is unlocked. The unlock
            // visuals are then left untouched, because OnUnlockedChanged has hidden that button.
            _canSpendUnlock = false;
            if (!UserPlayerInvestment.Unlocked)
            {
                _canSpendUnlock = UserService.CanSpendCurrency(UserPlayerInvestment.PlayerInvestment.UnlockCurrencyType,
                    UserPlayerInvestment.PlayerInvestment.UnlockCurrencyAmount);
                UnlockText.text = _canSpendUnlock
                    ? UserService.GetUIText("UnlockText")
                    : "<color=#3c4663>" + UserService.GetUIText("UnlockText") + "</color>";
                UnlockBackground.sprite = _canSpendUnlock
                    ? ViewManager.UIAtlas.GetSprite("button_blue")
                    : ViewManager.UIAtlas.GetSprite("button_grey");
            }
        }

        public void OnInvestmentButtonClick()
        {
            // Locked rows ignore the tap. An unlocked row shows the detail panel, then initialises
            // it in Buy mode.
            if (UserPlayerInvestment.Unlocked)
            {
                SoundManager.PlayButtonGeneral();
                ViewManager.PlayerInvestmentPanelView.Show();
                ViewManager.PlayerInvestmentPanelView.Init(UserPlayerInvestment, PlayerInvestmentPanelView.InvestmentDetail.Buy, false);
            }
        }

        public void OnBuyButtonClick()
        {
            // Affordability and the cap are rechecked here instead of trusting _canSpendBuy, which
            // this row recomputes only from its price and share handlers.
            if (UserService.CanSpendCurrency("Coin", (long)(UserPlayerInvestment.PlayerInvestment.UnitPerShare * UserPlayerInvestment.CurrentPrice)) && UserPlayerInvestment.ShareCount < UserService.GetMaxShareCount(UserPlayerInvestment.PlayerInvestment))
            {
                SoundManager.PlayButtonBuy();
                // Uses the same lot formula as UpdateButtonBackground, so on an unchanged balance
                // the purchase matches the amount shown on the button.
                var lot = (int)Math.Min(
                    UserService.GetMaxShareCount(UserPlayerInvestment.PlayerInvestment) -
                    UserPlayerInvestment.ShareCount,
                    UserService.UserData.UserCoin / (long)(UserPlayerInvestment.PlayerInvestment.UnitPerShare *
                                                           UserPlayerInvestment.CurrentPrice));
                UserService.BuyPlayerInvestment(UserPlayerInvestment, lot);
                // If the buy-max tutorial step is active, finishing it starts the step that asks
                // the player to close the buy panel.
                if (UserService.IsTutorialStarted("PlayerInvestmentBuyMaxButton"))
                {
                    UserService.CheckFinishTutorial("PlayerInvestmentBuyMaxButton");
                    UserService.CheckStartTutorial("CloseBuyPlayerInvestmentPanel");
                }
            }
        }

        public void OnUnlockButtonClick()
        {
            // If the unlock currency is short, nothing happens, not even a sound.
            if (UserService.CanSpendCurrency(UserPlayerInvestment.PlayerInvestment.UnlockCurrencyType,
                UserPlayerInvestment.PlayerInvestment.UnlockCurrencyAmount))
            {
                SoundManager.PlayButtonBuy();
                UserService.UnlockPlayerInvestment(UserPlayerInvestment);
            }
        }
    }
}
