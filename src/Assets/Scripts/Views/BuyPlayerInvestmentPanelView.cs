/*
 * Lists every player investment twice: as an element view in a grid, and as plain text in
 * ListText, which UpdateInfo rebuilds on each update job. The elements are made once, on the first
 * Init, sorted by investment type and then by unlock cost. Later Inits resubscribe them, since
 * Close clears their subscriptions. The id-taking handlers find the matching element and pass the
 * click on, so an unknown id does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The market: every investment through a BuyPlayerInvestmentElementView (unlock, buy max, details). The
    // handlers taking an investment id do what that investment's element does.
    public class BuyPlayerInvestmentPanelView : BasePanelView
    {
        public LayoutGroup BuyPlayerInvestmentElementGrid;
        public GameObject BuyPlayerInvestmentElementPrefab;
        // One line per investment: "<InvestmentId> <name> <InvestmentType> <current price> x<units>/<max units>",
        // or "... locked <cost> <currency>".
        public Text ListText;

        /// <summary>
        /// Public, and replaced whole on the first Init. Its order is the display order of both the
        /// grid and ListText.
        /// </summary>
        public List<BuyPlayerInvestmentElementView> List = new List<BuyPlayerInvestmentElementView>();

        private bool _inited;

        public void Init()
        {
            if (!_inited)
            {
                _inited = true;

                // For example, two investments of one type that unlock at 100 and 500 appear in
                // that order, whatever their ids.
                List = UserService.UserPlayerInvestmentList
                    .OrderBy(x => x.PlayerInvestment.InvestmentType)
                    .ThenBy(x => x.PlayerInvestment.UnlockCurrencyAmount)
                    .Select(x => CreateElementView(x))
                    .ToList();
            }
            else
            {
                foreach (var elementView in List)
                {
                    elementView.Resubscribe();
                }
            }

            // Filled at once, so the text is right before the first update job runs.
            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public BuyPlayerInvestmentElementView CreateElementView(UserPlayerInvestment userPlayerInvestment)
        {
            var elementGo = Instantiate(BuyPlayerInvestmentElementPrefab);
            elementGo.transform.SetParent(BuyPlayerInvestmentElementGrid.transform);
            // SetParent keeps the world scale, so the scale is set back to one under the grid.
            elementGo.transform.localScale = Vector3.one;

            var elementView = elementGo.GetComponent<BuyPlayerInvestmentElementView>();

            elementView.Init(userPlayerInvestment);

            return elementView;
        }

        public void UpdateInfo()
        {
            var builder = new StringBuilder();
            foreach (var elementView in List)
            {
                // Each element also redraws its button background here, on every update.
                elementView.UpdateButtonBackground();
                var userPlayerInvestment = elementView.UserPlayerInvestment;
                var playerInvestment = userPlayerInvestment.PlayerInvestment;
                var text = userPlayerInvestment.InvestmentId + " " + UserService.GetOtherText("PlayerInvestmentName", userPlayerInvestment.InvestmentId)
                    + " " + playerInvestment.InvestmentType
                    + " " + Converters.FloatText(userPlayerInvestment.CurrentPrice);
                if (userPlayerInvestment.Unlocked)
                {
                    // Counts are shares times UnitPerShare. For example, 3 shares of 10 units with
                    // a maximum of 150 shares gives "x30/1.5K".
                    text += " x" + Converters.ShortenNumberText(userPlayerInvestment.ShareCount * playerInvestment.UnitPerShare)
                        + "/" + Converters.ShortenNumberText(UserService.GetMaxShareCount(playerInvestment) * playerInvestment.UnitPerShare);
                }
                else
                {
                    text += " locked " + Converters.ShortenNumberText(playerInvestment.UnlockCurrencyAmount) + " " + playerInvestment.UnlockCurrencyType;
                }
                builder.AppendLine(text);
            }
            ListText.text = builder.ToString();
        }

        public BuyPlayerInvestmentElementView GetElementView(int investmentId)
        {
            // Returns the first element whose investment has this id, or null.
            return List.FirstOrDefault(x => x.UserPlayerInvestment.InvestmentId == investmentId);
        }

        public void OnUnlockButtonClick(int investmentId)
        {
            var elementView = GetElementView(investmentId);
            if (elementView != null)
            {
                elementView.OnUnlockButtonClick();
            }
        }

        public void OnBuyButtonClick(int investmentId)
        {
            var elementView = GetElementView(investmentId);
            if (elementView != null)
            {
                elementView.OnBuyButtonClick();
            }
        }

        public void OnInvestmentButtonClick(int investmentId)
        {
            var elementView = GetElementView(investmentId);
            if (elementView != null)
            {
                elementView.OnInvestmentButtonClick();
            }
        }

        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();

            // Runs only while that tutorial step is active. Finishing it starts the
            // "StartQuestDialog" step next.
            if (UserService.IsTutorialStarted("CloseBuyPlayerInvestmentPanel"))
            {
                UserService.CheckFinishTutorial("CloseBuyPlayerInvestmentPanel");
                UserService.CheckStartTutorial("StartQuestDialog");
            }
        }

        // Base.

        public override void Close(bool dispose = true)
        {
            // Element subscriptions are cleared before the base close. A later Init resubscribes
            // them instead of making new elements.
            foreach (var elementView in List)
            {
                elementView.ClearDisposables();
            }

            base.Close(dispose);
        }

        public override void RefreshLanguage()
        {
            // Elements first, then the panel's own texts.
            foreach (var elementView in List)
            {
                elementView.RefreshLanguage();
            }

            base.RefreshLanguage();
        }
    }
}
