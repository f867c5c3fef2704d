using System;
using System.IO;
using System.Linq;
using Melsatra;
using Melsatra.Data;
using UnityEngine;
using Xunit;
using ZALNOLOR.Models;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALNOLOR.Tests
{
    // The save and the fixed data, opened as ProjectRoot.RegisterDatabase opens them.
    public class DataLayerTests : IDisposable
    {
        private readonly EVLSQLiteDatabaseService _database = new EVLSQLiteDatabaseService();
        private readonly UnitOfWork _unitOfWork = new UnitOfWork();

        public DataLayerTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "zalnolor-data-" + Guid.NewGuid().ToString("N"));
            _database.Connected += connection =>
            {
                _database.Upgrade(ApplicationDetails.GetApplicationVersion("1.0.0"));
                IDataAccessObjectExtensionMethods.UnitOfWork = _unitOfWork;
                _unitOfWork.Connection = connection;
                IDataAccessObjectExtensionMethods.Connection = connection;
            };
            _database.Disconnected += () =>
            {
                IDataAccessObjectExtensionMethods.UnitOfWork = null;
                _unitOfWork.Connection = null;
                IDataAccessObjectExtensionMethods.Connection = null;
            };
            _database.Init("user.gamedata", "app.gamedata");
            UserAgentDao.GetAll();
        }

        public void Dispose()
        {
            _database.Disconnect();
        }

        [Fact]
        public void ASavedRowReachesTheFileOnlyThroughTheUnitOfWorkAndTheCommit()
        {
            var userAgent = new ZALNOLOR.Business.UserAgent { AgentId = 1, ActionType = "Cooldown" };
            userAgent.Create();
            Assert.True(userAgent.UserAgentId > 0);

            userAgent.ActionType = "ComeTransition";
            userAgent.Save();
            _database.Connection.BeginTransaction();
            _unitOfWork.Commit();
            _database.Connection.Commit();

            _database.Disconnect();
            _database.Connect();
            Assert.Equal("ComeTransition", UserAgentDao.GetAll().Single().ActionType);
        }

        [Fact]
        public void SavesWaitWhileNoConnectionIsBound()
        {
            var userAgent = new ZALNOLOR.Business.UserAgent { AgentId = 1, ActionType = "Cooldown" };
            userAgent.Create();
            userAgent.ActionType = "Fight";
            userAgent.Save();
            _unitOfWork.Connection = null;
            _unitOfWork.Commit();

            _unitOfWork.Connection = _database.Connection;
            _database.Connection.BeginTransaction();
            _unitOfWork.Commit();
            _database.Connection.Commit();
            _database.Disconnect();
            _database.Connect();

            Assert.Equal("Fight", UserAgentDao.GetAll().Single().ActionType);
        }

        [Fact]
        public void TheFixedDataIsReadFromTheAttachedFile()
        {
            Assert.NotEmpty(HenchmanDao.GetAll());
            Assert.DoesNotContain("henchman", _database.Connection.Query<TableName>("select name from main.sqlite_master").Select(x => x.name));
        }

        [Fact]
        public void ResetDiscardsTheSave()
        {
            new ZALNOLOR.Business.UserAgent { AgentId = 1, ActionType = "Cooldown" }.Create();
            _database.Disconnect();
            _database.GetFilePath("user.gamedata", true);
            _database.Connect();

            Assert.Empty(UserAgentDao.GetAll());
        }

        private class TableName
        {
            public string name { get; set; }
        }
    }
}
