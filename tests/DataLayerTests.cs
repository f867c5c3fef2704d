/*
 * Runs the save layer against real files, one temporary data folder per test. The database
 * service's Connected handler upgrades the schema and binds the new connection to the unit of work
 * and to the static DAO extension properties; its Disconnected handler unbinds them. Tests change
 * rows through business objects, commit the unit of work inside a transaction, then reconnect and
 * read the rows back from the file. Parallel runs are disabled for the assembly because these
 * bindings and Application.persistentDataPath are static, so tests running side by side would
 * overwrite each other's.
 */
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
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own service and unit of
        /// work.
        /// </summary>
        private readonly EVLSQLiteDatabaseService _database = new EVLSQLiteDatabaseService();
        private readonly UnitOfWork _unitOfWork = new UnitOfWork();

        public DataLayerTests()
        {
            // A fresh folder per test means each test starts with no save file.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "zalnolor-data-" + Guid.NewGuid().ToString("N"));
            // Runs on each connection, so the reconnects inside the tests bind the new connection
            // again before any DAO reads.
            _database.Connected += connection =>
            {
                _database.Upgrade(ApplicationDetails.GetApplicationVersion("1.0.0"));
                IDataAccessObjectExtensionMethods.UnitOfWork = _unitOfWork;
                _unitOfWork.Connection = connection;
                IDataAccessObjectExtensionMethods.Connection = connection;
            };
            // Clears every binding so nothing keeps using a closed connection.
            _database.Disconnected += () =>
            {
                IDataAccessObjectExtensionMethods.UnitOfWork = null;
                _unitOfWork.Connection = null;
                IDataAccessObjectExtensionMethods.Connection = null;
            };
            // Opens the save file and the fixed-data file named here.
            _database.Init("user.gamedata", "app.gamedata");
            UserAgentDao.GetAll();
        }

        public void Dispose()
        {
            // Disconnecting also triggers the unbinding above.
            _database.Disconnect();
        }

        [Fact]
        public void ASavedRowReachesTheFileOnlyThroughTheUnitOfWorkAndTheCommit()
        {
            var userAgent = new ZALNOLOR.Business.UserAgent { AgentId = 1, ActionType = "Cooldown" };
            // Create already gives the agent a key above zero, before any commit.
            userAgent.Create();
            Assert.True(userAgent.UserAgentId > 0);

            userAgent.ActionType = "ComeTransition";
            userAgent.Save();
            Commit();

            // Reconnecting makes the read come from the file, so the assertion sees only what the
            // commit wrote.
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
            // This commit runs with no connection bound; the test expects the pending save to wait
            // rather than be lost, since "Fight" must still be on file after the rebinding and
            // commit below.
            _unitOfWork.Connection = null;
            _unitOfWork.Commit();

            _unitOfWork.Connection = _database.Connection;
            Commit();
            _database.Disconnect();
            _database.Connect();

            Assert.Equal("Fight", UserAgentDao.GetAll().Single().ActionType);
        }

        [Fact]
        public void TheFixedDataIsReadFromTheAttachedFile()
        {
            Assert.NotEmpty(HenchmanDao.GetAll());
            // sqlite_master of main lists only the save's own tables, so the henchman rows must
            // come from the attached fixed-data file.
            Assert.DoesNotContain("henchman", _database.Connection.Query<TableName>("select name from main.sqlite_master").Select(x => x.name));
        }

        [Fact]
        public void ResetDiscardsTheSave()
        {
            new ZALNOLOR.Business.UserAgent { AgentId = 1, ActionType = "Cooldown" }.Create();
            _database.Disconnect();
            // Called between disconnect and connect, with true, so that the agent created above is
            // gone when the save is opened again.
            _database.GetFilePath("user.gamedata", true);
            _database.Connect();

            Assert.Empty(UserAgentDao.GetAll());
        }

        // A record removed at a commit can be created again under its key: an event, a quest slot, a henchman, a
        // decoration, a quest and a player skill.
        [Fact]
        public void ARemovedRecordCanBeCreatedAgainUnderItsKey()
        {
            // Each table is read once before its objects are created, as the constructor does for
            // the agents.
            UserEventDao.GetAll();
            UserQuestSlotDao.GetAll();
            UserHenchmanDao.GetAll();
            UserDecorationDao.GetAll();
            UserQuestDao.GetAll();
            UserPlayerSkillDao.GetAll();
            var userEvent = new ZALNOLOR.Business.UserEvent { EventId = 1 };
            var userQuestSlot = new ZALNOLOR.Business.UserQuestSlot { Slot = 1, ActionType = "Cooldown" };
            var userHenchman = new ZALNOLOR.Business.UserHenchman { HenchmanId = 1, Level = 1 };
            var userDecoration = new ZALNOLOR.Business.UserDecoration { DecorationId = 1 };
            var userQuest = new ZALNOLOR.Business.UserQuest { QuestId = 1, ActionType = "Active" };
            var userPlayerSkill = new ZALNOLOR.Business.UserPlayerSkill { PlayerSkillId = 101, Level = 1 };
            // The same objects are created again after their removal, so the second round reuses
            // each key.
            Action create = () =>
            {
                userEvent.Create();
                userQuestSlot.Create();
                userHenchman.Create();
                userDecoration.Create();
                userQuest.Create();
                userPlayerSkill.Create();
            };
            create();
            userEvent.Remove();
            userQuestSlot.Remove();
            userHenchman.Remove();
            userDecoration.Remove();
            userQuest.Remove();
            userPlayerSkill.Remove();
            // The removals reach the file only at this commit; the creates after it must then
            // succeed under the same keys.
            Commit();

            create();
            Commit();
            _database.Disconnect();
            _database.Connect();
            // After reconnecting there is exactly one row per table, holding the values first
            // given.
            Assert.Single(UserEventDao.GetAll());
            Assert.Equal("Cooldown", UserQuestSlotDao.GetAll().Single().ActionType);
            Assert.Equal(1, UserHenchmanDao.GetAll().Single().Level);
            Assert.Single(UserDecorationDao.GetAll());
            Assert.Equal("Active", UserQuestDao.GetAll().Single().ActionType);
            Assert.Equal(1, UserPlayerSkillDao.GetAll().Single().Level);
        }

        // An object saved with no row yet is written at the commit.
        [Fact]
        public void AnObjectSavedWithNoRowIsWrittenAtTheCommit()
        {
            UserEventDao.GetAll();
            // Save on an object that was never created; the commit must write it as a new row.
            new ZALNOLOR.Business.UserEvent { EventId = 2, BonusCollected = true }.Save();
            Commit();
            _database.Disconnect();
            _database.Connect();

            Assert.True(UserEventDao.GetAll().Single().BonusCollected);
        }

        /// <summary>
        /// Runs the unit of work's writes inside one transaction on the bound connection and
        /// commits that transaction.
        /// </summary>
        private void Commit()
        {
            _database.Connection.BeginTransaction();
            _unitOfWork.Commit();
            _database.Connection.Commit();
        }

        /// <summary>
        /// Row type for the sqlite_master query; its property has the name of the selected column
        /// so that the query can fill it.
        /// </summary>
        private class TableName
        {
            public string name { get; set; }
        }
    }
}
