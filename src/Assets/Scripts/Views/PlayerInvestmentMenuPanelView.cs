/*
 * Lists the held investments as one text block and passes clicks on to other panels. Init draws it
 * and registers UpdateInfo with UpdateManager against the gameObject. Each UpdateInfo gets the
 * stock and resource totals from UserService through ref arguments, then writes one line per owned
 * investment. A click looks the id up among the owned investments before it opens the detail panel
 * in Sell mode.
 */
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The investment menu: the investments the player holds shares of (opening one opens its PlayerInvestmentPanelView
    // to sell), and the button to the market (BuyPlayerInvestmentPanelView).
    public class PlayerInvestmentMenuPanelView : BaseTogglePanelView
    {
        // "Stock <value> Resource <value>": what the held shares are worth at the current prices.
        public Text TotalValueText;
        // One line per held investment: "<InvestmentId> <name> <InvestmentType> x<units> <current price> <value>".
        public Text ListText;

        public void Init()
        {
            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            long stockValue = 0;
            long resourceValue = 0;
            // Both totals start at zero and are filled in by UpdatePlayerInvestmentValue.
            UserService.UpdatePlayerInvestmentValue(ref stockValue, ref resourceValue);
            TotalValueText.text = "Stock " + Converters.ShortenNumberText(stockValue) + " Resource " + Converters.ShortenNumberText(resourceValue);

            var builder = new StringBuilder();
            // ToList enumerates a copy of the owned list, not the live collection. Units are
            // ShareCount × UnitPerShare, and the value is price × units cast to long, which
            // truncates: 3 shares at 100 per share and a price of 2.505 give x300 and 751.
            foreach (var userPlayerInvestment in UserService.OwnedPlayerInvestmentList.ToList())
            {
                var playerInvestment = userPlayerInvestment.PlayerInvestment;
                builder.AppendLine(userPlayerInvestment.InvestmentId + " " + UserService.GetOtherText("PlayerInvestmentName", userPlayerInvestment.InvestmentId)
                    + " " + playerInvestment.InvestmentType
                    + " x" + Converters.ShortenNumberText(userPlayerInvestment.ShareCount * playerInvestment.UnitPerShare)
                    + " " + Converters.FloatText(userPlayerInvestment.CurrentPrice)
                    + " " + Converters.ShortenNumberText((long)(userPlayerInvestment.CurrentPrice * playerInvestment.UnitPerShare * userPlayerInvestment.ShareCount)));
            }
            ListText.text = builder.ToString();
        }

        public void OnInvestmentButtonClick(int investmentId)
        {
            var userPlayerInvestment = UserService.OwnedPlayerInvestmentList.FirstOrDefault(x => x.InvestmentId == investmentId);
            // An id that is not among the owned investments is ignored without a sound.
            if (userPlayerInvestment == null)
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            ViewManager.PlayerInvestmentPanelView.Show();
            // Show runs before Init; true makes the detail panel close once every share is sold.
            ViewManager.PlayerInvestmentPanelView.Init(userPlayerInvestment, PlayerInvestmentPanelView.InvestmentDetail.Sell, true);
        }

        public void OnBuyPlayerInvestmentButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            // Only while this tutorial step is running: end it and start the step for the buy-max
            // button.
            if (UserService.IsTutorialStarted("BuyPlayerInvestmentButton"))
            {
                UserService.CheckFinishTutorial("BuyPlayerInvestmentButton");
                UserService.CheckStartTutorial("PlayerInvestmentBuyMaxButton");
            }

            ViewManager.BuyPlayerInvestmentPanelView.Show();
            ViewManager.BuyPlayerInvestmentPanelView.Init();
        }
    }
}
