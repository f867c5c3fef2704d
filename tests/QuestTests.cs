/*
 * Plays quests, the refresh of a dynamic quest slot, achievements and the news through a Game from
 * Game.StartPlaying, by tapping scene objects by path and handler name and running frames in
 * between. Each test checks live UserService state and Screen text first, then quits and reads the
 * saved tables back with Saved, so the save is checked as written on quit. Some state is set
 * straight on UserService to skip waiting or earning. The local WaitFor only runs frames and never
 * fails, so the assertions after it catch a condition that never came.
 */
using System;
using System.Linq;
using Xunit;
using ZALNOLOR.Models.DB;
using ZALNOLOR.Views;

namespace ZALNOLOR.Tests
{
    // Quests (I1), refreshing a dynamic quest (I2), achievements (J1) and the news (L1), from their buttons.
    public class QuestTests
    {
        private const string Quest = "ViewManager/QuestPanelView";
        /// <summary>
        /// Screen lines read "path: text", so this prefix plus the expected text matches the HUD's
        /// ticker line whole.
        /// </summary>
        private const string Headline = "ViewManager/HUDView/HeadlineText: ";

        // Quest 1 asks for all the ACME shares: starting it before does nothing. With the shares, its henchman swapped
        // for Marco (5 gems), it starts (100 coins); Marco walks out and, the quest over, back. Confirming it pays 500
        // coins and 10 gems, opens quest 2 and the first dynamic slot, and tells the news; a second confirm does nothing.
        [Fact]
        public void AQuestStartsOnceItsTasksAreMetAndItsConfirmedResultPaysAndOpensTheNextQuests()
        {
            // The using block disposes the game, and so quits it, even when an assertion throws;
            // after the test's own Quit, the second call skips Application.Quit because
            // QuitRequested is already set.
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                // Vinnie brings the first trade offer; Marco, hired then, stays free
                WaitFor(game, () => userService.GetUserHenchman(1).ActionType == "StartMission", 500);
                string rewardType = null;
                int rewardAmount = 0;
                // An empty currency and a zero price with a last argument of 3 bring henchman 3,
                // the one read back as marco; the two ref outputs go unchecked here.
                userService.GachaHenchman(string.Empty, 0, ref rewardType, ref rewardAmount, 3);
                var marco = userService.GetUserHenchman(3);
                WaitFor(game, () => marco.IsAvailable, 500);

                game.Tap("ViewManager/HUDView", "OnQuestButtonClick");
                var coin = userService.UserData.UserCoin;
                // The quest's only task, HaveStock 101, is not met yet, so the slot stays Active
                // and no coins are taken, as the next two assertions and the 0/1 task count show.
                game.Tap(Quest, "OnStartButtonClick", "1");
                Assert.Equal("Active", userService.GetUserQuestSlot(1).ActionType);
                Assert.Equal(coin, userService.UserData.UserCoin);
                Assert.Contains(Quest + "/SlotListText: 1 Main Active 1 First Deal - 1 Vinnie - 100 Coin - tasks 0/1\n  HaveStock 101\n2 Dynamic Locked\n3 Dynamic Locked\n", game.Screen());

                // Buying investment 101 (ACME, as GetUserPlayerInvestment(101) below) meets the
                // HaveStock task before the second start.
                game.Tap("ViewManager/MenuButtonView", "OnPlayerInvestmentButtonClick");
                game.Tap("ViewManager/PlayerInvestmentMenuPanelView", "OnBuyPlayerInvestmentButtonClick");
                game.Tap("ViewManager/BuyPlayerInvestmentPanelView", "OnBuyButtonClick", "101");
                game.Tap(Quest, "OnSwitchHenchmanButtonClick", "1");
                // Only Marco is listed: Vinnie, the quest's current henchman, is left out, and the
                // selection costs exactly 5 gems.
                Assert.Contains("ViewManager/QuestSwitchHenchmanMenuPanelView/ListText: 3 Marco R2 Lv.1\n", game.Screen());
                var gem = userService.UserData.UserGem;
                game.Tap("ViewManager/QuestSwitchHenchmanMenuPanelView", "OnSelectButtonClick", "3");
                Assert.Equal(gem - 5, userService.UserData.UserGem);

                coin = userService.UserData.UserCoin;
                game.Tap(Quest, "OnStartButtonClick", "1");
                Assert.Equal("Started", userService.GetUserQuestSlot(1).ActionType);
                Assert.Equal(coin - 100, userService.UserData.UserCoin);
                // Five frames let the character list place Marco in an occupied transition view,
                // that is walking out.
                game.Frames(5);
                Assert.Contains(game.ViewManager.CharacterListView.GetComponentsInChildren<TransitionHenchmanView>(), x => x.IsOccupied && x.UserHenchman == marco);
                // the quest's minute passes
                userService.GetUserQuestSlot(1).ActionRemainTime = 1;
                // Up to 1500 frames, ten at a time, for Marco to come back from the quest; the
                // player then records him as QuestReturnHenchmanId.
                WaitFor(game, () => userService.UserPlayer.QuestReturnHenchmanId == 3, 1500);
                Assert.Equal("QuestReturn", marco.ActionType);

                coin = userService.UserData.UserCoin;
                gem = userService.UserData.UserGem;
                game.Tap(Quest, "OnConfirmButtonClick", "1");
                // The second confirm must pay nothing: the exact +500 and +10 below would fail if
                // it paid again.
                game.Tap(Quest, "OnConfirmButtonClick", "1");
                Assert.Equal(coin + 500, userService.UserData.UserCoin);
                Assert.Equal(gem + 10, userService.UserData.UserGem);
                Assert.Contains(Quest + "/ResultText: Success ACME is ours! +500 Coin +10 Gem", game.Screen());
                Assert.Contains(Headline + "<color=#35ddff>Another phase of the master plan is done.</color>", game.Screen());
                Assert.Equal("Idle", marco.ActionType);

                game.Quit();
                // Quest 1 is Rewarded, quest 2 opened (Active) and quest 3 still Locked, ordered
                // by QuestId.
                Assert.Equal(new[] { "Rewarded", "Active", "Locked" }, game.Saved<UserQuest>().OrderBy(x => x.QuestId).Select(x => x.ActionType));
                var slots = game.Saved<UserQuestSlot>().OrderBy(x => x.Slot).ToList();
                // The first slot moved on to main quest 2, the second slot opened with a dynamic
                // quest, and the third stays Locked.
                Assert.Equal(2, slots[0].QuestId);
                Assert.Equal("Active", slots[0].ActionType);
                Assert.Equal("Active", slots[1].ActionType);
                Assert.NotEqual(0, slots[1].DynamicQuestId);
                Assert.Equal("Locked", slots[2].ActionType);
            }
        }

