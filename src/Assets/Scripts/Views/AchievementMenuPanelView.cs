/*
 * Shows the achievement list panel. The first Init creates one element view per user achievement,
 * and later Inits reuse those views and resubscribe them. A weak subscription on the gem balance
 * passes each change to every element. Close clears each element's subscriptions before the base
 * close, and language refresh reaches every element the same way. The mail and settings buttons
 * close this panel before opening the other one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Melsatra;
using Melsatra.Rendering;
using ZALNOLOR.Business;
using ZALNOLOR.Managers;
using ZALNOLOR.Services;

namespace ZALNOLOR.Views
{
    public class AchievementMenuPanelView : BasePanelView
    {
        public LayoutGroup AchievementElementGrid;
        public GameObject AchievementElementPrefab;
        public Button SocialAchievementButton;
        public Text SocialAchievementText;
        public List<AchievementElementView> List = new List<AchievementElementView>();

        private bool _inited;

        public void Init()
        {
            SocialAchievementText.text = "Play Games Services Achievement";
            // The social achievement button is always hidden at init, so its click handler is
            // unreachable from this panel.
            SocialAchievementButton.gameObject.SetActive(false);
            
            if (!_inited)
            {
                // Element views are built only once, and later opens reuse them because Close
                // leaves them in place.
                _inited = true;

                // Elements follow the dictionary's enumeration order.
                List = UserService.UserAchievementDict.Values.Select(x => CreateElementView(x)).ToList();
            }
            else
            {
                foreach (var achievementElementView in List)
                {
                    // Restores the subscriptions that Close cleared through ClearDisposables.
                    achievementElementView.Resubscribe();
                }
            }

            // Resubscribe.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserData, () => UserService.UserData.UserGem, OnUserGemChanged));

            // Applies the current language to each element as well as the panel itself.
            RefreshLanguage();
        }

        public AchievementElementView CreateElementView(UserAchievement userAchievement)
        {
            var elementGo = Instantiate(AchievementElementPrefab);
            elementGo.transform.SetParent(AchievementElementGrid.transform);
            // SetParent keeps the world transform by default, which changes the local scale under
            // a scaled canvas, so it is reset to one here.
            elementGo.transform.localScale = Vector3.one;

            var elementView = elementGo.GetComponent<AchievementElementView>();

            elementView.Init(userAchievement);

            return elementView;
        }

        public void OnUserGemChanged()
        {
            foreach (var achievementElementView in List)
            {
                achievementElementView.OnUserGemChanged();
            }
        }
        
        public void OnServerMailButtonClick()
        {
            // Closing first also clears every element's subscriptions through the Close override
            // below.
            Close();
            SoundManager.PlayButtonGeneral();
            
            // Show comes before Init on the target panel, matching the order used for the settings
            // panel.
            ViewManager.ServerMailMenuPanelView.Show();
            ViewManager.ServerMailMenuPanelView.Init();
        }
        
        public void OnSettingButtonClick()
        {
            Close();
            SoundManager.PlayButtonGeneral();
            
            ViewManager.SettingPanelView.Show();
            ViewManager.SettingPanelView.Init();
        }
        
        public void OnSocialAchievementButtonClick()
        {
            Debug.Log("open game center achievement");
        }

        // Base.

        public override void Close(bool dispose = true)
        {
            foreach (var achievementView in List)
            {
                achievementView.ClearDisposables();
            }

            // The base close runs after the elements are cleared, using the same dispose flag the
            // caller passed.
            base.Close(dispose);
        }

        public override void RefreshLanguage()
        {
            foreach (var achievementElementView in List)
            {
                achievementElementView.RefreshLanguage();
            }
            
            base.RefreshLanguage();
        }
    }
}
