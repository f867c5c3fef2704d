/*
 * Shows one earned currency amount with its icon and source. On collect or close it closes the
 * panel first, then runs the stored callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class EarnCurrencyPanelView : BasePanelView
    {
        public Image CurrencyIcon;
        public Text CurrencyTypeText;
        public Text AmountText;
        public Text EarnTypeText;

        private Action _callback;

        // amount: callers pass int, long or float (StoreProduct.Amount); earnType: an EarnType value.
        public void Init(string currencyType, double amount, string earnType, Action callback = null)
        {
            _callback = callback;

            // The sprite name is icon_ plus the lowered type, so Coin gives icon_coin.
            CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + currencyType.ToLower());
            CurrencyTypeText.text = currencyType;
            // The cast truncates toward zero, so 12.7 shows as 12.
            AmountText.text = Converters.FloorNumberText((long)amount);
            EarnTypeText.text = earnType;

            RefreshLanguage();
        }

        public void OnCollectButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();

            if (_callback != null)
            {
                // Cleared before the call, so a second click runs nothing.
                var callback = _callback;
                _callback = null;
                callback();
            }
        }

        public override void OnCloseButtonClick()
        {
            OnCollectButtonClick();
        }
    }
}
