/*
 * Shows a salesman's offer of one decoration at a discounted price and lets the player buy or
 * refuse it. Init pauses the salesman and fills the dialog, name, image, price and discount
 * fields. It then registers UpdateButtonBackground with UpdateManager and runs it once. Close
 * lifts the pause, so each Init is meant to end in a Close. Buying spends the currency when the
 * discounted price is affordable; for gems it otherwise opens the currency store.
 */
using ZALNOLOR.Business;
using ZALNOLOR.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class SalesmanPanelView : BasePanelView
    {
        public Text DialogText;
        public Text DiscountText;
        public Image DecorationImage;
        public Text DecorationNameText;
        public Image DiscountCurrencyIcon;
        public Text DiscountCurrencyText;
        public Image BuyCurrencyIcon;
        public Text BuyText;
        public Image BuyBackground;
        public Text BuyCurrencyText;
        public GameObject RotateBg;

        public Decoration Decoration { get; set; }
        private bool _canSpendCoin;

        public void Init(Decoration decoration)
        {
            // Stays true until Close sets it back to false, whichever button closes the panel.
            UserService.UserSalesman.Paused = true;
            ViewManager.CharacterListView.ShowRenderSalesman();
            Decoration = decoration;
            DecorationNameText.text = UserService.GetOtherText("DecorationName", Decoration.DecorationId);
            switch (decoration.DecorationType)
            {
                case "BossSpot":
                    var sprite = ViewManager.DecorationAtlas.GetSprite(Decoration.Image);
                    // Boss spots may have no sprite under the plain image name; in that case the
                    // name with "_chair" appended is tried.
                    DecorationImage.sprite = sprite != null ? sprite : ViewManager.DecorationAtlas.GetSprite(Decoration.Image + "_chair");
                    break;
                default:
                    DecorationImage.sprite = ViewManager.DecorationAtlas.GetSprite(Decoration.Image);
                    break;
            }

            // Resizes the image's rect from the sprite so it fits a 38 by 38 box.
            DecorationImage.GetComponent<RectTransform>().SetSize( Converters.GetSpriteResize(DecorationImage.sprite, 38f,38f));


            DiscountCurrencyIcon.sprite =  BuyCurrencyIcon.sprite =ViewManager.UIAtlas.GetSprite("icon_" + decoration.CurrencyType.ToLower());
            // Both price labels show the discounted price, shortened for display.
            DiscountCurrencyText.text =  BuyCurrencyText.text =Converters.ShortenNumberText(UserService.GetDecorationDiscountPrice(Decoration));
            DialogText.text = UserService.GetOtherText("DecorationSalesmanDialog", Decoration.DecorationId);
            // Discount is read as the fraction of the price still paid: a value of 0.8 gives (1 -
            // 0.8) * 100 = 20%.
            DiscountText.text = Converters.FloatText((1f - UserService.UserSalesman.Discount) * 100f)  +  "%";
            InvokeCommitDatabase();
            UpdateManager.AddUpdateJob(gameObject, UpdateButtonBackground);
            UpdateButtonBackground();
            RefreshLanguage();
        }

        public void UpdateButtonBackground()
        {
            // Only coin offers are re-checked; for other currencies the label and background keep
            // their prefab look.
            if (Decoration.CurrencyType == "Coin")
            {
                _canSpendCoin = UserService.CanSpendCoin(UserService.GetDecorationDiscountPrice(Decoration));
                BuyText.text = _canSpendCoin ? UserService.GetUIText("BuyText") : "<color=#3c4663>" + UserService.GetUIText("BuyText") + "</color>";
                BuyBackground.sprite = _canSpendCoin ? ViewManager.UIAtlas.GetSprite("button_blue2") : ViewManager.UIAtlas.GetSprite("button_grey2");
            }
        }

        public void OnRejectButtonClick()
        {
            SoundManager.PlayButtonNegative();
            UserService.UpdateSalesmanAction("LeaveTransition");
            Close(true);
        }

        public void OnBuyButtonClick()
        {
            // If a coin price cannot be paid, nothing happens; only a gem shortfall opens the
            // store, passing it the discounted price.
            if (UserService.CanSpendCurrency(Decoration.CurrencyType, UserService.GetDecorationDiscountPrice(Decoration)))
            {
                SoundManager.PlayButtonBuy();
                // Close runs before BuyDecoration, so the salesman is already unpaused when the
                // purchase is made.
                Close(true);
                UserService.BuyDecoration(Decoration, true);
            }
            else if (Decoration.CurrencyType == "Gem" )
            {
                ViewManager.CurrencyStorePanelView.Show();
                ViewManager.CurrencyStorePanelView.Init(Decoration.CurrencyType, UserService.GetDecorationDiscountPrice(Decoration));
            }
        }

        public override void Close(bool dispose = true)
        {
            UserService.UserSalesman.Paused = false;
            ClearDisposables();
            base.Close(dispose);
        }

        public void Update()
        {
            // Turns the background by 0.5 degrees each frame, so its speed follows the frame rate.
            RotateBg.transform.localEulerAngles = new Vector3(0f,0f,RotateBg.transform.localEulerAngles.z - 0.5f);
        }
    }
}