        // A slot that holds a quest cannot be refreshed. A cooling dynamic slot gets a new quest at once for the rush
        // gems of the time left, never the quest another slot holds.
        [Fact]
        public void RefreshingACoolingDynamicSlotPaysTheRushGemsForAQuestNoOtherSlotHolds()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                // Marking quests 1 and 2 Rewarded and running their prerequisites opens both
                // dynamic slots without playing the quests.
                foreach (var questId in new[] { 1, 2 })
                {
                    userService.GetUserQuest(questId).ActionType = "Rewarded";
                    userService.UpdateMainQuestPrerequisites(questId);
                }
                var slot2 = userService.GetUserQuestSlot(2);
                var slot3 = userService.GetUserQuestSlot(3);
                Assert.Equal("Active", slot2.ActionType);
                Assert.Equal("Active", slot3.ActionType);
                // Ten refreshes at 3 gems each cost 30, which these 100 gems cover.
                userService.EarnGem(100);

                game.Tap("ViewManager/HUDView", "OnQuestButtonClick");
                var gem = userService.UserData.UserGem;
                // Slot 2 holds an Active quest, so the refresh is refused and the gem count stays
                // the same.
                game.Tap(Quest, "OnRefreshButtonClick", "2");
                Assert.Equal(gem, userService.UserData.UserGem);

                for (var i = 0; i < 10; i++)
                {
                    // Each round puts the slot into cooldown and prices what is left of it; a
                    // fresh cooldown's rush costs 3 gems.
                    userService.DynamicQuestCooldown(slot2);
                    var rushGem = userService.GetRushGem(slot2.ActionRemainTime);
                    gem = userService.UserData.UserGem;
                    game.Tap(Quest, "OnRefreshButtonClick", "2");
                    Assert.Equal(3, rushGem);
                    Assert.Equal(gem - rushGem, userService.UserData.UserGem);
                    Assert.Equal("Active", slot2.ActionType);
                    Assert.NotEqual(0, slot2.DynamicQuestId);
                    // Ten rounds give the new quest pick many chances to repeat slot 3's quest,
                    // which must never happen.
                    Assert.NotEqual(slot3.DynamicQuestId, slot2.DynamicQuestId);
                }

