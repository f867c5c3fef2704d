using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The menu bar under the office: each button opens its menu panel (ViewManager.ToggleShow) or, when that panel
    // is the one open, closes it; the button of the open panel is lit.
    public class MenuButtonView : BaseView
    {
        public GameObject PlayerSkillHighlight;
        public GameObject HenchmanHighlight;
        public GameObject PlayerInvestmentHighlight;
        public GameObject DecorationHighlight;
        public GameObject StoreHighlight;

        public void Init()
        {
            ToggleHighlight(ViewManager.GetCurrentTogglePanel());
            RefreshLanguage();
        }

        // Lights the button of the given panel; with null, none is lit.
        public void ToggleHighlight(BaseTogglePanelView togglePanel = null)
        {
            PlayerSkillHighlight.SetActive(togglePanel != null && togglePanel == ViewManager.PlayerSkillMenuPanelView);
            HenchmanHighlight.SetActive(togglePanel != null && togglePanel == ViewManager.HenchmanMenuPanelView);
            PlayerInvestmentHighlight.SetActive(togglePanel != null && togglePanel == ViewManager.PlayerInvestmentMenuPanelView);
            DecorationHighlight.SetActive(togglePanel != null && togglePanel == ViewManager.DecorationMenuPanelView);
            StoreHighlight.SetActive(togglePanel != null && togglePanel == ViewManager.StorePanelView);

            // The buff text moves up while a menu panel is open.
            ViewManager.HUDView.UpdateBuffTextPosition(togglePanel != null);
        }

        public void OnPlayerSkillButtonClick()
        {
            if (Toggle(ViewManager.PlayerSkillMenuPanelView))
            {
                ViewManager.PlayerSkillMenuPanelView.Init();
            }
        }

        public void OnHenchmanButtonClick()
        {
            if (Toggle(ViewManager.HenchmanMenuPanelView))
            {
                ViewManager.HenchmanMenuPanelView.Init();

                if (UserService.IsTutorialStarted("HenchmanMenuButton"))
                {
                    UserService.CheckFinishTutorial("HenchmanMenuButton");
                    UserService.CheckStartTutorial("HireHenchmanButton");
                }
            }
        }

        public void OnPlayerInvestmentButtonClick()
        {
            if (Toggle(ViewManager.PlayerInvestmentMenuPanelView))
            {
                ViewManager.PlayerInvestmentMenuPanelView.Init();

                if (UserService.IsTutorialStarted("PlayerInvestmentMenuButton"))
                {
                    UserService.CheckFinishTutorial("PlayerInvestmentMenuButton");
                    UserService.CheckStartTutorial("BuyPlayerInvestmentButton");
                }
            }
        }

        public void OnDecorationButtonClick()
        {
            if (Toggle(ViewManager.DecorationMenuPanelView))
            {
                ViewManager.DecorationMenuPanelView.Init();
            }
        }

        public void OnStoreButtonClick()
        {
            if (Toggle(ViewManager.StorePanelView))
            {
                ViewManager.StorePanelView.Init();
            }
        }

        // Opens the panel (answers true), or closes it when it is the one open (answers false).
        private bool Toggle(BaseTogglePanelView togglePanel)
        {
            SoundManager.PlayButtonGeneral();

            if (ViewManager.ToggleShow(togglePanel))
            {
                ToggleHighlight(togglePanel);
                return true;
            }

            ViewManager.ToggleClose(togglePanel);
            ToggleHighlight();
            return false;
        }
    }
}
