using System;
using System.IO;
using System.Linq;
using Xunit;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Tests
{
    public class StartTests
    {
        [Fact]
        public void AFirstLaunchAsksForTheNameAndASecondLaunchFindsTheSave()
        {
            string dataPath;
            int henchmanRows;
            using (var game = new Game())
            {
                dataPath = game.DataPath;
                Assert.Contains(game.Screen(), x => x.StartsWith("ViewManager/TutorialListView/AskForNameDialog(Clone)/TutorialText: "));
                game.Quit();
                Assert.Single(game.Saved<UserData>());
                henchmanRows = game.Saved<UserHenchman>().Count;
                Assert.Equal("Started", game.Saved<UserTutorial>().Single(x => x.TutorialName == "AskForNameDialog").ActionType);
            }

            using (var game = new Game(dataPath))
            {
                Assert.False(game.UserService.UserData.Inited);
                game.Quit();
                Assert.Single(game.Saved<UserData>());
                Assert.Equal(henchmanRows, game.Saved<UserHenchman>().Count);
                Assert.Single(game.Saved<UserTutorial>(), x => x.TutorialName == "AskForNameDialog");
            }
        }
    }
}
