/*
 * Checks the store and the features around it by tapping views inside a hosted game, then reading
 * the screen, the user service and the rows saved after a quit. In the paid cases
 * IAPManager.PayNextPurchaseForTest is armed right before the buy tap, so only that purchase pays.
 * The Facebook and iCloud tests work through files in the game's data folder, facebook_save.json
 * and cloud/cloud_data.json, which they read, rewrite or copy into a new folder. The path
 * constants and Reopen keep the taps short.
 */
using System.IO;
using System.Linq;
using Assets.External.InAppPurchase;
using Melsatra;
using UnityEngine;
using Xunit;
using ZALNOLOR.Host;
using ZALNOLOR.Models.DB;
using ZALNOLOR.Services;

namespace ZALNOLOR.Tests
{
    // The store (K1-K4), What's New (K5; rate us, K6, is asked after won trades: TradeTests), the iCloud backup (A3)
    // and the Facebook save (A4).
    // The billing answers unpaid; a paid purchase is only ever the test's own IAPManager.PayNextPurchaseForTest.
    public class StoreTests
    {
        /// <summary>
        /// View paths used both as Tap targets and as prefixes of Screen() lines.
        /// </summary>
        private const string Menu = "ViewManager/MenuButtonView";
        private const string Store = "ViewManager/StorePanelView";
        private const string Bundle = "ViewManager/StoreProductBundlePanelView";
        private const string Alert = "ViewManager/AlertPanelView";
        private const string FBLogin = "ViewManager/FBLoginPanelView";
        private const string FBSaveFound = "ViewManager/FBSaveFoundPanelView";
        private const string FBRestore = "ViewManager/FBRestoreSavePanelView";

        // Unpaid: the alert, nothing credited. Paid: the pack once, although the buy button is pressed again while
        // the purchase is under way (a second purchase would answer unpaid with the alert); the player has paid, so
        // Remove Ads is no longer offered.
        [Fact]
        public void AGemPackIsCreditedOnlyWhenTheBillingPaysAndOnlyOncePerPurchase()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap(Menu, "OnStoreButtonClick");
                // The product list is one multi-line text; the check finds product 2's line and
                // that product 4, Remove Ads, is offered before any payment.
                Assert.Contains(game.Screen(), x => x.StartsWith(Store + "/ProductListText: ") && x.Contains("\n2 Pouch of Gems: Gem 100 - $1.99\n") && x.Contains("4 Remove Ads"));
                game.Tap(Store, "OnBuyButtonClick", "2");
                Assert.Contains(Alert + "/AlertText: The purchase failed. Please try again.", game.Screen());
                // The player starts with 50 gems and the failed purchase leaves them unchanged.
                Assert.Equal(50, game.UserService.UserData.UserGem);
                game.Tap(Alert, "OnCloseButtonClick");

                IAPManager.PayNextPurchaseForTest();
                // Both taps go through Program.Tap with no frame between them, so the second
                // arrives while the first purchase is still under way; the outcome is read only
                // after 20 frames.
                Program.Tap(Store, "OnBuyButtonClick", "2");
                Program.Tap(Store, "OnBuyButtonClick", "2");
                game.Frames(20);

