/*
 * Holds the scene references for atlases, world views and UI panels, and orchestrates startup and
 * panel switching. Startup runs InitLoadingScreen, then Init, which schedules LoadOthers one
 * second later. LoadOthers builds characters, HUD, menus and tutorials, removes the loading screen
 * and, once user data is inited, the init panel, and routes returning players through the optional
 * Facebook flow before What's New. At most one toggle panel is open at a time, tracked by
 * _currentTogglePanel; other panels are closed by scanning the canvas. Sprite helpers build atlas
 * sprite names from henchman data.
 */
using UnityEngine;
using UnityEngine.UI;

using Melsatra;
using ZALNOLOR.Views;
using ZALNOLOR.Business;
using ZALNOLOR.Services;

namespace ZALNOLOR.Managers
{
    public class ViewManager : MonoBehaviour
    {
        UserService _UserService;
        public UserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    _UserService = Melsatra.SC.Resolve<UserService>();
                }
                return _UserService;
            }
        }

        Services.ZALNOLORFacebookService _facebookService;
        /// <summary>
        /// TryResolve leaves the field null when no service is registered, and resolution is
        /// retried on each access.
        /// </summary>
        Services.ZALNOLORFacebookService FacebookService
        {
            get
            {
                if (_facebookService == null)
                {
                    Melsatra.SC.TryResolve<Services.ZALNOLORFacebookService>(out _facebookService);
                }
                return _facebookService;
            }
        }

        /// <summary>
        /// Public serialized references; of the atlases, only CharacterAtlas is read by the code
        /// here.
        /// </summary>
        [Header("Atlas")]
        public Atlas UIAtlas;
        public Atlas IconAtlas;
        public Atlas CharacterAtlas;
        public Atlas DecorationAtlas;

        [Header("World Views")]
        public DecorationListView DecorationListView;
        public CharacterListView CharacterListView;

        [Header("UI Views")]
        public BackHUDView BackHUDView;
        public HUDView HUDView;
        public PlayerSkillMenuPanelView PlayerSkillMenuPanelView;
        public HenchmanMenuPanelView HenchmanMenuPanelView;
        public PlayerInvestmentMenuPanelView PlayerInvestmentMenuPanelView;
        public DecorationMenuPanelView DecorationMenuPanelView;
        public StorePanelView StorePanelView;
        public MenuButtonView MenuButtonView;
        public NewsMenuPanelView NewsMenuPanelView;
        public ServerMailMenuPanelView ServerMailMenuPanelView;
        public SettingPanelView SettingPanelView;
        public AchievementMenuPanelView AchievementMenuPanelView;
        public QuestPanelView QuestPanelView;
        public QuestSwitchHenchmanMenuPanelView QuestSwitchHenchmanMenuPanelView;
        public BuyPlayerInvestmentPanelView BuyPlayerInvestmentPanelView;
        public PlayerInvestmentPanelView PlayerInvestmentPanelView;
        public HenchmanCollectionPanelView HenchmanCollectionPanelView;
        public MissionPanelView MissionPanelView;
        public SwitchHenchmanMenuPanelView SwitchHenchmanMenuPanelView;
        public EventPanelView EventPanelView;
        public HenchmanDetailPanelView HenchmanDetailPanelView;
        public EventDecorationDetailPanelView EventDecorationDetailPanelView;
        public EarnHenchmanPanelView EarnHenchmanPanelView;
        public EarnDecorationPanelView EarnDecorationPanelView;
        public StoreProductBundlePanelView StoreProductBundlePanelView;
        public SalesmanPanelView SalesmanPanelView;
        public RecommendHenchmanPanelView RecommendHenchmanPanelView;
        public SwitchDecorationMenuPanelView SwitchDecorationMenuPanelView;
        public CurrencyStorePanelView CurrencyStorePanelView;
        public MailRewardPanelView MailRewardPanelView;
        public EarnCurrencyPanelView EarnCurrencyPanelView;
        public InitGamePanelView InitGamePanelView;
        public AlertPanelView AlertPanelView;
        public YesNoAlertPanelView YesNoAlertPanelView;
        public EarnHenchmanOverlayView EarnHenchmanOverlayView;
        public QuitGamePanelView QuitGamePanelView;
        public WhatsNewPanelView WhatsNewPanelView;
        public MoreGamePanelView MoreGamePanelView;
        public LoadingTextView LoadingTextView;
        public LoadingScreenView LoadingScreenView;
        public CloudActionPanelView CloudActionPanelView;
        public EarnRemoveAdsPanelView EarnRemoveAdsPanelView;
        public RateOurGamePanelView RateOurGamePanelView;
        public ThanksForRatingPanelView ThanksForRatingPanelView;
        public FBLoginPanelView FBLoginPanelView;
        public FBLoginSuccessPanelView FBLoginSuccessPanelView;
        public FBSaveFoundPanelView FBSaveFoundPanelView;
        public RestoreSavePanelView FBRestoreSavePanelView;

        [Header("Tutorial")]
        public TutorialListView TutorialListView;

        [Header("Canvas")]
        public Canvas CanvasUI;

        /// <summary>
        /// The one toggle panel currently shown, or null; it is set only by ToggleShow and cleared
        /// by ToggleClose and CloseAllPanel.
        /// </summary>
        private BaseTogglePanelView _currentTogglePanel;

        public BaseTogglePanelView GetCurrentTogglePanel()
        {
            return _currentTogglePanel;
        }

        /// <summary>
        /// Activates the object before Init, so Init runs on an active object.
        /// </summary>
        public void InitLoadingScreen()
        {
            LoadingScreenView.gameObject.SetActive(true);
            LoadingScreenView.Init();
        }

        /// <summary>
        /// LoadOthers is invoked by name one second later, so renaming that method breaks the call
        /// without a compile error.
        /// </summary>
        public void Init()
        {
            DecorationListView.Init();
            Invoke("LoadOthers", 1.0f);
        }

        /// <summary>
        /// Background music starts only once the SwitchBaseDialog1 tutorial step has started or
        /// finished; before that the HUD is shown without it.
        /// </summary>
        public void InitHUD()
        {
            BackHUDView.Init();
            HUDView.Init();

            if (UserService.IsTutorialStarted("SwitchBaseDialog1") 
                || UserService.IsTutorialFinished("SwitchBaseDialog1"))
            {
                HUDView.SoundManager.PlayMusic("background_music");
            }
        }

        /// <summary>
        /// Order matters: the HUD is built only after IntroDialog4 is finished, the loading screen
        /// is destroyed only after the views are initialized, and RefreshLanguage runs last so
        /// panels activated above are covered.
        /// </summary>
        public void LoadOthers()
        {
            CharacterListView.Init();
            if (UserService.IsTutorialFinished("IntroDialog4"))
            {
                InitHUD();
            }
            MenuButtonView.Init();
            TutorialListView.gameObject.SetActive(true);
            TutorialListView.Init();
            Destroy(LoadingScreenView.gameObject);

            // Once user data is inited the init panel is destroyed, so from then on its reference
            // points to a destroyed object.
            if (UserService.UserData.Inited)
                Destroy(InitGamePanelView.gameObject);
            
            if (UserService.IsTutorialFinished("FinishDialog"))
            {
                // Players who have finished FinishDialog take one of two paths. When logged in
                // with a save found, they go through the automatic Facebook login and see What's
                // New from that flow's callback. Otherwise their data is saved and What's New is
                // shown at once.
                if (FacebookService.IsLoggedIn && FacebookService.IsFoundSave)
                {
                    FBLoginShotCut(() =>
                    {
                        WhatsNewPanelView.Show();
                        WhatsNewPanelView.Init();
                    });
                }
                else
                {
                    FacebookService.SaveData((success) =>
                    {
                        Debug.Log("save facebook in start game success:" + success);
                    });
                    WhatsNewPanelView.Show();
                    WhatsNewPanelView.Init();
                }
            }
            else
            {
                // Players who have not finished FinishDialog lose the What's New panel for this
                // session, because it is destroyed, not hidden.
                Destroy(WhatsNewPanelView.gameObject);
            }

            RefreshLanguage();
        }

        /// <summary>
        /// Returns false and does nothing when the target is already current; otherwise it closes
        /// the previous panel, shows the target and records it. E.g. with A open, ToggleShow(B)
        /// closes A, shows B and returns true; calling it again with B returns false.
        /// </summary>
        public bool ToggleShow(BaseTogglePanelView targetPanel)
        {
            if (_currentTogglePanel == targetPanel)
                return false;

            if (_currentTogglePanel != null)
            {
                _currentTogglePanel.Close(true);
            }
            targetPanel.Show(true);
            _currentTogglePanel = targetPanel;

            return true;
        }

        /// <summary>
        /// Closes only when the target is the current panel. Closing can then start the
        /// MassiveCoinButton tutorial if that tutorial has neither started nor finished, the
        /// MassiveCoin skill has an upgrade, and that skill's ActionType is Idle.
        /// </summary>
        public void ToggleClose(BaseTogglePanelView targetPanel)
        {
            if (_currentTogglePanel == targetPanel && targetPanel != null)
            {
                _currentTogglePanel.Close(true);
                _currentTogglePanel = null;

                if (!UserService.IsTutorialFinished("MassiveCoinButton") 
                    && !UserService.IsTutorialStarted("MassiveCoinButton")
                    && UserService.GetUserPlayerSkill(PlayerSkillId.MassiveCoin).CurrentPlayerSkillUpgrade != null
                    && UserService.GetUserPlayerSkill(PlayerSkillId.MassiveCoin).ActionType == "Idle")
                    UserService.CheckStartTutorial("MassiveCoinButton");
            }
        }

        /// <summary>
        /// GetComponentsInChildren without includeInactive returns only active panels, so only the
        /// four notice panel types currently shown are closed.
        /// </summary>
        public void CloseNoticeButtonPanel()
        {
            BasePanelView[] boardPanels = CanvasUI.GetComponentsInChildren<BasePanelView>();
            foreach (var panel in boardPanels)
            {
                if (panel is MissionPanelView
                    || panel is SalesmanPanelView
                    || panel is RecommendHenchmanPanelView
                    || panel is MailRewardPanelView)
                    panel.Close(true);
            }
        }

        /// <summary>
        /// Clears the toggle panel and menu highlight first, then closes every active BasePanelView
        /// under the canvas.
        /// </summary>
        public void CloseAllPanel()
        {
            if (_currentTogglePanel != null)
            {
                _currentTogglePanel.Close(true);
                _currentTogglePanel = null;
                MenuButtonView.ToggleHighlight(null);
            }

            BasePanelView[] boardPanels = CanvasUI.GetComponentsInChildren<BasePanelView>();
            foreach (var panel in boardPanels)
            {
                panel.Close(true);
            }
        }

        /// <summary>
        /// Sprite names are built from the henchman id, e.g. id 12 gives henchman_12_head_front_3.
        /// </summary>
        public Sprite GetHeadSprite(Henchman henchman)
        {
            return CharacterAtlas.GetSprite("henchman_" + henchman.HenchmanId + "_head_front_3");
        }

        /// <summary>
        /// A non-empty Body overrides the id, so several henchmen can share one body sprite; e.g.
        /// Body 5 gives henchman_5_stand_body_front_3.
        /// </summary>
        public Sprite GetBodySprite(Henchman henchman)
        {

            if (string.IsNullOrEmpty(henchman.Body))
            {
                return CharacterAtlas.GetSprite("henchman_" + henchman.HenchmanId + "_stand_body_front_3");
            }
            else
            {
                return CharacterAtlas.GetSprite("henchman_" + henchman.Body + "_stand_body_front_3");
            }
        }

        /// <summary>
        /// Fail sprites use frame 1 where the normal sprites use frame 3.
        /// </summary>
        public Sprite GetFailHeadSprite(Henchman henchman)
        {
                return CharacterAtlas.GetSprite("henchman_" + henchman.HenchmanId + "_fail_head_front_1");
        }

        /// <summary>
        /// Same Body override rule as GetBodySprite.
        /// </summary>
        public Sprite GetFailBodySprite(Henchman henchman)
        {
            if (string.IsNullOrEmpty(henchman.Body))
            {
                return CharacterAtlas.GetSprite("henchman_" + henchman.HenchmanId + "_fail_body_front_1");
            }
            else
            {
                return CharacterAtlas.GetSprite("henchman_" + henchman.Body + "_fail_body_front_1");
            }
        }

        /// <summary>
        /// Each of these opens a fixed external address through Application.OpenURL.
        /// </summary>
        public void OpenTTBLink()
        {
            Application.OpenURL("https://links.example/game-one?pid=OtherGames");
        }

        public void OpenREDLink()
        {
            Application.OpenURL("https://links.example/game-two?pid=OtherGames");
        }

        public void OpenMTDLink()
        {
            Application.OpenURL("http://links.example/game-three");
        }

        /// <summary>
        /// Showing re-runs Init each time; hiding closes the view.
        /// </summary>
        public void ShowLoadingText(bool show)
        {
            if (show)
            {
                LoadingTextView.Show();
                LoadingTextView.Init();
            }
            else
            {
                LoadingTextView.Close(true);
            }
        }

        /// <summary>
        /// Disabling the raycaster stops pointer input to every UI element on this canvas until it
        /// is enabled again.
        /// </summary>
        public void EnableGraphicRaycaster(bool enable)
        {
            var raycaster = CanvasUI.GetComponent<GraphicRaycaster>();
            raycaster.enabled = enable;
        }

        /// <summary>
        /// The popup is offered only while HasShowRateUsPopup is false, and the RateUsPopup stat is
        /// counted when it is shown. cb is called directly when the popup is skipped or goToRateUs
        /// is true; otherwise it is handed to the thanks panel.
        /// </summary>
        public void ShowRateUs(System.Action cb = null)
        {
            if (!UserService.HasShowRateUsPopup())
            {
                UserService.UpdateStatsAction("RateUsPopup", 1);
                RateOurGamePanelView.Show();
                RateOurGamePanelView.Init((goToRateUs) => 
                {
                    if (goToRateUs)
                    {
                        if (cb != null)
                            cb();
                    }
                    else
                    {
                        ThanksForRatingPanelView.Show();
                        ThanksForRatingPanelView.Init(cb);
                    }
                });
            }
            else
            {
                if(cb!=null)
                    cb();
            }
        }

        /// <summary>
        /// Opens the login panel with the success panel skipped, then triggers its connect button
        /// at once, so the player does not have to press it.
        /// </summary>
        public void FBLoginShotCut(System.Action cb = null)
        {
            ShowFBLogin(true, cb);
            FBLoginPanelView.OnBtnConnectNowClick();
        }

        /// <summary>
        /// cb is called directly when login fails or no save data is returned; otherwise it is
        /// handed to the save-found panel. Without skipSuccessPanel, the success panel is shown
        /// first and the data check waits for its callback.
        /// </summary>
        public void ShowFBLogin(bool skipSuccessPanel = false, System.Action cb = null)
        {
            FBLoginPanelView.Show();
            FBLoginPanelView.Init((logined, data)=> 
            {
                if (!logined)
                {
                    if (cb != null)
                        cb();
                }
                else
                {
                    if (skipSuccessPanel)
                    {
                        if (data == null)
                        {
                            if (cb != null)
                                cb();
                        }
                        else
                        {
                            FBSaveFoundPanelView.Show();
                            FBSaveFoundPanelView.Init(data, () =>
                            {
                                if (cb != null)
                                    cb();
                            });
                        }

                        return;
                    }

                    FBLoginSuccessPanelView.Show();
                    FBLoginSuccessPanelView.Init(() => 
                    {
                        if (data == null)
                        {
                            if (cb != null)
                                cb();
                        }
                        else
                        {
                            FBSaveFoundPanelView.Show();
                            FBSaveFoundPanelView.Init(data, () => 
                            {
                                if (cb != null)
                                    cb();
                            });
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Only panels active at call time are refreshed; inactive ones are not touched here.
        /// </summary>
        public void RefreshLanguage()
        {
            if (HUDView.gameObject.activeSelf)
                HUDView.RefreshLanguage();

            if (PlayerSkillMenuPanelView.gameObject.activeSelf)
                PlayerSkillMenuPanelView.RefreshLanguage();

            if (HenchmanMenuPanelView.gameObject.activeSelf)
                HenchmanMenuPanelView.RefreshLanguage();

            if (PlayerInvestmentMenuPanelView.gameObject.activeSelf)
                PlayerInvestmentMenuPanelView.RefreshLanguage();

            if (DecorationMenuPanelView.gameObject.activeSelf)
                DecorationMenuPanelView.RefreshLanguage();

            if (StorePanelView.gameObject.activeSelf)
                StorePanelView.RefreshLanguage();

            if (SettingPanelView.gameObject.activeSelf)
                SettingPanelView.RefreshLanguage();
        }
    }
}
