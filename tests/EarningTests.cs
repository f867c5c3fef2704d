using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    // Tapping the boss (B1), the henchmen's earnings over time (§2), the offline vault (B2) and the player skills:
    // upgrading one (C1) and using an active one (C2), from their buttons.
    public class EarningTests
    {
        private const string TapButton = "ViewManager/BackHUDView/LimitTapButton";
        private const string SkillMenu = "ViewManager/PlayerSkillMenuPanelView";
        // The first skill button that BackHUDView.Init makes is Massive Coin (201), the first active skill.
        private const string MassiveCoinButton = "ViewManager/BackHUDView/SkillButtonGird/HUDSkillButton(Clone)";

        // The first henchman stands at the boss with his trade offer meanwhile, so only the taps earn. A tap is
        // round(5 * (1 + 5% Cheerleader)) = 5 coins, credited when its coin lands; intel every 3-5 taps, a gem every 8-10.
        [Fact]
        public void TappingTheBossPopsCoinsAndEveryFewTapsIntelAndAGem()
        {
            using (var game = Game.StartPlaying())
            {
                var userData = game.UserService.UserData;
                WaitForOffer(game);
                var coin = userData.UserCoin;
                for (var i = 0; i < 10; i++)
                {
                    game.Tap(TapButton, "OnPointerDown");
                    game.Tap(TapButton, "OnPointerUp");
                }
                // Right after the taps no coin has landed yet, so nothing is credited.
                Assert.Equal(coin, userData.UserCoin);

                // 200 frames = 4 s. Ten taps give 10 x 5 = 50 coins, exactly one gem (one every
                // 8-10 taps) and 2 or 3 intel (10 / 5 = 2 to 10 / 3 = 3).
                game.Frames(200);
                Assert.Equal("StartMission", game.UserService.GetUserHenchman(1).ActionType);
                Assert.Equal(coin + 50, userData.UserCoin);
                Assert.Equal(51, userData.UserGem);
                Assert.InRange(userData.UserIntel, 2, 3);
                // N0 groups thousands with the current culture's separator; the expected text
                // assumes a comma.
                Assert.Contains("ViewManager/HUDView/CoinText: " + (coin + 50).ToString("N0"), game.Screen());
                game.Quit();
                Assert.Equal(coin + 50, game.Saved<UserData>().Single().UserCoin);
                Assert.Equal(10, game.Saved<UserAchievement>().Single(x => x.AchievementType == "TapCount").Amount);
            }
        }

        // Rejected, the henchman goes back to his desk and earns henchman_upgrade earn_coin 5 * EarnBoostModifier 1
        // every 2 s and intel every 4 s, until his next trade offer takes him away again.
        [Fact]
        public void ASeatedHenchmanEarnsCoinsAndIntelAtHisPeriods()
        {
            using (var game = Game.StartPlaying())
            {
                var userData = game.UserService.UserData;
                WaitForOffer(game);
                game.Tap("ViewManager/HUDView", "OnHenchmanBuyRecommendButtonClick");
                game.Tap("ViewManager/MissionPanelView", "OnRejectButtonClick");
                var coin = userData.UserCoin;

                // 250 frames = 5 s: 2 or 3 payouts of 5 coins, depending on where his 2 s timer
                // stood at the rejection, and at least one 4 s intel payout.
                game.Frames(250);
                var earned = userData.UserCoin - coin;
                Assert.True(earned >= 10 && earned <= 15 && earned % 5 == 0, "earned " + earned);
                Assert.True(userData.UserIntel >= 1);
                Assert.Contains("ViewManager/HUDView/CoinText: " + userData.UserCoin.ToString("N0"), game.Screen());
                game.Quit();
                Assert.Equal(userData.UserCoin, game.Saved<UserData>().Single().UserCoin);
            }
        }

        // Away (paused with the clock moved on): under 300 s nothing; 10 min fill the vault with the henchman's 2.5 coins
        // a second (without buffs); 2 h more stop at the cap, player_skill_level 102 amount 10000. Collecting empties the
        // vault at once and pours the coins in.
        [Fact]
        public void TheVaultFillsAfterFiveMinutesAwayUpToItsCapAndPaysOutWhenCollected()
        {
            using (var game = Game.StartPlaying())
            {
                var userData = game.UserService.UserData;
                var vaultButton = game.ViewManager.HUDView.OfflineVaultButton.gameObject;
                // 240 s is under the 300 s threshold.
                Away(game, 240);
                Assert.Equal(0, userData.OfflineVaultCoin);
                Assert.False(vaultButton.activeSelf);
                // 600 s x 2.5 coins = 1500; the range allows for the few frames run after the
                // resume.
                Away(game, 600);
                Assert.InRange(userData.OfflineVaultCoin, 1500, 1510);
                Assert.True(vaultButton.activeSelf);
                // 7800 s in all would give 19500, past the 10000 cap.
                Away(game, 7200);
                Assert.Equal(10000, userData.OfflineVaultCoin);

                var coin = userData.UserCoin;
                game.Tap("ViewManager/HUDView", "OnOfflineVaultButtonClick");
                Assert.Contains("ViewManager/EarnCurrencyPanelView/AmountText: 10,000", game.Screen());
                Assert.Equal(0, userData.OfflineVaultCoin);
                Assert.False(vaultButton.activeSelf);
                game.Tap("ViewManager/EarnCurrencyPanelView", "OnCollectButtonClick");
                // 250 frames = 5 s for the coins to land, on top of what the office earns
                // meanwhile.
                game.Frames(250);
                var earned = userData.UserCoin - coin;
                Assert.True(earned >= 10000 && earned < 10100 && earned % 10 == 0, "earned " + earned);
                game.Quit();
                Assert.Equal(0, game.Saved<UserData>().Single().OfflineVaultCoin);
                Assert.Equal(userData.UserCoin, game.Saved<UserData>().Single().UserCoin);
            }
        }

        // A late game's vault cap, 3 billion coins, is past an int's range: 41 years away fill it to the coin.
        [Fact]
        public void ALateGameVaultFillsPastAnIntsRange()
        {
            using (var game = Game.StartPlaying())
            {
                // 3000000000 is above int.MaxValue, 2147483647.
                game.UserService.UserPlayerSkillDict[102].CurrentPlayerSkillUpgrade.Amount = 3000000000;
                // 1300000000 s (about 41 years) x 2.5 = 3250000000, past the cap, so the vault
                // stops at it exactly.
                Away(game, 1300000000);
                Assert.Equal(3000000000, game.UserService.UserData.OfflineVaultCoin);
                game.Quit();
                Assert.Equal(3000000000, game.Saved<UserData>().Single().OfflineVaultCoin);
            }
        }

        // A locked skill, one the player cannot pay for and one at its last level are refused; Boss Tap 101 level 2
        // costs 100 coins and unlocks Informants 103 (needs 101 Lv.2), which costs intel the player has not got.
        [Fact]
        public void UpgradingAPlayerSkillPaysItsCostAndUnlocksItsChildButNotBeyondTheMoneyOrTheLastLevel()
        {
            using (var game = Game.StartPlaying())
            {
                WaitForOffer(game);
                var coin = game.UserService.UserData.UserCoin;
                game.Tap("ViewManager/MenuButtonView", "OnPlayerSkillButtonClick");
                Assert.Equal("101 Boss Tap Lv.1 - 100 Coin", ListLine(game, "101"));
                // Refused: 103 is locked until 101 reaches level 2.
                game.Tap(SkillMenu, "OnUpgradeButtonClick", "103");
                game.Tap(SkillMenu, "OnUpgradeButtonClick", "101");
                Assert.Equal("103 Informants Lv.0 - 10 Intel", ListLine(game, "103"));
                // Refused: the player has less than 10 intel.
                game.Tap(SkillMenu, "OnUpgradeButtonClick", "103");
                game.Tap(SkillMenu, "OnUpgradeButtonClick", "101");
                // Refused: 101 is at its last level. Two upgrades cost 600 coins in all, 100 for
                // the first.
                game.Tap(SkillMenu, "OnUpgradeButtonClick", "101");

                Assert.Equal("101 Boss Tap Lv.3 - MAX", ListLine(game, "101"));
                Assert.Equal(coin - 600, game.UserService.UserData.UserCoin);
                Assert.Equal(0, game.UserService.GetUserPlayerSkill(103).Level);
                game.Quit();
                Assert.Equal(3, game.Saved<UserPlayerSkill>().Single(x => x.PlayerSkillId == 101).Level);
                Assert.Equal(0, game.Saved<UserPlayerSkill>().Single(x => x.PlayerSkillId == 103).Level);
                Assert.Equal(coin - 600, game.Saved<UserData>().Single().UserCoin);
            }
        }

        // Massive Coin (201 level 1): active 3 s, then it pays 500 coins and cools down 10 s with its button greyed,
        // so a tap on it meanwhile does nothing; then it is ready again.
        [Fact]
        public void MassiveCoinPaysWhenItEndsThenCoolsDownWithItsButtonGreyed()
        {
            using (var game = Game.StartPlaying())
            {
                WaitForOffer(game);
                var coin = game.UserService.UserData.UserCoin;
                var skill = game.UserService.GetUserPlayerSkill(201);
                var button = game.ViewManager.BackHUDView.List.Single(x => x.UserPlayerSkill == skill);
                game.Tap(MassiveCoinButton, "OnSkillButtonClick");
                Assert.Equal("Active", skill.ActionType);
                Assert.Equal(coin, game.UserService.UserData.UserCoin);

                // 225 frames = 4.5 s, past the 3 s active time.
                game.Frames(225);
                Assert.Equal("Cooldown", skill.ActionType);
                Assert.Equal(coin + 500, game.UserService.UserData.UserCoin);
                Assert.False(button.SkillButton.interactable);
                Assert.Contains(game.Screen(), x => x.StartsWith(MassiveCoinButton + "/ActionRemainTimeText: 00:"));
                game.Tap(MassiveCoinButton, "OnSkillButtonClick");
                Assert.Equal("Cooldown", skill.ActionType);

                // 600 frames = 12 s, past the 10 s cooldown; no second payout comes.
                game.Frames(600);
                Assert.Equal("Idle", skill.ActionType);
                Assert.True(button.SkillButton.interactable);
                Assert.Equal(coin + 500, game.UserService.UserData.UserCoin);
                game.Quit();
                Assert.Equal(1, game.Saved<UserAchievement>().Single(x => x.AchievementType == "MassiveCoinCount").Amount);
            }
        }

        // The first henchman's first trade offer: he walks to the boss with it and waits there to be answered.
        private static void WaitForOffer(Game game)
        {
            // Up to 20 x 25 frames = 10 s, checked every 0.5 s.
            for (var i = 0; i < 20 && game.UserService.UserData.StartMission == null; i++)
            {
                game.Frames(25);
            }
            Assert.Equal("StartMission", game.UserService.GetUserHenchman(1).ActionType);
        }

        // The app goes to the background and comes back after the given seconds, as far as the game's clock can tell.
        private static void Away(Game game, int seconds)
        {
            PlayerLoop.SendToAll("OnApplicationPause", true);
            // Moved back while paused, between the two messages, so the resume sees the given
            // seconds as time away.
            game.UserService.UserData.SignOutTime = game.UserService.UserData.SignOutTime.AddSeconds(-seconds);
            PlayerLoop.SendToAll("OnApplicationPause", false);
            // A few frames for the resume to be handled.
            game.Frames(5);
        }

        private static string ListLine(Game game, string playerSkillId)
        {
            // The space after the id keeps 101 from matching a longer id that starts with it.
            return game.ViewManager.PlayerSkillMenuPanelView.ListText.text.Split('\n').Single(x => x.StartsWith(playerSkillId + " "));
        }
    }
}
