/*
 * Store screen. It lists every non-bundle product that UserService allows it to show, sorted by
 * Order, and buys products either through the IAP service or with gems. Init draws the list and
 * registers UpdateProductList as an update job for this gameObject. BuyStoreProduct is also the
 * path StoreProductBundlePanelView uses for bundles.
 */
using System.Linq;
using Melsatra;
using ZALNOLOR.Business;
using ZALNOLOR.Services;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class StorePanelView : BaseTogglePanelView
    {
        // One line per product that can be bought: "<StoreProductId> <name>: <what> - <price>".
        public Text ProductListText;

        // Set while a purchase waits for the billing's answer; HUDView.InitIAP clears it in both branches.
        public bool IsPurchasing;

        public void Init()
        {
            UpdateProductList();
            UpdateManager.AddUpdateJob(gameObject, UpdateProductList);
            RefreshLanguage();
        }

        public void UpdateProductList()
        {
            // Bundles never appear in this list, and a product that CanShowStoreProduct rejects
            // drops out at the next rebuild.
            ProductListText.text = string.Join("\n", UserService.StoreProductList
                .Where(x => x.ProductType != ProductType.Bundle && UserService.CanShowStoreProduct(x.StoreProductId))
                .OrderBy(x => x.Order)
                .Select(x => GetStoreProductText(x)));
        }

        public void OnBuyButtonClick(int storeProductId)
        {
            BuyStoreProduct(storeProductId);
        }

        public void OnRestoreButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            IAPService iapService = null;
            // TryResolve leaves iapService null when no IAP service is registered, and restore
            // then does nothing.
            SC.TryResolve<IAPService>(out iapService);
            if (iapService != null)
            {
                iapService.Restore((success) =>
                {
                    // The result is only logged; restored items are not handled here.
                    Debug.Log("restore purchases: " + success);
                });
            }
        }

        // Buys a store product: with real money through the billing (HUDView.InitIAP credits it), or with gems at once.
        public void BuyStoreProduct(int storeProductId)
        {
            // While a billing request is open, every further purchase is ignored, gem purchases
            // included.
            if (IsPurchasing)
            {
                return;
            }

            var storeProduct = UserService.GetStoreProduct(storeProductId);
            // The CanShowStoreProduct check repeats the list filter, so an id for a hidden product
            // does nothing even if a button for it is still on screen.
            if (storeProduct == null || !UserService.CanShowStoreProduct(storeProductId))
            {
                return;
            }

            if (storeProduct.PurchaseType == PurchaseType.IAP)
            {
                IAPService iapService = null;
                SC.TryResolve<IAPService>(out iapService);
                // Without an IAP service the method returns before IsPurchasing is set, so later
                // purchases are not blocked.
                if (iapService == null)
                {
                    return;
                }

                SoundManager.PlayButtonBuy();
                // IsPurchasing is set before Purchase is called, so a result delivered during that
                // call clears the flag instead of being overwritten by it.
                IsPurchasing = true;
                iapService.Purchase(storeProduct.Sku);
            }
            else if (storeProduct.PurchaseType == PurchaseType.Gem)
            {
                // The cast drops any fraction, so a cost of 49.9 charges 49 gems.
                var cost = (long)storeProduct.PurchaseCost;
                if (!UserService.CanSpendCurrency(PurchaseType.Gem, cost))
                {
                    SoundManager.PlayButtonNegative();
                    return;
                }

                // Only CoinHold and RefreshSkill act here; any other product type bought with gems
                // spends nothing and plays no sound.
                switch (storeProduct.ProductType)
                {
                    case ProductType.CoinHold:
                        SoundManager.PlayButtonGem();
                        // The gems are spent first, then the effect is applied, and the same cost
                        // is recorded in the stats.
                        UserService.SpendCurrency(PurchaseType.Gem, cost);
                        UserService.AddUserBuff(storeProduct);
                        UserService.UpdateStatsAction(StatsAction.PowerOfHoldingGemSpent, cost);
                        break;
                    case ProductType.RefreshSkill:
                        SoundManager.PlayButtonGem();
                        UserService.SpendCurrency(PurchaseType.Gem, cost);
                        UserService.RefreshAllPlayerSkill();
                        UserService.UpdateStatsAction(StatsAction.SkillRefreshGemSpent, cost);
                        break;
                }
            }
        }

        public static string GetStoreProductText(StoreProduct storeProduct)
        {
            // A product with Amount and Duration of 0 or less shows only its id, name, type and
            // price. Gem prices lose any fraction, as in BuyStoreProduct, and every other purchase
            // type is shown as a dollar price.
            var text = storeProduct.StoreProductId + " " + storeProduct.Name + ": " + storeProduct.ProductType;
            if (storeProduct.Amount > 0)
            {
                text += " " + Converters.FloatText(storeProduct.Amount);
            }
            if (storeProduct.Duration > 0)
            {
                text += " " + Converters.TimerText(storeProduct.Duration);
            }
            if (storeProduct.PurchaseType == PurchaseType.Gem)
            {
                text += " - " + Converters.ShortenNumberText((long)storeProduct.PurchaseCost) + " Gem";
            }
            else
            {
                text += " - $" + Converters.FloatText(storeProduct.PurchaseCost);
            }
            return text;
        }
    }
}
