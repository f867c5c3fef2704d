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
    public sealed class Game : IDisposable
    {
        public const int StartFrames = 200;

        public string DataPath { get; private set; }

        public Game(string dataPath = null)
        {
            PlayerLoop.Reset();
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "zalnolor-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataPath;
            MainScene.Load();
            Frames(StartFrames);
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
            Frames(1);
        }

        public List<string> Screen()
        {
            return Program.Screen().ToList();
        }

        // The rows of a table of the save, read from the file as another program would.
        public List<T> Saved<T>() where T : new()
        {
            using (var connection = new SQLite.SQLiteConnection(Path.Combine(DataPath, "user.gamedata"), SQLite.SQLiteOpenFlags.ReadOnly, false))
            {
                return connection.Table<T>().ToList();
            }
        }

        public void Quit()
        {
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