                game.Quit();
                var saved = game.Saved<UserQuestSlot>().Single(x => x.Slot == 2);
                Assert.Equal(slot2.DynamicQuestId, saved.DynamicQuestId);
                // The gems left after the refreshes are the ones saved on quit.
                Assert.Equal(userService.UserData.UserGem, game.Saved<UserData>().Single().UserGem);
            }
        }

        // Ten taps reach "Tapper I": its reward (5 gems) is paid once, however often it is tapped, and the element
        // moves on to "Tapper II".
        [Fact]
        public void AReachedAchievementPaysItsRewardOnceAndShowsTheNextTier()
        {
            using (var game = Game.StartPlaying())
            {
                for (var i = 0; i < 10; i++)
                {
                    // A pointer down and up makes one tap, each followed by a frame, so ten loops
                    // count ten taps.
                    game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerDown");
                    game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerUp");
                }
                game.Frames(250);
                game.Tap("ViewManager/HUDView", "OnAchievementButtonClick");
                const string element = "ViewManager/AchievementMenuPanelView/AchievementElementGrid/AchievementElement(Clone)";
                Assert.Contains(element + "/AchievementNameText: Tapper I", game.Screen());
                Assert.Contains(element + "/AmountText: 10/10", game.Screen());
                // A reached tier raises the reward flag before anything is claimed.
                Assert.True(game.UserService.UserData.HasAchievementReward);

                var gem = game.UserService.UserData.UserGem;
                game.Tap(element, "OnRewardButtonClick");
                // Tapping the reward twice must still pay just 5 gems, as asserted after the
                // frames.
                game.Tap(element, "OnRewardButtonClick");
                game.Frames(250);
                Assert.Equal(gem + 5, game.UserService.UserData.UserGem);
                Assert.Contains(element + "/AchievementNameText: Tapper II", game.Screen());
                // The next tier keeps the count of 10 and raises the goal to 50.
                Assert.Contains(element + "/AmountText: 10/50", game.Screen());

                game.Quit();
                // One claimed tier leaves a Rating of 1 on the TapCount achievement.
                Assert.Equal(1, game.Saved<UserAchievement>().Single(x => x.AchievementType == "TapCount").Rating);
                Assert.Equal(5, game.Saved<UserStats>().Single().AchievementGems);
                Assert.Equal(gem + 5, game.Saved<UserData>().Single().UserGem);
            }
        }

        // A pushed news item runs across the HUD at once, with its names filled in; the news menu lists it above the
        // older ones (the first hire's).
        [Fact]
        public void APushedNewsItemRunsOnTheTickerAndTheNewsMenuListsTheLatestItems()
        {
            using (var game = Game.StartPlaying())
            {
                // The boss name Zal comes from StartPlaying's name entry; decorationId 2 fills in
                // the Gold Desk.
                game.UserService.PushNews("BuyDecoration", true, decorationId: 2);
                game.Frames(1);
                Assert.Contains(Headline + "<color=#35ddff>Zal shows off a new Gold Desk.</color>", game.Screen());

                game.Tap("ViewManager/HUDView", "OnNewsButtonClick");
                // The newest item comes first, above the news of Vinnie's hire from the tutorial.
                Assert.Contains("ViewManager/NewsMenuPanelView/NewsListText: Zal shows off a new Gold Desk.\nVinnie joins Zal's crew.\n", game.Screen());

                game.Quit();
                // Rows with a NewsId of 0 are left out; two remain, the hire and the decoration.
                var records = game.Saved<UserNewsRecord>().Where(x => x.NewsId != 0).ToList();
                Assert.Equal(2, records.Count);
                Assert.Contains(records, x => x.DecorationId == 2);
                Assert.Contains(records, x => x.HenchmanId == 1);
            }
        }

        // A market headline holds its investment (no second one can come for it) until the investment's next price,
        // which it moves by its steps within the price bounds; a falling one runs in red.
        [Fact]
        public void AMarketHeadlineHoldsItsInvestmentAndMovesItsNextPrice()
        {
            using (var game = Game.StartPlaying())
            {
                var userService = game.UserService;
                // Emptying the queue and the current item lets AssignCurrentNewsRecord take the
                // pushed item at once, without waiting for the ticker.
                userService.NewsRecordQueue.Clear();
                userService.ClearCurrentNewsRecord();
                userService.PushNews("OwnedPlayerInvestment");
                userService.AssignCurrentNewsRecord();
                var news = userService.UserData.CurrentNewsRecord.News;
                var acme = userService.GetUserPlayerInvestment(101);
                Assert.Equal(news.NewsId, acme.NewsId);
                game.Frames(1);
                // A negative PriceChangeFactor picks the red scandal text; any other value picks
                // the plain rumour text.
                Assert.Contains(Headline + (news.PriceChangeFactor < 0 ? "<color=#f63f2b>Scandal hits ACME Corp.</color>" : "Rumours lift ACME Corp."), game.Screen());

                userService.PushNews("OwnedPlayerInvestment");
                // ACME already holds a headline, so a second push for an owned investment is
                // dropped and the queue stays empty.
                Assert.Empty(userService.NewsRecordQueue);

                var price = acme.CurrentPrice;
                WaitFor(game, () => acme.NewsId == 0, 500);
                // The next price moves by half the factor and is clamped to 1..3: from 2.0, a
                // factor of 1 gives 2.5, and a factor of -4 gives 0, clamped to 1.
                Assert.Equal(Math.Min(3f, Math.Max(1f, price + news.PriceChangeFactor * 0.5f)), acme.CurrentPrice);
            }
        }

        /// <summary>
        /// Checks the condition before every batch of ten frames and stops as soon as it holds or
        /// maxFrames are spent.
        /// </summary>
        private static void WaitFor(Game game, Func<bool> condition, int maxFrames)
        {
            for (var i = 0; i < maxFrames && !condition(); i += 10)
            {
                game.Frames(10);
            }
        }
    }
}
