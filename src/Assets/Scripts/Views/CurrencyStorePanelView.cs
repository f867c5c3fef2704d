/*
 * Fills a panel that shows how much of one currency the player is missing, with that currency's
 * icon and a text list of its store packs. The packs are filtered by type and by
 * UserService.CanShowStoreProduct, then sorted by Order. A buy click goes straight to
 * StorePanelView.BuyStoreProduct.
 */
using System.Linq;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class CurrencyStorePanelView : BasePanelView
    {
        public Image CurrencyIcon;
        // What the player is short of: "<amount> <currency type>".
        public Text RequireText;
        // One line per pack of that currency: "<StoreProductId> <name>: <what> - <price>".
        public Text ProductListText;

        public void Init(string currencyType, long amount)
        {
            // The sprite name is built from the lowercased currency type, so "Gem" looks up
            // "icon_gem".
            CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + currencyType.ToLower());
            RequireText.text = Converters.ShortenNumberText(amount) + " " + currencyType;

            ProductListText.text = string.Join("\n", UserService.StoreProductList
                .Where(x => x.ProductType == currencyType && UserService.CanShowStoreProduct(x.StoreProductId))
                .OrderBy(x => x.Order)
                .Select(x => StorePanelView.GetStoreProductText(x)));

            RefreshLanguage();
        }

        /// <summary>
        /// This panel does no checks of its own before passing the id on.
        /// </summary>
        public void OnBuyButtonClick(int storeProductId)
        {
            ViewManager.StorePanelView.BuyStoreProduct(storeProductId);
        }
    }
}
