/*
 * Loads all decoration records through the shared static connection and converts each one into a
 * business-layer Decoration. GetAll reads the whole table into a list first, then passes each
 * entry through Map, which copies every field one-for-one without conversion or checks. No filter
 * or ordering is applied.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class DecorationDao
    {
        /// <summary>
        /// A null argument throws at the first property read.
        /// </summary>
        private static Decoration Map(DB.Decoration decoration)
        {
            return new Decoration
            {
                DecorationId = decoration.DecorationId,
                Sequence = decoration.Sequence,
                Name = decoration.Name,
                Description = decoration.Description,
                DecorationType = decoration.DecorationType,
                Image = decoration.Image,
                Prefab = decoration.Prefab,
                CanRemove = decoration.CanRemove,
                Default = decoration.Default,
                RequireBlueprintCount = decoration.RequireBlueprintCount,
                PrerequisiteQuestId = decoration.PrerequisiteQuestId,
                CurrencyType = decoration.CurrencyType,
                CurrencyAmount = decoration.CurrencyAmount,
                SalesmanOnly = decoration.SalesmanOnly,
                SalesmanWeight = decoration.SalesmanWeight,
                SalesmanMinDiscount = decoration.SalesmanMinDiscount,
                SalesmanMaxDiscount = decoration.SalesmanMaxDiscount,
                SalesmanDialog = decoration.SalesmanDialog,
                EarnCurrencyType = decoration.EarnCurrencyType,
                EarnCurrencyAmount = decoration.EarnCurrencyAmount,
                EarnCooldownTime = decoration.EarnCooldownTime
            };
        }

        /// <summary>
        /// ToList runs the query once per call, but Select stays deferred, so every enumeration of
        /// the result maps the rows again into new Decoration objects.
        /// </summary>
        public static IEnumerable<Decoration> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.Decoration>().ToList().Select(Map);
        }
    } 
}
