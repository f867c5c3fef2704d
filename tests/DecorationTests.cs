/*
 * Drives the decoration features as a player would. Each test starts a game, taps view methods by
 * their paths, reads the screen as lines of text, and after Quit reads the saved rows. The menu
 * sells decorations and fills their spots, the switch panel changes a spot, the salesman sells at
 * a discount for gems, and the event gacha gives items and then a bonus henchman. WaitForSalesman
 * and Shown let the tests wait for the salesman's arrival and check what the office draws.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    // Decorations (G1, G2), the travelling salesman (G3) and the event gacha with its bonus (G4), from their buttons.
    public class DecorationTests
    {
        /// <summary>
        /// Screen paths of the panels tapped here; the screen lines start with these paths.
        /// </summary>
        private const string Menu = "ViewManager/DecorationMenuPanelView";
        private const string Switch = "ViewManager/SwitchDecorationMenuPanelView";
        private const string Salesman = "ViewManager/SalesmanPanelView";
        private const string Event = "ViewManager/EventPanelView";

        [Fact]
        public void BuyingFromTheMenuOwnsAndPlacesTheDecorationAndASecondBuyOfItDoesNothing()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap("ViewManager/MenuButtonView", "OnDecorationButtonClick");
                game.Tap(Menu, "OnBuyButtonClick", "2");
                // A second buy of a decoration already owned must change nothing.
                game.Tap(Menu, "OnBuyButtonClick", "2");

                // 500 after two buy taps shows that only the first one charged.
                Assert.Equal(500, game.UserService.UserStats.DecorationCoinSpent);
                // The Gold Desk now fills the boss's spot; the fern and the blank frame stay in
                // their spots.
                Assert.Contains(Menu + "/SpotListText: BossSpot: 2 Gold Desk\nPlant: 3 Fern\nPainting: 5 Blank Frame\n", game.Screen());
                Assert.Contains("ViewManager/EarnDecorationPanelView/DecorationNameText: Gold Desk", game.Screen());
                // Saved rows are checked only after Quit, as in the other tests that read them.
                game.Quit();
                Assert.True(game.Saved<UserDecoration>().Single(x => x.DecorationId == 2).IsOwned);
                Assert.Equal(2, game.Saved<UserDecorationSpot>().Single(x => x.DecorationType == "BossSpot").DecorationId);
                Assert.Equal(1, game.Saved<UserAchievement>().Single(x => x.AchievementType == "CollectDecoration").Amount);
            }
        }

        // Only an owned decoration of the spot's type can be chosen; the fern can go, the boss's desk cannot.
        [Fact]
        public void SwappingOrRemovingADecorationChangesItsSpotInTheOffice()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap("ViewManager/MenuButtonView", "OnDecorationButtonClick");
                game.Tap(Menu, "OnBuyButtonClick", "2");
                game.Tap(Menu, "OnSpotButtonClick", "BossSpot");
                // Lists the owned desks for the boss's spot and marks the placed one.
                Assert.Contains(Switch + "/ListText: 1 Old Desk\n2 Gold Desk placed\n", game.Screen());
                // The boss's spot refuses removal, and 4, the Money Tree, belongs to the plant
                // spot, so both taps leave the Gold Desk placed.
                game.Tap(Switch, "OnRemoveButtonClick");
                game.Tap(Switch, "OnSelectButtonClick", "4");
                Assert.Contains(Switch + "/SpotText: BossSpot: 2 Gold Desk", game.Screen());
                // An owned decoration of the spot's type is accepted.
                game.Tap(Switch, "OnSelectButtonClick", "1");
                Assert.Contains(Switch + "/SpotText: BossSpot: 1 Old Desk", game.Screen());

                game.Tap(Menu, "OnSpotButtonClick", "Plant");
                Assert.True(Shown(game, "Plant"));
                // The plant spot can be emptied, and only its sprite is hidden.
                game.Tap(Switch, "OnRemoveButtonClick");
                Assert.False(Shown(game, "Plant"));
                Assert.True(Shown(game, "BossSpot"));

                game.Quit();
                var spots = game.Saved<UserDecorationSpot>();
                Assert.Equal(1, spots.Single(x => x.DecorationType == "BossSpot").DecorationId);
                // 0 is what an emptied spot saves.
                Assert.Equal(0, spots.Single(x => x.DecorationType == "Plant").DecorationId);
            }
        }

        // With the Gold Desk bought, the salesman can only offer the Money Tree, dearer than the player's gems: the
        // gem store opens; with gems enough he sells it at his discount, and leaves.
        [Fact]
        public void TheSalesmanSellsAtHisDiscountAndShortOfGemsOpensTheGemStore()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap("ViewManager/MenuButtonView", "OnDecorationButtonClick");
                game.Tap(Menu, "OnBuyButtonClick", "2");
                // With the Gold Desk owned, the Money Tree is the salesman's only offer.
                WaitForSalesman(game);

                game.Tap("ViewManager/HUDView", "OnDecorationOfferButtonClick");
                // The price comes from the service's discount rule rather than from a fixed
                // number, so the test follows the data.
                var price = game.UserService.GetDecorationDiscountPrice(game.UserService.GetDecoration(4));
                Assert.Contains(Salesman + "/DecorationNameText: Money Tree", game.Screen());
                Assert.Contains(Salesman + "/BuyCurrencyText: " + price, game.Screen());
                // Short of gems, the buy opens the gem store, which asks for the same discounted
                // price, and nothing is bought.
                game.Tap(Salesman, "OnBuyButtonClick");
                Assert.Contains("ViewManager/CurrencyStorePanelView/RequireText: " + price + " Gem", game.Screen());
                Assert.False(game.UserService.GetUserDecoration(4).IsOwned);

                // 100 gems are enough for the price here, so this buy must go through.
                game.UserService.EarnGem(100);
                var gem = game.UserService.UserData.UserGem;
                game.Tap(Salesman, "OnBuyButtonClick");
                Assert.Equal(gem - price, game.UserService.UserData.UserGem);
                // After the sale the salesman's panel closes, and the saved row shows him leaving.
                Assert.False(game.ViewManager.SalesmanPanelView.gameObject.activeSelf);
                game.Quit();
                Assert.True(game.Saved<UserDecoration>().Single(x => x.DecorationId == 4).IsOwned);
                // The bought tree is placed in the plant spot.
                Assert.Equal(4, game.Saved<UserDecorationSpot>().Single(x => x.DecorationType == "Plant").DecorationId);
                Assert.Equal("LeaveTransition", game.Saved<UserSalesman>().Single().ActionType);
            }
        }

        // Buying the salesman's item from the menu pays the full price, and he leaves without a sale.
        [Fact]
        public void BuyingTheSalesmansItemFromTheMenuSendsHimAway()
        {
            using (var game = Game.StartPlaying())
            {
                WaitForSalesman(game);
                // Whatever the salesman offers is bought here from the menu instead.
                var decoration = game.UserService.UserSalesman.Decoration;
                // Gems enough whatever currency the item costs.
                game.UserService.EarnGem(100);

                game.Tap("ViewManager/MenuButtonView", "OnDecorationButtonClick");
                game.Tap(Menu, "OnBuyButtonClick", decoration.DecorationId.ToString());

                Assert.True(game.UserService.GetUserDecoration(decoration.DecorationId).IsOwned);
                Assert.Equal("LeaveTransition", game.UserService.UserSalesman.ActionType);
                // Coins and gems spent together equal the item's full price, so no discount was
                // given.
                Assert.Equal(decoration.CurrencyAmount, game.UserService.UserStats.DecorationCoinSpent + game.UserService.UserStats.DecorationGemSpent);
            }
        }

        // A pull with no tokens does nothing; five pulls at most own both items (after 2-3 duplicates only the
        // missing one can come); then the bonus henchman can be claimed, once.
        [Fact]
        public void EventPullsOwnEveryItemAndThenTheBonusHenchmanOnce()
        {
            using (var game = Game.StartPlaying())
            {
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // One server event that started a minute ago and ends in an hour, so it is running
                // during the test.
                File.WriteAllText(Path.Combine(game.DataPath, "server_events.json"),
                    "[{\"EventId\":1,\"StartTime\":" + (now - 60) + ",\"EndTime\":" + (now + 3600) + "}]");
                game.Tap("ViewManager/MenuButtonView", "OnDecorationButtonClick");
                game.Tap(Menu, "OnEventButtonClick");
                Assert.Contains(Event + "/EventNameText: 1 Phase Festival", game.Screen());

                // A pull with no tokens leaves both items unowned, shown by "-".
                game.Tap(Event, "OnGachaButtonClick");
                Assert.Contains(Event + "/ItemListText: 1 Henchman 6 Frankie Rare -\n2 Decoration 7 Event Orchid Common -\n", game.Screen());

                game.UserService.EarnPhaseToken(15);
                Assert.True(game.UserService.CanSpendCurrency("PhaseToken", 15));
                // Stops as soon as the bonus reads ready, after five pulls at most.
                for (var pull = 0; pull < 5 && !game.Screen().Contains(Event + "/BonusText: 7 Bruno ready"); pull++)
                {
                    game.Tap(Event, "OnGachaButtonClick");
                }
                Assert.Contains(Event + "/ItemListText: 1 Henchman 6 Frankie Rare owned\n2 Decoration 7 Event Orchid Common owned\n", game.Screen());
                // The detail panel shows the decoration that was won.
                Assert.Contains("ViewManager/EventDecorationDetailPanelView/DecorationNameText: Event Orchid", game.Screen());

                game.Tap(Event, "OnBonusButtonClick");
                // The second tap must not pay the bonus again; the Single check on Bruno's saved
                // row below relies on that.
                game.Tap(Event, "OnBonusButtonClick");
                Assert.Contains(Event + "/BonusText: 7 Bruno collected", game.Screen());
                Assert.Contains("ViewManager/EarnHenchmanPanelView/HenchmanNameText: Bruno", game.Screen());
                game.Quit();
                // The event decoration is placed in the plant spot.
                Assert.Equal(7, game.Saved<UserDecorationSpot>().Single(x => x.DecorationType == "Plant").DecorationId);
                Assert.True(game.Saved<UserEvent>().Single(x => x.EventId == 1).BonusCollected);
                var bruno = game.Saved<UserHenchman>().Single(x => x.HenchmanId == 7);
                Assert.True(bruno.IsOwned);
                // Bruno joins owned at skill level 1.
                Assert.Equal(1, bruno.SkillLevel);
            }
        }

        // Whether the office shows a decoration on the spot of that type (DecorationListView).
        private static bool Shown(Game game, string decorationType)
        {
            // Inactive children are included, so a hidden spot is still found; each spot's sprite
            // object is named after its decoration type.
            return game.ViewManager.DecorationListView.GetComponentsInChildren<SpriteRenderer>(true)
                .Single(x => x.gameObject.name == decorationType).gameObject.activeSelf;
        }

        // He comes when his cooldown is over and walks in from the door (about 8 s).
        private static void WaitForSalesman(Game game)
        {
            // Polls in rounds of 50 frames, up to 30 rounds, and stops early once he is Active;
            // the asserts below fail if he never comes.
            for (var i = 0; i < 30 && game.UserService.UserSalesman.ActionType != "Active"; i++)
            {
                game.Frames(50);
            }
            Assert.Equal("Active", game.UserService.UserSalesman.ActionType);
            // Once he is there, the HUD shows his offer button.
            Assert.True(game.ViewManager.HUDView.DecorationOfferButton.gameObject.activeSelf);
        }
    }
}
