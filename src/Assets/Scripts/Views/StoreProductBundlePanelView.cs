/*
 * Shows one bundle offer: its name, dollar price, contents and a live countdown. Init clears
 * earlier subscriptions, fills the texts, then subscribes to the bundle's RemainTime so
 * OnRemainTimeChanged redraws the countdown on each change. Buying is passed to
 * StorePanelView.BuyStoreProduct, which applies its own checks.
 */
using System.Collections.Generic;
using Melsatra;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class StoreProductBundlePanelView : BasePanelView
    {
        public Text NameText;
        // One line per item of the bundle.
        public Text ContentText;
        public Text PriceText;
        public Text RemainTimeText;

        public UserStoreProductBundle UserStoreProductBundle { get; set; }

        public void Init(UserStoreProductBundle userStoreProductBundle)
        {
            // Clearing first lets Init run again for another bundle without the old bundle's
            // subscription still writing to RemainTimeText.
            ClearDisposables();
            UserStoreProductBundle = userStoreProductBundle;

            var storeProduct = UserStoreProductBundle.StoreProduct;
            NameText.text = storeProduct.Name;
            PriceText.text = "$" + Converters.FloatText(storeProduct.PurchaseCost);

            var lines = new List<string>();
            foreach (var storeProductBundle in UserService.GetStoreProductBundleList(UserStoreProductBundle.StoreProductId))
            {
                // Each bundle row is checked as a henchman, then a decoration, then a currency
                // amount, so a row with both ids set shows only the henchman.
                if (storeProductBundle.HenchmanId > 0)
                {
                    var userHenchman = UserService.GetUserHenchman(storeProductBundle.HenchmanId);
                    // A henchman id with no user record is shown as the bare number.
                    lines.Add("Henchman " + (userHenchman != null ? userHenchman.Henchman.Name : storeProductBundle.HenchmanId.ToString()));
                }
                else if (storeProductBundle.DecorationId > 0)
                {
                    lines.Add("Decoration " + UserService.GetOtherText("DecorationName", storeProductBundle.DecorationId));
                }
                else
                {
                    lines.Add(Converters.FloorNumberText(storeProductBundle.Amount) + " " + storeProductBundle.CurrencyType);
                }
            }
            ContentText.text = string.Join("\n", lines);

            // The subscription is kept in this view's disposables. OnRemainTimeChanged is called
            // once here so the countdown shows the current time straight away.
            AddDisposable(PropertyWeakSubscription.Subscribe<UserStoreProductBundle, int>(UserStoreProductBundle, () => UserStoreProductBundle.RemainTime, OnRemainTimeChanged));
            OnRemainTimeChanged();

            RefreshLanguage();
        }

        public void OnRemainTimeChanged()
        {
            RemainTimeText.text = Converters.UnitTimerText(UserStoreProductBundle.RemainTime, true, 2);
        }

        public void OnBuyButtonClick()
        {
            // A purchased or expired bundle (RemainTime 0 or less) cannot be bought, and the click
            // is ignored without a sound.
            if (UserStoreProductBundle == null || UserStoreProductBundle.Purchased || UserStoreProductBundle.RemainTime <= 0)
            {
                return;
            }

            ViewManager.StorePanelView.BuyStoreProduct(UserStoreProductBundle.StoreProductId);
        }
    }
}