                // 50 + 100 = 150, so the pack was credited once; 250 would mean twice.
                Assert.Equal(150, game.UserService.UserData.UserGem);
                Assert.Contains("ViewManager/EarnCurrencyPanelView/AmountText: 100", game.Screen());
                Assert.False(game.ViewManager.AlertPanelView.gameObject.activeSelf);
                // The purchase flag is cleared, and no alert is showing from the second tap.
                Assert.False(game.ViewManager.StorePanelView.IsPurchasing);
                Reopen(game);
                Assert.DoesNotContain(game.Screen(), x => x.Contains("Remove Ads"));
                game.Quit();
                Assert.Equal(150, game.Saved<UserData>().Single().UserGem);
                // The saved stats record the 100 gems bought and that the player has paid.
                Assert.Equal(100, game.Saved<UserStats>().Single().GemsBought);
                Assert.True(game.Saved<UserStats>().Single().Paid);
            }
        }

        [Fact]
        public void TheStarterBundleCountsDownAndWhenPaidGrantsItsCoinsGemsHenchmanAndDecoration()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap("ViewManager/HUDView", "OnBundleButtonClick");
                Assert.Contains(Bundle + "/ContentText: 5,000 Coin\n50 Gem\nHenchman Sal\nDecoration Money Tree", game.Screen());
                var bundle = game.ViewManager.StoreProductBundlePanelView.UserStoreProductBundle;
                // RemainTime is read from the panel's bundle object before and after 150 frames;
                // it must have dropped.
                var remainTime = bundle.RemainTime;
                game.Frames(150);
                Assert.True(bundle.RemainTime < remainTime);
                // The expected text uses the same Converters.UnitTimerText call on the current
                // value, so no time is written into the test.
                Assert.Contains(Bundle + "/RemainTimeText: " + Converters.UnitTimerText(bundle.RemainTime, true, 2), game.Screen());
                var coin = game.UserService.UserData.UserCoin;

                IAPManager.PayNextPurchaseForTest();
                game.Tap(Bundle, "OnBuyButtonClick");
                game.Frames(2);

                Assert.False(game.ViewManager.StoreProductBundlePanelView.gameObject.activeSelf);
                Assert.False(game.ViewManager.HUDView.BundleButton.gameObject.activeSelf);
                // At least 5,000 more coins, not exactly, so earnings during the frames do not
                // fail the check.
                Assert.True(game.UserService.UserData.UserCoin >= coin + 5000);
                // 50 + 50 = 100 gems from the bundle.
                Assert.Equal(100, game.UserService.UserData.UserGem);
                game.Quit();
                var saved = game.Saved<UserStoreProductBundle>().Single();
                Assert.True(saved.Purchased);
                // The saved bundle is purchased with no time left, henchman 4 and decoration 4 are
                // owned, and the Plant spot holds decoration 4.
                Assert.Equal(0, saved.RemainTime);
                Assert.True(game.Saved<UserHenchman>().Single(x => x.HenchmanId == 4).IsOwned);
                Assert.True(game.Saved<UserDecoration>().Single(x => x.DecorationId == 4).IsOwned);
                Assert.Equal(4, game.Saved<UserDecorationSpot>().Single(x => x.DecorationType == "Plant").DecorationId);
                Assert.True(game.Saved<UserStats>().Single().StarterPackBought);
            }
        }

        // Once bought, Remove Ads leaves the store: its buy button asks the billing nothing.
        [Fact]
        public void RemoveAdsWhenPaidIsKeptAsPurchasedAndNoLongerSold()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap(Menu, "OnStoreButtonClick");
                IAPManager.PayNextPurchaseForTest();
                // Product 4 is Remove Ads, as the list text in the first test shows.
                game.Tap(Store, "OnBuyButtonClick", "4");
                game.Frames(20);

                Assert.True(game.ViewManager.EarnRemoveAdsPanelView.gameObject.activeSelf);
                Reopen(game);
                Assert.DoesNotContain(game.Screen(), x => x.Contains("Remove Ads"));
                Program.Tap(Store, "OnBuyButtonClick", "4");
                // The purchase flag is still false right after the tap, which shows no billing
                // request began.
                Assert.False(game.ViewManager.StorePanelView.IsPurchasing);
                game.Quit();
                Assert.True(game.Saved<UserStoreProduct>().Single(x => x.StoreProductId == 4).Purchased);
                Assert.True(game.Saved<UserStats>().Single().Paid);
            }
        }

        // Skill Refresh makes a used skill ready again; Power of Holding, bought while the gems last, pays coins
        // while the finger is held on the boss.
        [Fact]
        public void GemBoostsRefreshTheBossSkillsAndGivePowerOfHoldingWhileTheGemsLast()
        {
            using (var game = Game.StartPlaying())
            {
                // Skill 202 is taken from the boss skill list and made Active so the refresh has
                // something to reset.
                var skill = game.ViewManager.BackHUDView.List.Single(x => x.UserPlayerSkill.PlayerSkillId == 202).UserPlayerSkill;
                game.UserService.ActivePlayerSkill(skill);
                Assert.Equal("Active", skill.ActionType);

                game.Tap(Menu, "OnStoreButtonClick");
                // Product 6 sets the skill back to Idle and costs 10 gems: 50 - 10 = 40.
                game.Tap(Store, "OnBuyButtonClick", "6");
                Assert.Equal("Idle", skill.ActionType);
                Assert.Equal(40, game.UserService.UserData.UserGem);
                // Three taps with 40 gems: the assertions show two succeed and leave 0, so each
                // costs 20 and the third is refused.
                game.Tap(Store, "OnBuyButtonClick", "5");
                game.Tap(Store, "OnBuyButtonClick", "5");
                game.Tap(Store, "OnBuyButtonClick", "5");
                Assert.Equal(0, game.UserService.UserData.UserGem);
                Assert.Equal(2, game.UserService.UserBuffList.Count(x => x.BuffType == "CoinHold"));

                var coin = game.UserService.UserData.UserCoin;
                // Pointer down, 100 frames held, pointer up, then 50 more frames before the coins
                // are compared.
                game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerDown");
                game.Frames(100);
                game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerUp");
                game.Frames(50);
                // The hold must bring in more than 5 * 5 = 25 coins.
                Assert.True(game.UserService.UserData.UserCoin - coin > 5 * 5);
                game.Quit();
                var stats = game.Saved<UserStats>().Single();
                // The saved stats split the spending: 40 on Power of Holding, 10 on Skill Refresh.
                Assert.Equal(40, stats.PowerOfHoldingGemSpent);
                Assert.Equal(10, stats.SkillRefreshGemSpent);
                Assert.Equal(2, game.Saved<UserBuff>().Count(x => x.BuffType == "CoinHold"));
            }
        }

        // At the next start What's New offers 60 gems for a Facebook login, once.
        [Fact]
        public void WhatsNewGivesSixtyGemsForFacebookOnce()
        {
            string dataPath;
            using (var game = Game.StartPlaying())
            {
                dataPath = game.DataPath;
                // The first game only closes the login panel and ends; What's New is checked on
                // the second start over the same folder.
                game.Tap(FBLogin, "OnCloseButtonClick");
            }
            using (var game = new Game(dataPath))
            {
                var whatsNew = game.ViewManager.WhatsNewPanelView;
                Assert.Contains("ViewManager/WhatsNewPanelView/FBElement/GetFreeFBGemText: Log in with Facebook for 60 free gems!", game.Screen());
                game.Tap("ViewManager/WhatsNewPanelView", "OnFacebookButtonClick");
                Assert.Contains("ViewManager/EarnCurrencyPanelView/AmountText: 60", game.Screen());
                game.Tap("ViewManager/EarnCurrencyPanelView", "OnCollectButtonClick");
                // 50 + 60 = 110 after collecting.
                Assert.Equal(110, game.UserService.UserData.UserGem);
                // Show then Init redraws the panel as a fresh open would; the hidden Facebook
                // element shows the offer is gone once taken.
                whatsNew.Show();
                whatsNew.Init();
                Assert.False(whatsNew.FBElement.activeSelf);
                game.Quit();
                Assert.True(game.Saved<UserStats>().Single().FBFollowGem);
                Assert.Equal(110, game.Saved<UserData>().Single().UserGem);
            }
        }

        // Saved to iCloud from the settings: a fresh install (a new data folder) that finds the backup in the cloud
        // restores it and starts that game.
        [Fact]
        public void AFreshInstallOffersTheICloudBackupAndRestoringItStartsThatSave()
        {
            string cloudPath;
            using (var game = Game.StartPlaying())
            {
                // 50 + 7 = 57, a total a new game would not have, so seeing 57 later shows the
                // backup was restored.
                game.UserService.EarnGem(7);
                game.Tap("ViewManager/HUDView", "OnSettingButtonClick");
                game.Tap("ViewManager/SettingPanelView", "OnICloudButtonClick");
                Assert.Contains("ViewManager/CloudActionPanelView/MessageText: Save your game to iCloud?", game.Screen());
                game.Tap("ViewManager/CloudActionPanelView", "OnBtnYesClick");
                cloudPath = Path.Combine(game.DataPath, "cloud");
            }
            // A new temp folder with a unique name receives only cloud_data.json and no
            // user.gamedata.
            var dataPath = Path.Combine(Path.GetTempPath(), "zalnolor-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dataPath, "cloud"));
            File.Copy(Path.Combine(cloudPath, "cloud_data.json"), Path.Combine(dataPath, "cloud", "cloud_data.json"));

            using (var game = new Game(dataPath))
            {
                Assert.Contains("ViewManager/CloudActionPanelView/MessageText: A saved game was found in iCloud. Restore it?", game.Screen());
                game.Tap("ViewManager/CloudActionPanelView", "OnBtnYesClick");
                // StartFrames frames let the restored save start before the checks.
                game.Frames(Game.StartFrames);

                Assert.Equal("Zal", game.UserService.UserPlayer.PlayerName);
                Assert.Contains("ViewManager/HUDView/GemText: 57", game.Screen());
                Assert.DoesNotContain(game.Screen(), x => x.StartsWith("ViewManager/CloudActionPanelView/"));
                game.Quit();
                Assert.Equal(57, game.Saved<UserData>().Single().UserGem);
            }
        }

        // Logged in, the save goes up on pause; a login that finds it offers it beside the current one, and while
        // that is unsettled no pause overwrites it; choosing it, then cancelling, returns to the choice; confirming
        // it restores it.
        [Fact]
        public void AFacebookSaveFoundAtLoginIsKeptUntilChosenAndThenRestored()
        {
            using (var game = Game.StartPlaying())
            {
                var save = Path.Combine(game.DataPath, "facebook_save.json");
                game.Tap(FBLogin, "OnBtnConnectNowClick");
                game.Tap("ViewManager/FBLoginSuccessPanelView", "OnBtnOKClick");
                // Pause and resume while logged in upload the save; the file holds the starting 50
                // gems.
                PlayerLoop.SendToAll("OnApplicationPause", true);
                PlayerLoop.SendToAll("OnApplicationPause", false);
                Assert.Contains("\"gems\":50", File.ReadAllText(save));
                // The local game now has 57 gems and the file still holds 50.
                game.UserService.EarnGem(7);

                game.ViewManager.ShowFBLogin();
                game.Tap(FBLogin, "OnBtnConnectNowClick");
                game.Tap("ViewManager/FBLoginSuccessPanelView", "OnBtnOKClick");
                Assert.Contains(FBSaveFound + "/ServerSave/GemsText: 50", game.Screen());
                Assert.Contains(FBSaveFound + "/CurrentSave/GemsText: 57", game.Screen());
                // A pause while the found save is unsettled leaves the file at 50, not the current
                // 57.
                PlayerLoop.SendToAll("OnApplicationPause", true);
                PlayerLoop.SendToAll("OnApplicationPause", false);
                Assert.Contains("\"gems\":50", File.ReadAllText(save));

                game.Tap(FBSaveFound + "/ServerSave", "OnChooseButtonClick");
                Assert.Contains(FBRestore + "/GemsText: 50", game.Screen());
                // Cancel on the restore panel goes back to the found-save choice, which is open
                // again.
                game.Tap(FBRestore, "OnBtnCancelClick");
                Assert.True(game.ViewManager.FBSaveFoundPanelView.gameObject.activeSelf);
                game.Tap(FBSaveFound + "/ServerSave", "OnChooseButtonClick");
                game.Tap(FBRestore, "OnBtnConfirmClick");
                game.Frames(Game.StartFrames);

                Assert.Contains("ViewManager/HUDView/GemText: 50", game.Screen());
                // After the restore the found save is cleared, and the game shows the 50 gems from
                // the file.
                Assert.False(SC.Resolve<ZALNOLORFacebookService>().IsFoundSave);
                game.Quit();
                Assert.Equal(50, game.Saved<UserData>().Single().UserGem);
            }
        }

        // A save from a newer version (major or minor) is not restored: the player is sent to the store or rejects.
        [Fact]
        public void AFacebookSaveFromANewerVersionIsNotRestored()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap(FBLogin, "OnBtnConnectNowClick");
                game.Tap("ViewManager/FBLoginSuccessPanelView", "OnBtnOKClick");
                PlayerLoop.SendToAll("OnApplicationPause", true);
                PlayerLoop.SendToAll("OnApplicationPause", false);
                var save = Path.Combine(game.DataPath, "facebook_save.json");
                // Rewrites the uploaded file to 900 gems and version 1.1.0, a newer minor version;
                // 900 would show if the save were restored.
                File.WriteAllText(save, File.ReadAllText(save).Replace("\"gems\":50", "\"gems\":900").Replace("\"version\":\"1.0.0\"", "\"version\":\"1.1.0\""));

                game.ViewManager.ShowFBLogin(true);
                game.Tap(FBLogin, "OnBtnConnectNowClick");
                game.Tap(FBSaveFound + "/ServerSave", "OnChooseButtonClick");
                game.Tap(FBRestore, "OnBtnConfirmClick");
                Assert.Contains("ViewManager/YesNoAlertPanelView/AlertText: This save comes from a newer version of the game. Download the update?", game.Screen());
                // Declining the update closes the choice, clears the found save and keeps the
                // local 50 gems.
                game.Tap("ViewManager/YesNoAlertPanelView", "OnBtnNoClick");

                Assert.False(game.ViewManager.FBSaveFoundPanelView.gameObject.activeSelf);
                Assert.False(SC.Resolve<ZALNOLORFacebookService>().IsFoundSave);
                Assert.Equal(50, game.UserService.UserData.UserGem);
            }
        }

        // The store's list follows the update jobs; opening the store again lists the products at once.
        private static void Reopen(Game game)
        {
            // Two taps on the store button while the store is open, so the pair ends with the
            // store shown again.
            game.Tap(Menu, "OnStoreButtonClick");
            game.Tap(Menu, "OnStoreButtonClick");
        }
    }
}
