using System;
using System.IO;
using System.Linq;
using Xunit;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    // The office's visitors and gifts: the Evil Leader's coin target (H1), agent raids and healing (H2), the
    // mailman's gift (H3) and the server-mail inbox (H4).
    public class EncounterTests
    {
        /// <summary>
        /// Paths are scene object paths as Program.Tap and Program.Screen name them; Screen lines
        /// read "path: text".
        /// </summary>
        private const string Hud = "ViewManager/HUDView";
        private const string MailReward = "ViewManager/MailRewardPanelView";
        private const string Inbox = "ViewManager/ServerMailMenuPanelView";
        private const string InboxElement = Inbox + "/ServerMailElementGrid/ServerMailElement(Clone)";

        // Runs the game a tenth of a second at a time until the condition holds, answering the trade offers that
        // come meanwhile with a no (an offer keeps the henchman at the boss), as a player would.
        private static void RunUntil(Game game, Func<bool> condition, int seconds)
        {
            // Each step is 5 frames, so 10 steps are a second at 50 frames a second. The condition
            // is checked before each step, so one that already holds runs no frames.
            for (var i = 0; i < seconds * 10 && !condition(); i++)
            {
                game.Frames(5);
                // This is checked after every step, so an offer is refused within a tenth of a
                // second. The first tap opens it and the second refuses it.
                if (game.UserService.ActiveHenchmanList.Any(x => x.ActionType == "StartMission"))
                {
                    game.Tap(Hud, "OnHenchmanBuyRecommendButtonClick");
                    game.Tap("ViewManager/MissionPanelView", "OnRejectButtonClick");
                }
            }
            // Running out of time fails the test here rather than letting the caller go on in the
            // wrong state.
            Assert.True(condition());
        }

        // The tutorial's skip leaves the Evil Leader 100 s away; the tests call him at once.
        private static void CallEvilLeader(Game game)
        {
            // Only the timer is cut, so he still arrives through the game's own steps and the wait
            // below sees him turn Active.
            game.UserService.UserEvilLeader.ActionRemainTime = 1;
            RunUntil(game, () => game.UserService.UserEvilLeader.ActionType == "Active", 20);
        }

        // Giving up with no leader there does nothing. He walks in and sets a target that the HUD shows; the boss's
        // taps reach it in time: a success (news, achievement), he walks out and cools down, and the next leader
        // is the next index up (step_up_limit 1 keeps him at 2).
        [Fact]
        public void TheEvilLeaderIsBeatenByTapsAndTheNextOneAsksMore()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                var evilLeader = service.UserEvilLeader;
                // No leader is there yet, so this only checks that the state stays Cooldown.
                game.Tap(Hud, "OnGiveUpButtonClick");
                Assert.Equal("Cooldown", evilLeader.ActionType);

                CallEvilLeader(game);
                Assert.Equal(1, evilLeader.Index);
                // Leader 1 asks for 100 coins.
                Assert.Contains(Hud + "/EvilLeaderActiveContainer/EvilLeaderCoinText: Earn 100!", game.Screen());
                RunUntil(game, () =>
                {
                    // Each poll is one press and one release. Polling stops as soon as he leaves
                    // Active.
                    game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerDown");
                    game.Tap("ViewManager/BackHUDView", "OnTapButtonPointerUp");
                    return evilLeader.ActionType != "Active";
                }, 10);
                Assert.Equal("Leave", evilLeader.ActionType);
                // On a success the amount reads exactly the 100 target.
                Assert.Equal(100, evilLeader.Amount);
                Assert.Contains(Hud + "/EvilLeaderCompleteContainer/SuccessText: Success!", game.Screen());

                RunUntil(game, () => evilLeader.ActionType == "Cooldown", 15);
                Assert.Equal(1, service.UserAchievementDict["EvilLeaderSuccessCount"].Amount);
                // During the cooldown no HUD line mentions the leader.
                Assert.DoesNotContain(game.Screen(), x => x.Contains("EvilLeader"));
                evilLeader.ActionRemainTime = 1;
                RunUntil(game, () => evilLeader.ActionType == "ComeTransition", 5);
                Assert.Equal(2, evilLeader.Index);
                // Leader 2 asks for 500.
                Assert.Equal(500, evilLeader.RequireAmount);

                game.Quit();
                // Quit writes the save, and Saved reads it back from the file.
                var saved = game.Saved<UserEvilLeader>().Single();
                Assert.Equal(2, saved.Index);
                Assert.Equal("ComeTransition", saved.ActionType);
                Assert.Equal(1, game.Saved<UserAchievement>().Single(x => x.AchievementType == "EvilLeaderSuccessCount").Amount);
            }
        }

        // The top leader (3) beaten at once leaves a next target above every leader's: the next is the top one again.
        [Fact]
        public void TheTopEvilLeaderBeatenAtOnceComesBackAsTheTop()
        {
            using (var game = Game.StartPlaying())
            {
                var evilLeader = game.UserService.UserEvilLeader;
                CallEvilLeader(game);
                // Index and target are set by hand to make him the top leader.
                evilLeader.Index = 3;
                evilLeader.RequireAmount = 2000;
                // A single amount that meets the target stands for taps that reach it at once.
                game.UserService.UpdateEvilLeaderAmount(2000);
                Assert.True(evilLeader.NextRequireAmount > 2000);

                RunUntil(game, () => evilLeader.ActionType == "Cooldown", 15);
                evilLeader.ActionRemainTime = 1;
                RunUntil(game, () => evilLeader.ActionType == "ComeTransition", 5);
                Assert.Equal(3, evilLeader.Index);
                // The next leader is index 3 again with the same 2000 target, not a higher index.
                Assert.Equal(2000, evilLeader.RequireAmount);
            }
        }

        // Giving up while he is there is a failure: no success counted, the HUD shows the failure, and the next
        // leader is not harder (index 1 cannot go down).
        [Fact]
        public void GivingUpOnTheEvilLeaderIsAFailure()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                var evilLeader = service.UserEvilLeader;
                CallEvilLeader(game);
                game.Tap(Hud, "OnGiveUpButtonClick");
                Assert.Equal("Leave", evilLeader.ActionType);
                // Failure is what separates this from a success. The amount stays under the
                // target.
                Assert.True(evilLeader.Amount < evilLeader.RequireAmount);
                Assert.Contains(Hud + "/EvilLeaderCompleteContainer/FailText: Failed!", game.Screen());

                RunUntil(game, () => evilLeader.ActionType == "Cooldown", 15);
                evilLeader.ActionRemainTime = 1;
                RunUntil(game, () => evilLeader.ActionType == "ComeTransition", 5);
                Assert.Equal(1, evilLeader.Index);
                // The achievement entry exists at 0 and is not raised by a failure.
                Assert.Equal(0, service.UserAchievementDict["EvilLeaderSuccessCount"].Amount);
            }
        }

        // Lou at a second desk while Vinnie is on a 60 s quest: the agent comes, Lou walks to the fight spot and
        // stands by, the fight begins; Lou wins and the agent's gems pop in.
        [Fact]
        public void AnAgentComesDuringAQuestAndADefenderWhoWinsEarnsGems()
        {
            using (var game = StartRaid())
            {
                var service = game.UserService;
                var lou = service.GetUserHenchman(2);
                RunUntil(game, () => service.UserAgent.ActionType == "Fight", 30);
                // The henchman at the fight spot is Lou himself, not a copy.
                Assert.Same(lou, service.UserData.FightingHenchman);
                Assert.True(lou.TotalHealth > 0 && service.UserAgent.TotalHealth > 0);
                var gem = service.UserData.UserGem;
                // With 1 health left the agent falls at Lou's next hit.
                service.UserAgent.CurrentHealth = 1;

                RunUntil(game, () => service.UserAgent.ActionType == "Cooldown", 30);
                // (a seated henchman's own gem roll may add one meanwhile)
                Assert.InRange(service.UserData.UserGem, gem + service.UserAgent.Agent.PayoutCurrencyAmount, gem + service.UserAgent.Agent.PayoutCurrencyAmount + 1);
                Assert.NotEqual("Wounded", lou.ActionType);
                gem = service.UserData.UserGem;
                game.Quit();
                // The saved gems equal the in-memory total after the payout.
                Assert.Equal(gem, game.Saved<UserData>().Single().UserGem);
            }
        }

        // The agent wins: Lou limps back to his desk wounded. Healing him with no gems does nothing; with gems his
        // detail panel pays the rush price and he is back to work.
        [Fact]
        public void ADefenderWhoLosesIsWoundedAndHealedForGems()
        {
            using (var game = StartRaid())
            {
                var service = game.UserService;
                var lou = service.GetUserHenchman(2);
                RunUntil(game, () => service.UserAgent.ActionType == "Fight", 30);
                // The agent's large health and Lou's 1 make sure Lou loses.
                service.UserAgent.CurrentHealth = 100000;
                lou.CurrentHealth = 1;
                RunUntil(game, () => lou.ActionType == "Wounded", 30);

                game.Tap("ViewManager/MenuButtonView", "OnHenchmanButtonClick");
                game.Tap("ViewManager/HenchmanMenuPanelView", "OnHenchmanButtonClick", "2");
                Assert.Contains(game.Screen(), x => x.StartsWith("ViewManager/HenchmanDetailPanelView/StateText: Wounded "));
                Assert.Contains(game.Screen(), x => x.StartsWith("ViewManager/HenchmanDetailPanelView/RecoverCostText: ") && x.EndsWith(" Gem"));
                var gem = service.UserData.UserGem;
                // This drains the boss to zero gems so the first heal cannot be paid.
                service.SpendGem(gem);
                game.Tap("ViewManager/HenchmanDetailPanelView", "OnRecoverButtonClick");
                Assert.Equal("Wounded", lou.ActionType);

                // The same gems are given back, so the price is measured from a known total.
                service.EarnGem(gem);
                game.Tap("ViewManager/HenchmanDetailPanelView", "OnRecoverButtonClick");
                Assert.Equal("Idle", lou.ActionType);
                // the rush price of the 5 s left at most: half a gem a second, rounded up
                Assert.InRange(gem - service.UserData.UserGem, 1, 3);
            }
        }

        /// <summary>
        /// This is shared by the raid tests. The caller owns and disposes the game. The last
        /// argument picks henchman 2 (Lou), as 1 picks Vinnie in HenchmanTests. The text and amount
        /// outputs are not used.
        /// </summary>
        private static Game StartRaid()
        {
            var game = Game.StartPlaying();
            var text = string.Empty;
            var amount = 0;
            game.UserService.GachaHenchman("Coin", 0, ref text, ref amount, 2);
            // Quest slot 1 for 60 s takes Vinnie away for the whole raid, so Lou is the one who
            // fights.
            game.UserService.StartQuest(game.UserService.UserQuestSlotDict[1], 60);
            // A 1 s timer brings the agent almost at once.
            game.UserService.UserAgent.ActionRemainTime = 1;
            return game;
        }

        // The mailman's gift: opening it pays it (here the intern's buff, whose coins pop in) and sends him
        // away. A video gift (drawn while ads were there) cannot be opened without the video, and the video finds
        // no ad; it is rejected and nothing is paid.
        [Fact]
        public void TheMailmansGiftIsOpenedOrRejectedAndItsVideoFindsNoAd()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                var userMail = service.UserMail;
                // Vinnie benched: no desk earns meanwhile.
                service.DismissHenchman(service.GetUserHenchman(1));
                RunUntil(game, () => userMail.ActionType == "Present", 10);
                // The mail and its id are both replaced so the two agree.
                userMail.Mail = service.MailList.Single(x => x.MailType == "AutoEarnCoin");
                userMail.MailId = userMail.Mail.MailId;
                // This is read after the opening frames and before the tap, so only the buff's
                // coins count.
                var coin = service.UserData.UserCoin;
                game.Tap(Hud, "OnMailButtonClick");
                Assert.Contains(MailReward + "/MailTypeText: AutoEarnCoin", game.Screen());
                game.Tap(MailReward, "OnOpenButtonClick");
                Assert.Equal("Cooldown", userMail.ActionType);
                Assert.Equal(1, service.UserAchievementDict["MailCollectCount"].Amount);
                // The intern taps for the boss: amount 2 x Boss Tap 5 = 10 coins a second for 10 s, each pop paid once.
                game.Frames(650);
                // The gain is exactly 100 because no desk earns and no pop is paid twice.
                Assert.Equal(coin + 100, service.UserData.UserCoin);

                RunUntil(game, () => userMail.ActionType == "Present", 10);
                // Single throws unless exactly one mail in the list needs a video.
                userMail.Mail = service.MailList.Single(x => x.WatchAds);
                userMail.MailId = userMail.Mail.MailId;
                game.Tap(Hud, "OnMailButtonClick");
                game.Tap(MailReward, "OnOpenButtonClick");
                // Opening without the video leaves the gift where it was.
                Assert.Equal("Present", userMail.ActionType);
                game.Tap(MailReward, "OnVideoButtonClick");
                Assert.Contains("ViewManager/AlertPanelView/AlertText: No video is available right now.", game.Screen());
                Assert.Equal("Present", userMail.ActionType);
                Assert.False(userMail.AdsWatched);
                game.Tap("ViewManager/AlertPanelView", "OnConfirmButtonClick");
                game.Tap(MailReward, "OnRejectButtonClick");
                Assert.Equal("Cooldown", userMail.ActionType);
                // A rejected gift is not counted as collected, so the count stays at 1.
                Assert.Equal(1, service.UserAchievementDict["MailCollectCount"].Amount);
                game.Quit();
                Assert.Equal("Cooldown", game.Saved<UserMail>().Single().ActionType);
                // A video that found no ad counts no view.
                Assert.Equal(0, game.Saved<UserStats>().Single().VideoViews);
            }
        }

        // The inbox lists the server's mails; collecting one takes it off the server and pays its reward (coins,
        // gems, a henchman); a second tap on a collected mail finds it gone and pays nothing.
        [Fact]
        public void ServerMailIsCollectedOnceEach()
        {
            using (var game = Game.StartPlaying())
            {
                var service = game.UserService;
                // The inbox reads its mails from this file in the game's data folder. It is
                // written before the inbox is opened.
                var mailFile = Path.Combine(game.DataPath, "server_mail.json");
                // The trader reward's value 3 is the henchman id that is checked below (Marco).
                File.WriteAllText(mailFile, "[{\"MailId\":1,\"Message\":\"Welcome gift\",\"RewardList\":[{\"RewardType\":\"coin\",\"RewardValue\":500}]},"
                    + "{\"MailId\":2,\"Message\":\"Sorry for the downtime\",\"RewardList\":[{\"RewardType\":\"gem\",\"RewardValue\":20}]},"
                    + "{\"MailId\":3,\"Message\":\"A new recruit\",\"RewardList\":[{\"RewardType\":\"trader\",\"RewardValue\":3}]}]");
                game.Tap(Hud, "OnServerMailButtonClick");
                // The count reads as mails over the inbox's limit of 30.
                Assert.Contains(Inbox + "/MailCountText: 3 / 30", game.Screen());
                Assert.Contains(InboxElement + "/MailMessageText: Welcome gift", game.Screen());

                var coin = service.UserData.UserCoin;
                // The first element is held before it is collected, so it can be tapped again once
                // it is off the screen.
                var first = game.ViewManager.ServerMailMenuPanelView.List[0];
                game.Tap(InboxElement, "OnRewardButtonClick");
                Assert.Equal(coin + 500, service.UserData.UserCoin);
                Assert.Contains("ViewManager/EarnCurrencyPanelView/AmountText: 500", game.Screen());
                Assert.Contains(Inbox + "/MailCountText: 2 / 30", game.Screen());
                // The second tap is called directly, since the element is no longer on the screen
                // to tap.
                first.OnRewardButtonClick();
                Assert.Equal(coin + 500, service.UserData.UserCoin);
                // The list still holds two, so the repeated tap removed nothing more.
                Assert.Equal(2, game.ViewManager.ServerMailMenuPanelView.List.Count);

                // Each reward's panel is closed before the next mail is tapped.
                game.Tap("ViewManager/EarnCurrencyPanelView", "OnCollectButtonClick");
                var gem = service.UserData.UserGem;
                game.Tap(InboxElement, "OnRewardButtonClick");
                Assert.Equal(gem + 20, service.UserData.UserGem);
                game.Tap("ViewManager/EarnCurrencyPanelView", "OnCollectButtonClick");
                game.Tap(InboxElement, "OnRewardButtonClick");
                Assert.True(service.GetUserHenchman(3).IsOwned);
                Assert.Contains("ViewManager/EarnHenchmanOverlayView/HenchmanNameText: Marco", game.Screen());
                Assert.Contains(Inbox + "/MailCountText: 0 / 30", game.Screen());
                // Once every mail is collected the file holds an empty JSON array.
                Assert.Equal("[]", File.ReadAllText(mailFile));

                gem = service.UserData.UserGem;
                game.Quit();
                Assert.Equal(gem, game.Saved<UserData>().Single().UserGem);
                Assert.True(game.Saved<UserHenchman>().Single(x => x.HenchmanId == 3).IsOwned);
            }
        }
    }
}
