/*
 * Builds the main scene in code on every scene load. Each root object is created inactive; the
 * ViewManager's canvas is rebuilt and its panels and HUD parts are hidden or regrouped; the
 * managers, cameras and tagged objects are added; the views get their prefabs and ProjectRoot its
 * settings; only then are all roots switched on together. The prefab holder and its name table are
 * static and built once, so later loads reuse the same prefabs, while the view links and
 * effect-pool entries are set again on every build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melsatra;
using Melsatra.AdsService;
using Melsatra.SocialPlatformService;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZALNOLOR.Business;
using ZALNOLOR.Managers;
using ZALNOLOR.Views;

namespace ZALNOLOR.Host
{
    // Does what Unity does with MainScene: the root objects that the game finds by name, ProjectRoot's scene
    // values, the tagged objects, and the prefabs that the game copies. Nothing is drawn.
    public static class MainScene
    {
        public const string Name = "MainScene";

        // The tutorial skip button is there only in a cheat build (ZALNOLOR_CHEAT=1).
        public static bool EnableCheat = Environment.GetEnvironmentVariable("ZALNOLOR_CHEAT") == "1";

        private static GameObject _prefabs;
        /// <summary>
        /// Prefab objects by name. Effect prefabs are keyed with an "Effect/" prefix, which
        /// GivePrefabs strips for the effect pool.
        /// </summary>
        private static readonly Dictionary<string, GameObject> _prefabList = new Dictionary<string, GameObject>();

        public static void Load()
        {
            // The loader ignores the requested name, so any later scene load builds this scene
            // again. It is set before the first build.
            SceneManager.SceneLoader = name => Build();
            Build();
        }

        private static void Build()
        {
            var roots = new List<GameObject>();
            // ViewManager comes first because the steps below reach into its views, and it is
            // first in the activation order.
            var viewManager = Root<ViewManager>(roots, "ViewManager");
            var canvas = viewManager.gameObject.AddComponent<Canvas>();
            // The old canvas object is destroyed before its reference is replaced. The new Canvas
            // sits on the ViewManager itself, beside the GraphicRaycaster that needs it.
            UnityEngine.Object.Destroy(viewManager.CanvasUI.gameObject);
            viewManager.CanvasUI = canvas;
            viewManager.gameObject.AddComponent<GraphicRaycaster>();
            // Only direct children are checked. A child with no BaseView fails each test and stays
            // active.
            foreach (Transform child in viewManager.transform)
            {
                var view = child.GetComponent<BaseView>();
                if (view is BasePanelView || view is BaseTogglePanelView || view is TutorialListView)
                {
                    child.gameObject.SetActive(false);
                }
            }
            // shown by the HUD's own rules once they run
            viewManager.HUDView.EvilLeaderActiveContainer.SetActive(false);
            viewManager.BackHUDView.LimitTapButton.gameObject.SetActive(false);
            // the Evil Leader's bar and his result: containers that fade (CanvasGroup), holding their texts
            var hudView = viewManager.HUDView;
            hudView.EvilLeaderActiveContainer.AddComponent<CanvasGroup>();
            hudView.EvilLeaderCompleteContainer.AddComponent<CanvasGroup>();
            hudView.EvilLeaderCompleteContainer.SetActive(false);
            // Reparented so that hiding or fading a container takes its texts with it.
            hudView.EvilLeaderProgress.transform.SetParent(hudView.EvilLeaderActiveContainer.transform);
            hudView.EvilLeaderText.transform.SetParent(hudView.EvilLeaderActiveContainer.transform);
            hudView.EvilLeaderCoinText.transform.SetParent(hudView.EvilLeaderActiveContainer.transform);
            hudView.SuccessText.transform.SetParent(hudView.EvilLeaderCompleteContainer.transform);
            hudView.FailText.transform.SetParent(hudView.EvilLeaderCompleteContainer.transform);
            hudView.SuccessText.text = "Success!";
            hudView.FailText.text = "Failed!";
            // the server-mail inbox keeps its collected elements in a hidden holder
            viewManager.ServerMailMenuPanelView.CacheElementObject.gameObject.SetActive(false);
            // What's New: the Facebook gem offer's text sits in the offer's element, which hides it once claimed
            viewManager.WhatsNewPanelView.GetFreeFBGemText.transform.SetParent(viewManager.WhatsNewPanelView.FBElement.transform);
            Root<SoundManager>(roots, "SoundManager");
            Root<UpdateManager>(roots, "UpdateManager");
            Root<EffectManager>(roots, "EffectManager");
            Root<IsoSortingManager>(roots, "IsoSortingManager");
            Root<FacebookService>(roots, "FacebookService");
            Root<IronSourceService>(roots, "IronSourceService");
            // The tags are set on the objects themselves, so lookups by tag find them once the
            // roots are active.
            Root<Camera>(roots, "Main Camera").gameObject.tag = "MainCamera";
            Root<Camera>(roots, "UICamera").gameObject.tag = "UICamera";
            Root<SpriteRenderer>(roots, "FailBackground").gameObject.tag = "FailBackground";
            // Each name is both the object's name and its tag. Asking for a RectTransform replaces
            // the new object's plain Transform.
            foreach (var tag in new[] { "CoinEffectParent", "EffectParent", "CoinPopEffectParent", "GemPopEffectParent", "PopEffectParent",
                "BubbleEffectParent", "BuffEffectParent", "CoinIcon", "GemIcon", "IntelIcon" })
            {
                Root<RectTransform>(roots, tag).gameObject.tag = tag;
            }
            // Prefabs are wired while every root is still inactive, so the views already have them
            // when they wake.
            GivePrefabs(viewManager);

            var projectRoot = Root<ProjectRoot>(roots, "ProjectRoot");
            projectRoot.ApplicationSkin = ApplicationSkin.Default;
            // A single details entry, whose ad plugin info lists one zone.
            projectRoot.ApplicationDetailsSettings = new[]
            {
                new ZALNOLORApplicationDetails
                {
                    ApplicationVersion = "1.0.0",
                    EnableCheat = EnableCheat,
                    AndroidPluginInfo = new PluginInfo
                    {
                        IronSourceInfo = new IronSourceInfo { AppId = string.Empty, ZoneInfo = new[] { new IronSourceZoneInfo { Name = "Default", ZoneID = "default" } } },
                        VungleInfo = new VungleInfo()
                    }
                }
            };
            // Roots wake in creation order: ViewManager first and ProjectRoot last.
            foreach (var root in roots)
            {
                root.SetActive(true);
            }
        }

        // A root object, inactive until the whole scene is there (Awake runs on activation, as in Unity).
        private static T Root<T>(List<GameObject> roots, string name) where T : Component
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            roots.Add(gameObject);
            // GetComponent runs first, so a component the object already has (such as its
            // Transform) is returned rather than added again.
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }

        // Prefabs live under an inactive holder that outlives scene loads, so they never run themselves.
        private static void GivePrefabs(ViewManager viewManager)
        {
            // The holder is built only on the first call. Clear drops entries from any earlier
            // filling before the table is refilled.
            if (_prefabs == null)
            {
                _prefabList.Clear();
                _prefabs = new GameObject("Prefabs");
                _prefabs.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(_prefabs);
                Prefab<ServerMailElementView>("ServerMailElement");
                Prefab<AchievementElementView>("AchievementElement");
                Prefab<SwitchHenchmanElementView>("SwitchHenchmanElement");
                Prefab<HUDSkillButtonView>("HUDSkillButton");
                Prefab<BuyPlayerInvestmentElementView>("BuyPlayerInvestmentElement");
                // One prefab per public constant of Tutorial, named by the constant's value and
                // also registered under "Views/UI/Tutorial/" plus that value.
                foreach (var field in typeof(Tutorial).GetFields(BindingFlags.Public | BindingFlags.Static).Where(x => x.IsLiteral))
                {
                    var tutorialView = Prefab<TutorialView>(field.GetValue(null).ToString());
                    tutorialView.AnimateTutorialText = true;
                    Resources.Register("Views/UI/Tutorial/" + field.GetValue(null), tutorialView.gameObject);
                }
                // Takes only EffectManager's constants whose names end in "Prefab". Each becomes a
                // particle prefab with a CanvasGroup, an Icon image child and a Text child.
                foreach (var field in typeof(EffectManager).GetFields(BindingFlags.Public | BindingFlags.Static).Where(x => x.IsLiteral && x.Name.EndsWith("Prefab")))
                {
                    var effect = Prefab<ParticleSystem>("Effect/" + field.GetValue(null));
                    effect.gameObject.AddComponent<CanvasGroup>();
                    Child<Image>(effect.transform, "Icon");
                    Child<Text>(effect.transform, "Text");
                }
            }
            // The views are new on each build while the prefabs persist, so these links are set
            // every time.
            viewManager.ServerMailMenuPanelView.ServerMailElementPrefab = _prefabList["ServerMailElement"];
            viewManager.AchievementMenuPanelView.AchievementElementPrefab = _prefabList["AchievementElement"];
            viewManager.SwitchHenchmanMenuPanelView.SwitchHenchmanElementPrefab = _prefabList["SwitchHenchmanElement"];
            viewManager.BackHUDView.SkillButtonPrefab = _prefabList["HUDSkillButton"];
            viewManager.BuyPlayerInvestmentPanelView.BuyPlayerInvestmentElementPrefab = _prefabList["BuyPlayerInvestmentElement"];
            var effects = PoolManager.Pools["SpawnPool (Effect)"];
            foreach (var prefab in _prefabList.Where(x => x.Key.StartsWith("Effect/")))
            {
                // Strips the prefix, so the key "Effect/" plus a name becomes that bare name in
                // the pool's prefab table. An existing entry is overwritten.
                effects.Prefabs[prefab.Key.Substring("Effect/".Length)] = prefab.Value;
            }
        }

        private static T Prefab<T>(string name) where T : Component
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(_prefabs.transform);
            _prefabList[name] = gameObject;
            return gameObject.AddComponent<T>();
        }

        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent);
            return gameObject.AddComponent<T>();
        }
    }
}
