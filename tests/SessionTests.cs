/*
 * Drives a game session through its buttons and frames inside a hosted game, one fresh game per
 * test, and checks what the screen shows, what the user service holds and what is saved after a
 * quit. Each test creates its Game in a using block, so the game is disposed even when an
 * assertion fails. One test closes a game and opens another on the same data folder, editing the
 * SQLite save in between to put the player in a chosen state. Screen() yields lines of the form
 * path: text, which the assertions match whole or by prefix. The helpers EnterName, WaitForText
 * and PressBack bundle the taps and frame steps that several tests repeat.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALNOLOR.Host;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    // The first launch's name and character (A2), the tutorial (L2), pause, resume and quit (A5), reset (A6) and
    // the settings (A7, with more games), from their buttons.
    public class SessionTests
    {
        /// <summary>
        /// Prefix of every tutorial dialog's path; each dialog is an instance named with (Clone),
        /// so a full path is Tutorial + step + "(Clone)".
        /// </summary>
        private const string Tutorial = "ViewManager/TutorialListView/";

        // A blank name is refused.
        [Fact]
        public void TheNameAndCharacterStartTheGameClockAndTheFirstIntroDialog()
        {
            using (var game = new Game())
            {
                // Character 2 is chosen here and never again, so the saved PlayerCharacterId of 2
                // at the end shows the choice outlived the refused first confirm.
                EnterName(game, " ", 2);
                game.Tap("ViewManager/InitGamePanelView", "OnConfirmButtonClick");
                // The refused confirm leaves the panel open and the user data not yet inited.
                Assert.True(game.ViewManager.InitGamePanelView.gameObject.activeSelf);
                Assert.False(game.UserService.UserData.Inited);

                // Only the name text is replaced; the character picked in EnterName stays
                // selected.
                Program.Find("ViewManager/InitGamePanelView/NameInputField").GetComponent<InputField>().text = "Zal";
                // The clock is still at zero before a valid confirm, so the later check that it is
                // above zero shows that the confirm started it.
                Assert.Equal(0f, game.UserService.CurrentGameTime);
                game.Tap("ViewManager/InitGamePanelView", "OnConfirmButtonClick");
                // The dialog types its text over frames, and the exact-text assertion below needs
                // the whole line, so the test waits for it first.
                WaitForText(game, "IntroDialog1");

                Assert.Contains(Tutorial + "IntroDialog1(Clone)/TutorialText: I am Zal, and one day this whole city will be mine!", game.Screen());
                Assert.True(game.UserService.CurrentGameTime > 0f);
                // The saved rows are read after the quit; Single() also requires exactly one
                // player row and one user data row.
                game.Quit();
                var player = game.Saved<UserPlayer>().Single();
                Assert.Equal("Zal", player.PlayerName);
                Assert.Equal(2, player.PlayerCharacterId);
                Assert.True(game.Saved<UserData>().Single().Inited);
            }
        }

        // Continue is refused while the text still types; then it finishes the step and the next one starts.
        [Fact]
        public void ContinueFinishesAStepAndStartsTheNextAndIntroDialog4BringsUpTheHUD()
        {
            using (var game = new Game())
            {
                EnterName(game, "Zal", 0);
                game.Tap("ViewManager/InitGamePanelView", "OnConfirmButtonClick");
                // This tap comes before any frame has passed, while IntroDialog1 is still typing,
                // so the step is still only reported as started.
                game.Tap(Tutorial + "IntroDialog1(Clone)", "OnContinueButtonClick");
                Assert.True(game.UserService.IsTutorialStarted("IntroDialog1"));

                // For each step, wait for the full text, then Continue; the step must then be
                // finished. After IntroDialog3 the loop leaves IntroDialog4 started.
                foreach (var step in new[] { "IntroDialog1", "IntroDialog2", "IntroDialog3" })
                {
                    WaitForText(game, step);
                    game.Tap(Tutorial + step + "(Clone)", "OnContinueButtonClick");
                    Assert.True(game.UserService.IsTutorialFinished(step));
                }
                Assert.True(game.UserService.IsTutorialStarted("IntroDialog4"));
                // No HUD line is on screen while IntroDialog4 is still pending.
                Assert.DoesNotContain(game.Screen(), x => x.StartsWith("ViewManager/HUDView/"));

                WaitForText(game, "IntroDialog4");
                game.Tap(Tutorial + "IntroDialog4(Clone)", "OnContinueButtonClick");
                // Only after the last intro dialog is continued does the HUD appear, and no
                // tutorial dialog remains on screen.
                Assert.Contains("ViewManager/HUDView/CoinText: 1T", game.Screen());
                Assert.DoesNotContain(game.Screen(), x => x.StartsWith(Tutorial));
            }
        }

        [Fact]
        public void TheSkipFinishesEveryStepAndHiresTheFirstHenchman()
        {
            // StartPlaying hands over a game past the first launch; the assertions check the state
            // it leaves: coin text 1,000, no tutorial dialog, every saved tutorial row Finished
            // and exactly one owned henchman.
            using (var game = Game.StartPlaying())
            {
                Assert.Contains("ViewManager/HUDView/CoinText: 1,000", game.Screen());
                Assert.DoesNotContain(game.Screen(), x => x.StartsWith(Tutorial));
                game.Quit();
                Assert.All(game.Saved<UserTutorial>(), x => Assert.Equal("Finished", x.ActionType));
                Assert.Single(game.Saved<UserHenchman>(), x => x.IsOwned);
            }
        }

        // A player past Massive Coin with every desk taken: the henchman the advisor brings finds no desk, and the
        // tutorial's last chain (the dialog, his details, a desk) runs to its end.
        [Fact]
        public void AHenchmanWhoFindsNoDeskStartsTheLastTutorialChain()
        {
            // The data folder outlives the first game, so the second game can reopen the same
            // save.
            string dataPath;
            using (var game = Game.StartPlaying())
            {
                dataPath = game.DataPath;
                // Henchmen 2, 3 and 4 are unlocked on top of what StartPlaying gives; the game is
                // closed before the save file is edited directly.
                foreach (var henchmanId in new[] { 2, 3, 4 })
                {
                    game.UserService.UnlockHenchman(game.UserService.GetUserHenchman(henchmanId));
                }
            }
            // Opened ReadWrite without Create, so user.gamedata must already be in the data
            // folder; the last argument is sqlite-net's storeDateTimeAsTicks, set to false.
            using (var save = new SQLite.SQLiteConnection(System.IO.Path.Combine(dataPath, "user.gamedata"), SQLite.SQLiteOpenFlags.ReadWrite, false))
            {
                // Puts the three steps of the last chain back to None, since the skip left every
                // tutorial row Finished and the chain could not run again.
                save.Execute("update user_tutorial set action_type = 'None' where tutorial_name in ('NinethHenchmanDialog', 'HenchmanDetailButton', 'SwitchHenchmanButton')");
                // the advisor comes at once, the salesman (who would keep him waiting) much later
                save.Execute("update user_recommend_henchman set action_remain_time = 1");
                save.Execute("update user_salesman set action_remain_time = 1000");
            }
            using (var game = new Game(dataPath))
            {
                // The loop polls this one object for up to 100 rounds of 10 frames and stops as
                // soon as it is Active; the assertion after it fails if 1,000 frames were not
                // enough.
                var advisor = game.UserService.UserRecommendHenchman;
                for (var i = 0; i < 100 && advisor.ActionType != "Active"; i++)
                {
                    game.Frames(10);
                }
                Assert.Equal("Active", advisor.ActionType);
                // Buying the recommended henchman with every desk taken is what brings up
                // NinethHenchmanDialog.
                game.Tap("ViewManager/HUDView", "OnRecommendHenchmanButtonClick");
                game.Tap("ViewManager/RecommendHenchmanPanelView", "OnBuyButtonClick");
                WaitForText(game, "NinethHenchmanDialog");
                Assert.Contains(Tutorial + "NinethHenchmanDialog(Clone)/TutorialText: Your office is full. Let's rearrange the crew.", game.Screen());

                // Continue on the dialog moves the chain to HenchmanDetailButton, then the
                // henchman button "5" moves it to SwitchHenchmanButton.
                game.Tap(Tutorial + "NinethHenchmanDialog(Clone)", "OnContinueButtonClick");
                Assert.True(game.UserService.IsTutorialStarted("HenchmanDetailButton"));
                game.Tap("ViewManager/HenchmanMenuPanelView", "OnHenchmanButtonClick", "5");
                Assert.True(game.UserService.IsTutorialStarted("SwitchHenchmanButton"));
                // a desk whose henchman is not away or asleep
                var spot = game.UserService.UserHenchmanSpotList.First(x => x.UserHenchman.CanSwitch);
                game.Tap("ViewManager/HenchmanMenuPanelView", "OnSpotButtonClick", spot.Spot.ToString());
                game.Quit();
                // Once a desk is chosen the chain has run to its end, and every saved tutorial row
                // reads Finished.
                Assert.All(game.Saved<UserTutorial>(), x => Assert.Equal("Finished", x.ActionType));
            }
        }

        // Pause saves the sign-out time; on resume the time away is caught up: the offline vault fills only after 300 s.
        [Fact]
        public void PauseSavesTheSignOutTimeAndResumeFillsTheVaultOnlyAfterFiveMinutesAway()
        {
            using (var game = Game.StartPlaying())
            {
                // OnApplicationPause(true) is sent to the running behaviours; the save is read at
                // once, so the pause alone wrote SignOutTime within the last 5 s.
                PlayerLoop.SendToAll("OnApplicationPause", true);
                Assert.True(DateTime.Now - game.Saved<UserData>().Single().SignOutTime < TimeSpan.FromSeconds(5));
                // Backdating the in-memory time to 290 s ago makes the resume see 290 s away,
                // under the 300 s mark, so the vault stays at 0.
                game.UserService.UserData.SignOutTime = DateTime.Now.AddSeconds(-290);
                PlayerLoop.SendToAll("OnApplicationPause", false);
                game.Frames(5);
                Assert.Equal(0, game.UserService.UserData.OfflineVaultCoin);

                PlayerLoop.SendToAll("OnApplicationPause", true);
                // The backdating must follow the pause, because the pause sets SignOutTime to now;
                // 600 s away passes the 300 s mark.
                game.UserService.UserData.SignOutTime = DateTime.Now.AddSeconds(-600);
                PlayerLoop.SendToAll("OnApplicationPause", false);
                game.Frames(5);
                // The filled amount is kept to compare with what the quit saves.
                long vault = game.UserService.UserData.OfflineVaultCoin;
                Assert.True(vault > 0);
                Assert.True(game.ViewManager.HUDView.OfflineVaultButton.gameObject.activeSelf);
                game.Quit();
                Assert.Equal(vault, game.Saved<UserData>().Single().OfflineVaultCoin);
            }
        }

        // The Back key asks first: cancel closes the question and the game goes on, confirm quits and saves.
        [Fact]
        public void TheBackKeyAsksBeforeQuittingAndTheQuitSaves()
        {
            using (var game = Game.StartPlaying())
            {
                // Back opens the quit question, whose message line is on screen.
                PressBack(game);
                Assert.Contains(game.Screen(), x => x.StartsWith("ViewManager/QuitGamePanelView/MessageText: "));
                game.Tap("ViewManager/QuitGamePanelView", "OnCancelButtonClick");
                Assert.DoesNotContain(game.Screen(), x => x.StartsWith("ViewManager/QuitGamePanelView/"));
                // After cancel, no quit was requested.
                Assert.False(Application.QuitRequested);

                PressBack(game);
                // No frame passes between the confirm and the checks, so the quit request and the
                // saved sign-out time come from the tap itself.
                Program.Tap("ViewManager/QuitGamePanelView", "OnConfirmButtonClick", null);
                Assert.True(Application.QuitRequested);
                Assert.True(DateTime.Now - game.Saved<UserData>().Single().SignOutTime < TimeSpan.FromSeconds(5));
            }
        }

        [Fact]
        public void TheSettingsSetTheLanguageAndTheVolumesAndKeepThemInThePlayerPrefs()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap("ViewManager/HUDView", "OnSettingButtonClick");
                // Button arguments are strings: the language code, then each volume as a percent
                // from 0 to 100.
                game.Tap("ViewManager/SettingPanelView", "OnLanguageButtonClick", "FR");
                game.Tap("ViewManager/SettingPanelView", "OnMusicVolumeChanged", "40");
                game.Tap("ViewManager/SettingPanelView", "OnSoundVolumeChanged", "0");

                var screen = game.Screen();
                Assert.Contains("ViewManager/SettingPanelView/LanguageText: FR", screen);
                Assert.Contains("ViewManager/SettingPanelView/MusicVolumeText: 40%", screen);
                Assert.Contains("ViewManager/SettingPanelView/SoundVolumeText: 0%", screen);
                Assert.Equal("FR", PlayerPrefs.GetString("language"));
                // 40 on the slider is stored as 0.4 and 0 as 0; the default of 1 in each read
                // would come back if nothing had been stored.
                Assert.Equal(0.4f, PlayerPrefs.GetFloat("music_volume", 1f));
                Assert.Equal(0f, PlayerPrefs.GetFloat("sound_volume", 1f));

                // More games is reached from the same settings panel and opens its own panel.
                game.Tap("ViewManager/SettingPanelView", "OnMoreGameButtonClick");
                Assert.True(game.ViewManager.MoreGamePanelView.gameObject.activeSelf);
            }
        }

        [Fact]
        public void ResetDiscardsTheSaveAndStartsAgainAsAFirstLaunch()
        {
            using (var game = Game.StartPlaying())
            {
                game.Tap("ViewManager/HUDView", "OnSettingButtonClick");
                game.Tap("ViewManager/SettingPanelView", "OnResetGameButtonClick");
                // StartFrames frames let the reset game reach the first-launch name prompt.
                game.Frames(Game.StartFrames);

                Assert.Contains(game.Screen(), x => x.StartsWith(Tutorial + "AskForNameDialog(Clone)/TutorialText: "));
                Assert.False(game.UserService.UserData.Inited);
                game.Quit();
                // After the reset no henchman is owned, so the owned one from StartPlaying was
                // discarded.
                Assert.DoesNotContain(game.Saved<UserHenchman>(), x => x.IsOwned);
                // A null name and an empty one both pass as empty.
                Assert.Equal(string.Empty, game.Saved<UserPlayer>().Single().PlayerName ?? string.Empty);
            }
        }

        /// <summary>
        /// Goes from the opening name dialog to a filled InitGamePanelView: Continue, type the
        /// name, pick the character. It does not confirm, so each caller chooses when to confirm
        /// and can check a refusal.
        /// </summary>
        private static void EnterName(Game game, string name, int characterId)
        {
            game.Tap(Tutorial + "AskForNameDialog(Clone)", "OnContinueButtonClick");
            Program.Find("ViewManager/InitGamePanelView/NameInputField").GetComponent<InputField>().text = name;
            game.Tap("ViewManager/InitGamePanelView", "OnCharacterButtonClick", characterId.ToString());
        }

        // Frames until the step's dialog has typed its whole text.
        private static void WaitForText(Game game, string step)
        {
            string path = Tutorial + step + "(Clone)/TutorialText: ";
            // The expected line is the step's tutorial text with [PLAYER_NAME] replaced by the
            // current player name, as the dialog shows it once typed.
            string text = game.UserService.GetTutorialText(step).Replace("[PLAYER_NAME]", game.UserService.UserPlayer.PlayerName);
            // Polls in steps of 5 frames for at most 300 rounds, 1,500 frames; on timeout it
            // returns without failing, and the caller's next assertion or tap fails instead.
            for (int i = 0; i < 300 && !game.Screen().Contains(path + text); i++)
            {
                game.Frames(5);
            }
        }

        private static void PressBack(Game game)
        {
            // The key counts as down for the next frame only, so exactly one frame is stepped for
            // the game to read it.
            Input.SetKeyDownForNextFrame(KeyCode.Escape);
            game.Frames(1);
        }
    }
}
