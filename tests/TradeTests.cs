/*
 * Drives the trade and investment features end to end through a running game. Each test starts a
 * game and, where it needs an offer, waits frames until the first seated henchman brings one. It
 * then taps view handlers by path and method name and checks the resulting screen lines, balances
 * and object state. WaitFor moves time forward ten frames at a time and fails the test if its
 * condition never holds. Purse reads the gem or coin balance according to the mission's currency,
 * so the same checks work for either currency. Commit flushes the unit of work and then the
 * database, and each test calls it before reading saved rows through Saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using ZALNOLOR.Business;
using ZALNOLOR.Host;
using DB = ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    // Trade offers (a seated henchman's missions) and investments, through MissionPanelView and the investment panels.
    // A tap through Program.Tap runs no frame, so the purse is compared around it with no income in between.
    public class TradeTests
    {
        /// <summary>
        /// Used both as the target of taps and as the prefix of screen lines such as
        /// "/BuyPriceText: ", because each screen line is the element path, a colon and its text.
        /// </summary>
        private const string MissionPanel = "ViewManager/MissionPanelView";

        // Two trades won before (as ProjectRoot seeds for an updated game), this third win asks once for a rating and
        // "not now" thanks the player; the fourth win asks nothing.
        [Fact]
        public void AnOfferIsPaidOnceHeldAndSettledForItsResultAndTheThirdWinAsksOnceForARating()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                // The returned offer is the same object the service keeps changing, so later
                // checks on ActionType, FinishZone or ActionRemainTime read live state, and
                // FinishMission == offer compares by reference.
                var offer = WaitForOffer(game);
                var currency = offer.Mission.CurrencyType;
                Assert.Equal("Stock", offer.Mission.MissionType);

                game.Tap("ViewManager/HUDView", "OnHenchmanBuyRecommendButtonClick");
                Assert.Contains(MissionPanel + "/BuyPriceText: " + offer.BuyPrice + " " + currency, game.Screen());

                // The balance is read right before the accept, so the expected change is exactly
                // one buy price.
                var purse = Purse(game, currency);
                Program.Tap(MissionPanel, "OnAcceptButtonClick", null);
                Assert.Equal(purse - offer.BuyPrice, Purse(game, currency));
                Assert.Equal("Holding", offer.ActionType);
                // Accepting takes the offer out of StartMission.
                Assert.Null(userService.UserData.StartMission);

                // The same offer accepted a second time is not paid again.
                userService.AcceptStartMission(offer);
                Assert.Equal(purse - offer.BuyPrice, Purse(game, currency));

                // The hold's 20 s skipped; the boss is tapped so that the henchman stays awake.
                offer.ActionRemainTime = 1;
                game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerDown");
                WaitFor(game, () => userService.UserData.FinishMission == offer, 1000);

                game.Tap("ViewManager/HUDView", "OnHenchmanSellRecommendButtonClick");
                Assert.Contains(MissionPanel + "/SellPriceText: " + offer.SellPrice + " " + currency + " profit", game.Screen());
                purse = Purse(game, currency);
                // Forcing the counter to 2 just before the sale makes this sale the third win (2
                // becomes 3), which opens the rating panel; the next win makes it 4, as the saved
                // stats confirm.
                userService.UserStats.SuccessTrade = 2;
                Program.Tap(MissionPanel, "OnAcceptButtonClick", null);
                // A sale pays the offer's SellPrice into the same currency that paid the buy
                // price.
                Assert.Equal(purse + offer.SellPrice, Purse(game, currency));
                Assert.Equal("FinishMissionLeaveTransition", userService.GetUserHenchmanBySpot(offer.Spot).ActionType);

                game.Tap("ViewManager/RateOurGamePanelView", "OnBtnNotNowClick");
                Assert.True(game.ViewManager.ThanksForRatingPanelView.gameObject.activeSelf);
                game.Tap("ViewManager/ThanksForRatingPanelView", "OnBtnOKClick");
                offer = WaitForOffer(game);
                game.Tap("ViewManager/HUDView", "OnHenchmanBuyRecommendButtonClick");
                // The purse is not compared in this round, so the plain game.Tap is used.
                game.Tap(MissionPanel, "OnAcceptButtonClick");
                offer.ActionRemainTime = 1;
                WaitFor(game, () => userService.UserData.FinishMission == offer, 1000);
                game.Tap("ViewManager/HUDView", "OnHenchmanSellRecommendButtonClick");
                game.Tap(MissionPanel, "OnAcceptButtonClick");
                Assert.False(game.ViewManager.RateOurGamePanelView.gameObject.activeSelf);

                Commit(game);
                // After settlement the mission row is reset to no action and mission id 0.
                var saved = game.Saved<DB.UserMission>().Single(x => x.Spot == offer.Spot);
                Assert.Equal("None", saved.ActionType);
                Assert.Equal(0, saved.MissionId);
                // Two sales happened in this test, giving the achievement amount 2, while
                // SuccessTrade reads 4 from the forced 2 plus these two wins.
                Assert.Equal(2, game.Saved<DB.UserAchievement>().Single(x => x.AchievementType == "HenchmanSellStock").Amount);
                Assert.Equal(4, game.Saved<DB.UserStats>().Single().SuccessTrade);
                // RateUsPopup is saved as true after the popup has been shown once.
                Assert.True(game.Saved<DB.UserStats>().Single().RateUsPopup);
            }
        }

        [Fact]
        public void AnOfferLeftAloneIsRejectedWhenItsTimeRunsOutButItsTimeStopsWhileThePanelIsOpen()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                var offer = WaitForOffer(game);
                var henchman = userService.GetUserHenchmanBySpot(offer.Spot);

                game.Tap("ViewManager/HUDView", "OnHenchmanBuyRecommendButtonClick");
                var remainTime = offer.ActionRemainTime;
                // 150 frames pass with the panel open, yet the remaining time does not change.
                game.Frames(150);
                Assert.Equal(remainTime, offer.ActionRemainTime);

                game.Tap(MissionPanel, "OnCloseButtonClick");
                // All but the last 2 s of the 120 s skipped.
                offer.ActionRemainTime = 2;
                // The countdown from 2 must reach the rejected state within a budget of 300
                // frames.
                WaitFor(game, () => offer.ActionType == "None", 300);
                Assert.Null(userService.UserData.StartMission);
                // Depending on how far the walk has got within that budget, the henchman is either
                // still leaving or already idle.
                Assert.Contains(henchman.ActionType, new[] { "StartMissionLeaveTransition", "Idle" });

                Commit(game);
                Assert.Equal("None", game.Saved<DB.UserMission>().Single(x => x.Spot == offer.Spot).ActionType);
            }
        }

        [Fact]
        public void ALostTradeIsBoughtBackWithGemsOnlyWhenThePlayerHasThem()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                var offer = WaitForOffer(game);
                var currency = offer.Mission.CurrencyType;
                // The roll came out a total loss (the first trades of a new game are always won).
                offer.FinishZone = 1;
                offer.SellPrice = 0;
                game.Tap("ViewManager/HUDView", "OnHenchmanBuyRecommendButtonClick");
                game.Tap(MissionPanel, "OnAcceptButtonClick");
                offer.ActionRemainTime = 1;
                game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerDown");
                WaitFor(game, () => userService.UserData.FinishMission == offer, 1000);

                game.Tap("ViewManager/HUDView", "OnHenchmanSellRecommendButtonClick");
                Assert.Contains(MissionPanel + "/SellPriceText: 0 " + currency + " loss", game.Screen());
                // Buying back this loss costs 5 gems.
                Assert.Contains(MissionPanel + "/RecoverCostText: 5 Gem", game.Screen());

                // With too few gems the recover button does nothing.
                userService.SpendGem(userService.UserData.UserGem - 4);
                Program.Tap(MissionPanel, "OnRecoverButtonClick", null);
                Assert.Equal(4, userService.UserData.UserGem);
                // The failed recover leaves the offer waiting in MissionFinish.
                Assert.Equal("MissionFinish", offer.ActionType);

                // One more gem makes exactly 5, the cost.
                userService.EarnGem(1);
                var coin = userService.UserData.UserCoin;
                Program.Tap(MissionPanel, "OnRecoverButtonClick", null);
                // Recovering spends all 5 gems and refunds the buy price in the mission's
                // currency. For a Gem mission the balance is 5 - 5 + BuyPrice; for a Coin mission
                // gems end at 0 and coins rise by BuyPrice.
                Assert.Equal(currency == "Gem" ? offer.BuyPrice : 0, userService.UserData.UserGem);
                Assert.Equal(coin + (currency == "Coin" ? offer.BuyPrice : 0), userService.UserData.UserCoin);
                Assert.Equal("None", offer.ActionType);
                Assert.Equal("FinishMissionLeaveTransitionFail", userService.GetUserHenchmanBySpot(offer.Spot).ActionType);

                Commit(game);
                // The 5 recorded is the single recover's gem cost.
                Assert.Equal(5, game.Saved<DB.UserStats>().Single().RecoverGemCount);
                Assert.Equal("None", game.Saved<DB.UserMission>().Single(x => x.Spot == offer.Spot).ActionType);
            }
        }

        // Past the first trades, which are always won, the result is rolled on the mission zone of the henchman's
        // accuracy; with no zone at exactly that accuracy, the nearest one is rolled on.
        [Fact]
        public void PastTheFirstTradesTheResultIsRolledOnTheNearestMissionZone()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                // Pushing the sold-stock count past the initial profit count makes the result a
                // roll instead of a forced win.
                userService.GetUserAchievement("HenchmanSellStock").Amount = userService.InitialConfig.InitialMissionProfitCount + 1;
                var henchman = userService.ActiveHenchmanList.Single();
                var accuracies = new[] { userService.GetInvestmentAccuracy(henchman), userService.GetResourceAccuracy(henchman), userService.GetBlueprintAccuracy(henchman) };
                // Zones at all three accuracies of the henchman are removed, so no zone matches
                // exactly and the nearest-zone path runs.
                userService.MissionZoneList.RemoveAll(x => accuracies.Contains(x.Accuracy));

                var offer = WaitForOffer(game);
                Assert.InRange(offer.FinishZone, 1, 4);
                // The sell price is the buy price times the zone multiplier, truncated to a whole
                // number.
                Assert.Equal((long)(offer.BuyPrice * userService.GetMissionZoneMultiplier(offer.FinishZone)), offer.SellPrice);
            }
        }

        [Fact]
        public void InvestmentsAreUnlockedBoughtAndSoldThroughTheirPanels()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                game.Tap("ViewManager/MenuButtonView", "OnPlayerInvestmentButtonClick");
                game.Tap("ViewManager/PlayerInvestmentMenuPanelView", "OnBuyPlayerInvestmentButtonClick");
                // Stock 102 is listed as locked with an unlock price of 500 coins.
                Assert.Contains(game.Screen(), x => x.StartsWith("ViewManager/BuyPlayerInvestmentPanelView/ListText: ") && x.Contains("102 Evil Bank Stock ") && x.Contains(" locked 500 Coin"));

                var market = "ViewManager/BuyPlayerInvestmentPanelView";
                var coin = userService.UserData.UserCoin;
                // The investment id is passed to the handler as a string argument.
                Program.Tap(market, "OnUnlockButtonClick", "102");
                Assert.True(userService.GetUserPlayerInvestment(102).Unlocked);
                Assert.Equal(coin - 500, userService.UserData.UserCoin);

                // Buy Max: a new game's first stock starts at its lowest price, 1 coin a unit, 10 units a share.
                var acme = userService.GetUserPlayerInvestment(101);
                Assert.Equal(1f, acme.CurrentPrice);
                // Buy Max spends 100 coins on 10 shares of 10 units at 1 coin a unit. Together
                // with the 500 unlock, that is why coins drop by 600.
                Program.Tap(market, "OnBuyButtonClick", "101");
                Assert.Equal(10, acme.ShareCount);
                Assert.Equal(coin - 600, userService.UserData.UserCoin);

                // Too few coins: the unlock does nothing.
                Program.Tap(market, "OnUnlockButtonClick", "201");
                Assert.False(userService.GetUserPlayerInvestment(201).Unlocked);
                Assert.Equal(coin - 600, userService.UserData.UserCoin);

                // Rising news on the stock: the next refresh moves its price up by 2 steps of 0.5.
                var rumour = userService.NewsList.Single(x => x.NewsType == "OwnedPlayerInvestment" && x.ReferenceId == 101 && x.PriceChangeFactor > 0);
                acme.News = rumour;
                acme.NewsId = rumour.NewsId;
                game.Tap(market, "OnInvestmentButtonClick", "101");
                Program.Tap("ViewManager/PlayerInvestmentPanelView", "OnConfigTestRefreshPriceClick", null);
                // The refresh takes the price from 1 to 2, shifts the old price 1 into ChartPrice4
                // and uses up the news, so NewsId goes back to 0.
                Assert.Equal(2f, acme.CurrentPrice);
                Assert.Equal(1f, acme.ChartPrice4);
                Assert.Equal(0, acme.NewsId);
                // The 10 shares hold 100 units, shown as owned out of the total.
                Assert.Contains("ViewManager/PlayerInvestmentPanelView/ShareCountText: 100 / 100", game.Screen());
                Program.Tap("ViewManager/PlayerInvestmentPanelView", "OnSellButtonClick", null);
                // Selling all 100 units at 2 coins gives back 200 coins.
                Assert.Equal(coin - 600 + 200, userService.UserData.UserCoin);
                Assert.Equal(0, acme.ShareCount);
                // An investment with no shares left drops out of the owned list.
                Assert.DoesNotContain(acme, userService.OwnedPlayerInvestmentList);

                // Selling with no shares left does nothing.
                Program.Tap("ViewManager/PlayerInvestmentPanelView", "OnSellButtonClick", null);
                // The balance stays at coin - 600 + 200.
                Assert.Equal(coin - 400, userService.UserData.UserCoin);

                // The 1K for Black Gold is out of reach now: its Unlock has turned grey.
                game.Frames(20);
                // After some frames, the list shows the Unlock text of an investment the player
                // can no longer afford in the grey color.
                Assert.Contains(game.Screen(), x => x.StartsWith(market + "/") && x.EndsWith("/UnlockText: <color=#3c4663>Unlock</color>"));

                Commit(game);
                var saved = game.Saved<DB.UserPlayerInvestment>();
                Assert.Equal(0, saved.Single(x => x.InvestmentId == 101).ShareCount);
                Assert.True(saved.Single(x => x.InvestmentId == 102).Unlocked);
                Assert.False(saved.Single(x => x.InvestmentId == 201).Unlocked);
                var stats = game.Saved<DB.UserStats>().Single();
                // The sale counts 10, matching the 10 shares, and the best profit is the 200
                // received minus the 100 paid.
                Assert.Equal(10, stats.StockSellCount);
                Assert.Equal(100, stats.MaxPlayerInvestmentProfit);
            }
        }

        // The config-test tools act on the investment open in PlayerInvestmentPanelView: a forced pattern runs for its
        // own count of refreshes.
        [Fact]
        public void TheConfigTestCallsForceAPatternAndWriteASimulation()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                var acme = userService.GetUserPlayerInvestment(101);
                var panel = "ViewManager/PlayerInvestmentPanelView";
                game.Tap("ViewManager/MenuButtonView", "OnPlayerInvestmentButtonClick");
                game.Tap("ViewManager/PlayerInvestmentMenuPanelView", "OnBuyPlayerInvestmentButtonClick");
                game.Tap("ViewManager/BuyPlayerInvestmentPanelView", "OnInvestmentButtonClick", "101");
                // Forcing pattern 2 sets it to run for the next 5 refreshes.
                Program.Tap(panel, "OnConfigTestChangePatternClick", "2");
                Assert.Equal(2, acme.PlayerInvestmentPattern.Pattern);
                Assert.Equal(5, acme.RemainPatternCount);

                // An unknown pattern only logs.
                Program.Tap(panel, "OnConfigTestChangePatternClick", "9");
                // The forced pattern is kept, showing that the unknown pattern 9 changed nothing.
                Assert.Equal(2, acme.CurrentPattern);

                Commit(game);
                var saved = game.Saved<DB.UserPlayerInvestment>().Single(x => x.InvestmentId == 101);
                Assert.Equal(2, saved.CurrentPattern);
                Assert.Equal(5, saved.RemainPatternCount);

                // The simulation is written to this file name; the finally block deletes it even
                // when an assertion fails.
                var fileName = "investment_101.txt";
                try
                {
                    // The argument sets the row count, so the file has 10 lines.
                    Program.Tap(panel, "OnConfigTestGenerateFileClick", "10");
                    var lines = File.ReadAllLines(fileName).Select(x => x.Split('\t')).ToList();
                    Assert.Equal(10, lines.Count);
                    Assert.All(lines, x =>
                    {
                        var price = float.Parse(x[0], CultureInfo.InvariantCulture);
                        // Each simulated price stays between 1 and 3 on steps of 0.5, and the
                        // second column is 1 or 2.
                        Assert.InRange(price, 1f, 3f);
                        Assert.Equal(0f, price % 0.5f);
                        Assert.Contains(x[1], new[] { "1", "2" });
                    });
                }
                finally
                {
                    File.Delete(fileName);
                }
            }
        }

        // The offer the first seated henchman brings to the boss (the timer, then his walk).
        private static UserMission WaitForOffer(Game game)
        {
            // The offer is ready once StartMission is set, within 1000 frames.
            WaitFor(game, () => game.UserService.UserData.StartMission != null, 1000);
            return game.UserService.UserData.StartMission;
        }

        private static void WaitFor(Game game, Func<bool> done, int maxFrames)
        {
            // The condition is checked before each batch of 10 frames, and i counts frames, so
            // maxFrames bounds the total frames (1000 means at most 100 batches). The last assert
            // fails the test if the condition still does not hold.
            for (int i = 0; i < maxFrames && !done(); i += 10)
            {
                game.Frames(10);
            }
            Assert.True(done());
        }

        private static long Purse(Game game, string currency)
        {
            // Any currency other than "Gem" is read from the coin balance.
            return currency == "Gem" ? game.UserService.UserData.UserGem : game.UserService.UserData.UserCoin;
        }

        private static void Commit(Game game)
        {
            // The unit of work is committed before the database, and the tests read saved rows
            // only after both steps.
            game.UserService.CommitUnitOfWork();
            game.UserService.CommitDatabase();
        }
    }
}
