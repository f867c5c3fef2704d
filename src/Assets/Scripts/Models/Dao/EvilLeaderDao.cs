/*
 * Reads the evil leader table through the shared static connection and maps each row to an
 * EvilLeader carrying Index, RequireAmount and StepUpLimit.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class EvilLeaderDao
    {
        private static EvilLeader Map(DB.EvilLeader evilLeader)
        {
            return new EvilLeader
            {
                Index = evilLeader.Index,
                RequireAmount = evilLeader.RequireAmount,
                StepUpLimit = evilLeader.StepUpLimit
            };
        }

        /// <summary>
        /// No sort by Index is applied, so order is whatever the table query returns.
        /// </summary>
        public static IEnumerable<EvilLeader> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.EvilLeader>().ToList().Select(Map);
        }
    } 
}
