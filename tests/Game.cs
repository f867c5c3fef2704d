using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melsatra;
using UnityEngine;
using ZALNOLOR.Host;
using ZALNOLOR.Managers;
using ZALNOLOR.Services;

namespace ZALNOLOR.Tests
{
    // The game as the host starts it: MainScene on a data folder of its own, frames run by the player loop.
    // The tests run a cheat build, whose tutorial has a skip button.
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// These frames run after the scene loads, before a test acts.
        /// </summary>
        public const int StartFrames = 200;

        public string DataPath { get; private set; }

        static Game()
        {
            // This is set once for the whole run, before any game loads the scene.
            MainScene.EnableCheat = true;
        }

        public Game(string dataPath = null)
        {
            // The player loop is static and is cleared so this game's frames start clean. Only one
            // game runs at a time.
            PlayerLoop.Reset();
            // A fresh temp folder gives each game a first launch. A given path reopens that
            // folder's save.
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "zalnolor-" + Guid.NewGuid().ToString("N"));
            // This must be set before Load, which reads and writes the save under it.
            Application.persistentDataPath = DataPath;
            MainScene.Load();
            Frames(StartFrames);
        }

        // A first launch played through the name entry and the tutorial's skip button (a cheat build), as the tests
        // of the jobs start from: the HUD is up and the first henchman is hired.
        public static Game StartPlaying()
        {
            var game = new Game();
            game.Tap("ViewManager/TutorialListView/AskForNameDialog(Clone)", "OnContinueButtonClick");
            // The name is written into the field directly in place of typing.
            Program.Find("ViewManager/InitGamePanelView/NameInputField").GetComponent<UnityEngine.UI.InputField>().text = "Zal";
            game.Tap("ViewManager/InitGamePanelView", "OnConfirmButtonClick");
            game.Frames(10);
            game.Tap("ViewManager/TutorialListView/IntroDialog1(Clone)", "OnSkipTutorialButtonClick");
            game.Frames(10);
            return game;
        }

        public UserService UserService
        {
            get { return SC.Resolve<UserService>(); }
        }

        public ViewManager ViewManager
        {
            get { return SC.Resolve<ViewManager>(); }
        }

        public void Frames(int count)
        {
            PlayerLoop.RunFrames(count);
        }

        // What a scene's button does, then one frame.
        public void Tap(string path, string method, string argument = null)
        {
            Program.Tap(path, method, argument);
            // One frame lets the tap's effects reach the state and the screen before a test
            // asserts.
            Frames(1);
        }

        public List<string> Screen()
        {
            return Program.Screen().ToList();
        }

        // The rows of a table of the save, read from the file as another program would.
        public List<T> Saved<T>() where T : new()
        {
            // The save is opened read-only and closed at once, so the game's file is left as it
            // was.
            using (var connection = new SQLite.SQLiteConnection(Path.Combine(DataPath, "user.gamedata"), SQLite.SQLiteOpenFlags.ReadOnly, false))
            {
                return connection.Table<T>().ToList();
            }
        }

        public void Quit()
        {
            // This is guarded because Dispose calls Quit again after a test has quit. The second
            // call only clears the loop.
            if (!Application.QuitRequested)
            {
                Application.Quit();
            }
            PlayerLoop.Reset();
        }

        public void Dispose()
        {
            Quit();
        }
    }
}
