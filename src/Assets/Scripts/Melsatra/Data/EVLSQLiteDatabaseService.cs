/*
 * Builds the game's SQLite schema: Upgrade creates one table per user-data model type inside a
 * single transaction on the inherited Connection, and commits only after every CreateTable call
 * has returned. Any exception stops the rest of the list, is logged and rolls the transaction
 * back. It is not rethrown, so the caller gets no signal that the upgrade failed.
 */
using Melsatra;
using Melsatra.Data;
using Melsatra.Unity;
using SQLite4Unity3d;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Melsatra.Data
{
    public class EVLSQLiteDatabaseService : SQLiteDatabaseService
    {
        public EVLSQLiteDatabaseService() { }

        /// <summary>
        /// previousVersion is never read, so every call runs the same full list of CreateTable
        /// calls whatever version is passed in.
        /// </summary>
        public override void Upgrade(IList<int> previousVersion)
        {
            // Opening the transaction before the first CreateTable lets the Rollback below undo
            // tables created earlier in this call when a later one throws, since SQLite schema
            // changes are transactional.
            Connection.BeginTransaction();

            try
            {
                Connection.CreateTable<ZALNOLOR.Models.DB.UserAchievement>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserAgent>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserBuff>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserData>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserDecoration>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserDecorationSpot>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserQuestSlot>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserEvent>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserEvilLeader>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserHenchman>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserHenchmanSpot>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserMail>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserMission>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserNewsRecord>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserPlayer>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserPlayerInvestment>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserPlayerSkill>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserQuest>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserQuestSlot>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserQuestTask>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserRecommendHenchman>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserSalesman>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserStats>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserStoreProductBundle>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserTutorial>(CreateFlags.None);
                Connection.CreateTable<ZALNOLOR.Models.DB.UserStoreProduct>(CreateFlags.None);
                // Reached only if every CreateTable above succeeded; an exception from Commit
                // itself also lands in the catch block.
                Connection.Commit();
            }
            catch (Exception e)
            {
                // Only the exception message is logged, not its type or stack trace.
                UnityEngine.Debug.LogError("Database Upgrade error: " + e.Message);
                Connection.Rollback();
            }
        }
    }
}
