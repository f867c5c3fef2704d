/*
 * Checks the two kinds of start over one data folder. A first launch shows the name prompt and
 * saves a new player. Then the sign-out time in the SQLite save is moved one hour back, and a
 * second launch loads that save instead of making a new one and catches up the hour away. Only the
 * data path and the count of henchman rows carry over from the first game to the second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;
using ZALNOLOR.Host;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    public class StartTests
    {
        [Fact]
        public void AFirstLaunchAsksForTheNameAndASecondLaunchFindsTheSaveAndCatchesUpTheTimeAway()
        {
            string dataPath;
            int henchmanRows;
            using (var game = new Game())
            {
                dataPath = game.DataPath;
                Assert.Contains(game.Screen(), x => x.StartsWith("ViewManager/TutorialListView/AskForNameDialog(Clone)/TutorialText: "));
                game.Tap("ViewManager/TutorialListView/AskForNameDialog(Clone)", "OnContinueButtonClick");
                Program.Find("ViewManager/InitGamePanelView/NameInputField").GetComponent<InputField>().text = "Zal";
                game.Tap("ViewManager/InitGamePanelView", "OnConfirmButtonClick");
                game.Quit();
                // After the first launch the ads gem timer is running, above zero, so its drop to
                // 0 later shows that the hour away was caught up.
                Assert.True(game.Saved<UserData>().Single().AdsGemRemainTime > 0);
                // The henchman row count is kept to show later that the second launch adds no
                // rows.
                henchmanRows = game.Saved<UserHenchman>().Count;
            }
            using (var save = new SQLite.SQLiteConnection(Path.Combine(dataPath, "user.gamedata"), SQLite.SQLiteOpenFlags.ReadWrite, false))
            {
                // The ? placeholder binds DateTime.Now minus one hour into the one user_data row.
                save.Execute("update user_data set sign_out_time = ?", DateTime.Now.AddHours(-1));
            }

            using (var game = new Game(dataPath))
            {
                Assert.Equal("Zal", game.UserService.UserPlayer.PlayerName);
                game.Quit();
                // Still a single user data row, so the second launch reused the save.
                Assert.Single(game.Saved<UserData>());
                Assert.Equal(0, game.Saved<UserData>().Single().AdsGemRemainTime);
                Assert.Equal(henchmanRows, game.Saved<UserHenchman>().Count);
                // Exactly one AskForNameDialog row, so the first-launch tutorial rows were not
                // written again.
                Assert.Single(game.Saved<UserTutorial>(), x => x.TutorialName == "AskForNameDialog");
            }
        }
    }
}
