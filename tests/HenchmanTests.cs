using System;
using System.Linq;
using Xunit;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    // Henchmen: hiring (D1), levelling (D2), seating and benching (D3) and the advisor's henchman (D4). The office's
    // hand-offs for trades and raids are run by TradeTests and EncounterTests.
    public class HenchmanTests
    {
        private const string Menu = "ViewManager/HenchmanMenuPanelView";
        private const string Collection = "ViewManager/HenchmanCollectionPanelView";
        private const string Detail = "ViewManager/HenchmanDetailPanelView";
        private const string Element = "ViewManager/SwitchHenchmanMenuPanelView/SwitchHenchmanElementGrid/SwitchHenchmanElement(Clone)";
        private const string Recommend = "ViewManager/RecommendHenchmanPanelView";

        // The tutorial gave Vinnie (initial_config's first henchman); a hire pays the next price and brings a new
        // henchman to the next fresh desk or raises a duplicate's skill level; short of coins, nothing happens.
        [Fact]
        public void HiringPaysTheNextPriceAndShortOfCoinsDoesNothing()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                // After the tutorial only henchman 1 is owned.
                Assert.Equal(new[] { 1 }, service.UserHenchmanDict.Values.Where(x => x.IsOwned).Select(x => x.HenchmanId));
                game.Tap("ViewManager/MenuButtonView", "OnHenchmanButtonClick");
                game.Tap(Menu, "OnHireButtonClick");
                Assert.Contains(Collection + "/PriceText: 300 Coin", game.Screen());

                var coin = service.UserData.UserCoin;
                game.Tap(Collection, "OnGachaCoinButtonClick");
                // The desks may earn up to 100 coins during the tap's frame, so the range allows
                // for it.
                Assert.InRange(service.UserData.UserCoin, coin - 300, coin - 300 + 100);
                var owned = service.UserHenchmanDict.Values.Where(x => x.IsOwned).ToList();
                // A hire is either a new henchman or a duplicate that lifts Vinnie's skill to 2.
                Assert.True(owned.Count == 2 || service.GetUserHenchman(1).SkillLevel == 2);
                var hired = owned.Count == 2 ? owned.Single(x => x.HenchmanId != 1) : owned.Single();
                Assert.Contains("ViewManager/EarnHenchmanPanelView/HenchmanNameText: " + hired.Henchman.Name, game.Screen());
                if (owned.Count == 2)
                {
                    // A new henchman takes desk 2, which is view index 1.
                    Assert.Same(hired, game.ViewManager.CharacterListView.HenchmanViewList[1].UserHenchman);
                }

                // This leaves 250 coins, under the 300 price.
                service.SpendCoin(service.UserData.UserCoin - 250);
                var skillLevels = service.UserHenchmanDict.Values.Sum(x => x.IsOwned ? x.SkillLevel : 0);
                game.Tap(Collection, "OnGachaCoinButtonClick");
                // This is >= because the desks may still add coins; the hire took none.
                Assert.True(service.UserData.UserCoin >= 250);
                Assert.Equal(skillLevels, service.UserHenchmanDict.Values.Sum(x => x.IsOwned ? x.SkillLevel : 0));

                game.Quit();
                Assert.Equal(owned.Select(x => x.HenchmanId).OrderBy(x => x), game.Saved<UserHenchman>().Where(x => x.IsOwned).Select(x => x.HenchmanId).OrderBy(x => x));
                Assert.Equal(2, game.Saved<UserStats>().Single().HenchmanCoinGachaCount + game.Saved<UserStats>().Single().HenchmanCoinDuplicateCount);
            }
        }

        // Opening the details clears NEW; an upgrade pays the cost and shows the next one; a cost the boss cannot
        // pay is refused; at the last level the cost reads MAX and the button does nothing.
        [Fact]
        public void LevellingUpPaysTheCostAndACostTooHighIsRefused()
        {
            using (var game = Game.StartPlaying())
            {
                var vinnie = game.UserService.GetUserHenchman(1);
                game.Tap("ViewManager/MenuButtonView", "OnHenchmanButtonClick");
                game.Tap(Menu, "OnHenchmanButtonClick", "1");
                Assert.False(vinnie.IsNew);
                Assert.Contains(Detail + "/UpgradeCostText: 200 Coin", game.Screen());

                // After this and the 200 upgrade, the boss has at least 500 coins but less than
                // the 800 cost.
                game.UserService.SpendCoin(300);
                game.Tap(Detail, "OnUpgradeButtonClick");
                Assert.Contains(Detail + "/LevelText: Lv.2 Skill Lv.1", game.Screen());
                Assert.Contains(Detail + "/UpgradeCostText: 800 Coin", game.Screen());
                game.Tap(Detail, "OnUpgradeButtonClick");
                Assert.Equal(2, vinnie.Level);
                Assert.True(game.UserService.UserData.UserCoin >= 500);

                // 300 more lifts the boss over the 800 cost.
                game.UserService.EarnCoin(300);
                game.Tap(Detail, "OnUpgradeButtonClick");
                Assert.Contains(Detail + "/UpgradeCostText: MAX", game.Screen());
                game.Tap(Detail, "OnUpgradeButtonClick");
                Assert.Equal(3, vinnie.Level);

                game.Quit();
                var saved = game.Saved<UserHenchman>().Single(x => x.HenchmanId == 1);
                Assert.Equal(3, saved.Level);
                Assert.False(saved.IsNew);
                // 200 + 800 = 1000. The refused tap and the tap at MAX add nothing.
                Assert.Equal(1000, game.Saved<UserStats>().Single().HenchmanUpgradeCoinsSpent);
            }
        }

        // A duplicate hire raises the skill level, and the skill goes on with its level's amount, up to level 5;
        // beyond it the duplicate is paid by rank (100,000 coins for rank 1).
        [Fact]
        public void DuplicatesRaiseTheSkillToLevelFiveAndThenArePaidInCoins()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                var vinnie = service.GetUserHenchman(1);
                var currencyType = string.Empty;
                var currencyAmount = 0;
                for (var skillLevel = 2; skillLevel <= 5; skillLevel++)
                {
                    Assert.Same(vinnie, service.GachaHenchman("Coin", 0, ref currencyType, ref currencyAmount, 1));
                    Assert.Equal(skillLevel, vinnie.SkillLevel);
                    Assert.Equal(skillLevel, vinnie.HenchmanSkillLevel.Level);
                    // Skill id 108 stays the same at every level; only its level changes.
                    Assert.Equal(108, vinnie.HenchmanSkill.HenchmanSkillId);
                }
                // No coins are paid while the skill is still under 5.
                Assert.Equal(0, currencyAmount);

                var coin = service.UserData.UserCoin;
                service.GachaHenchman("Coin", 0, ref currencyType, ref currencyAmount, 1);
                Assert.Equal(5, vinnie.SkillLevel);
                Assert.Equal("Coin", currencyType);
                Assert.Equal(100000, currencyAmount);
                // The range allows up to 100 coins earned by the desks meanwhile.
                Assert.InRange(service.UserData.UserCoin, coin + 100000, coin + 100000 + 100);

                game.Quit();
                Assert.Equal(5, game.Saved<UserHenchman>().Single(x => x.HenchmanId == 1).SkillLevel);
                // Five duplicates: four that raised the skill and one that was paid in coins.
                Assert.Equal(5, game.Saved<UserStats>().Single().HenchmanCoinDuplicateCount);
            }
        }

        // With the four desks taken and Dominic on the bench, choosing him for a desk sends its henchman to the
        // bench; benching the desk's henchman leaves the desk empty and counts an unpaid vacation.
        [Fact]
        public void ChoosingABenchedHenchmanSwapsHimInAndBenchingEmptiesTheDesk()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                // The next offer is pushed far off, so no henchman leaves his desk during the
                // test.
                service.UserData.StartMissionRemainTime = 1000;
                foreach (var henchmanId in new[] { 2, 3, 4, 5 })
                {
                    // The four desks fill with 1 to 4, which leaves 5 on the bench.
                    service.UnlockHenchman(service.GetUserHenchman(henchmanId));
                }
                Assert.Equal(new[] { 5 }, service.IdleHenchmanList.Select(x => x.HenchmanId));
                // This picks a desk whose henchman can be swapped out now.
                var spot = service.UserHenchmanSpotList.First(x => x.UserHenchman.IsAvailable && !service.IsHoldingMission(x.UserHenchman));
                var seated = spot.UserHenchman;

                game.Tap("ViewManager/MenuButtonView", "OnHenchmanButtonClick");
                game.Tap(Menu, "OnSpotButtonClick", spot.Spot.ToString());
                Assert.Contains(Element + "/HenchmanNameText: Dominic", game.Screen());
                game.Tap(Element, "OnChooseButtonClick");
                Assert.Equal(5, spot.HenchmanId);
                Assert.Equal(new[] { seated.HenchmanId }, service.IdleHenchmanList.Select(x => x.HenchmanId));
                // Views are indexed from 0 and spots from 1.
                Assert.Same(service.GetUserHenchman(5), game.ViewManager.CharacterListView.HenchmanViewList[spot.Spot - 1].UserHenchman);

                game.Tap(Menu, "OnSpotButtonClick", spot.Spot.ToString());
                game.Tap("ViewManager/SwitchHenchmanMenuPanelView", "OnBenchButtonClick");
                Assert.Equal(0, spot.HenchmanId);
                // The bench now holds the swapped-out henchman and the one just benched.
                Assert.Equal(2, service.IdleHenchmanList.Count);

                game.Quit();
                Assert.Equal(0, game.Saved<UserHenchmanSpot>().Single(x => x.Spot == spot.Spot).HenchmanId);
                Assert.Equal(1, game.Saved<UserStats>().Single().NoPayLeaveCount);
            }
        }

        // The advisor comes when his timer runs out; his timer stands still while his offer is open; buying pays
        // the henchman's RecommendGem gems, brings the henchman to a desk and sends the advisor away.
        [Fact]
        public void TheAdvisorSellsHisHenchmanForGemsAndWaitsWhileTheOfferIsOpen()
        {
            using (var game = Game.StartPlaying())
            {
                var advisor = game.UserService.UserRecommendHenchman;
                advisor.ActionRemainTime = 1;
                WaitFor(game, () => advisor.ActionType == "Active", 1000);
                Assert.Equal(5, advisor.HenchmanId);

                game.Tap("ViewManager/HUDView", "OnRecommendHenchmanButtonClick");
                Assert.Contains(Recommend + "/PriceText: 30 Gem", game.Screen());
                // The timer is cut again with the offer open. 150 frames (3 s) pass and he is
                // still Active.
                advisor.ActionRemainTime = 1;
                game.Frames(150);
                Assert.Equal("Active", advisor.ActionType);

                var gem = game.UserService.UserData.UserGem;
                game.Tap(Recommend, "OnBuyButtonClick");
                // The range allows up to 5 gems earned meanwhile.
                Assert.InRange(game.UserService.UserData.UserGem, gem - 30, gem - 30 + 5);
                Assert.Equal("Cooldown", advisor.ActionType);
                Assert.Contains("ViewManager/EarnHenchmanPanelView/ResultText: NEW", game.Screen());

                game.Quit();
                Assert.True(game.Saved<UserHenchman>().Single(x => x.HenchmanId == 5).IsOwned);
                // Dominic takes desk 2, the first free one.
                Assert.Equal(5, game.Saved<UserHenchmanSpot>().Single(x => x.Spot == 2).HenchmanId);
                Assert.Equal("Cooldown", game.Saved<UserRecommendHenchman>().Single().ActionType);
                Assert.Equal(30, game.Saved<UserStats>().Single().RecommendHenchmanGemCount);
            }
        }

        private static void WaitFor(Game game, Func<bool> condition, int maxFrames)
        {
            // The wait goes in steps of 10 frames, so it can run up to 9 frames past maxFrames'
            // last check.
            for (var i = 0; i < maxFrames && !condition(); i += 10)
            {
                game.Frames(10);
            }
            Assert.True(condition());
        }
    }
}
