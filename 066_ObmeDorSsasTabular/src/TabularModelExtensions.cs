/*
 * Extension helpers over the Tabular object model: name lookups that return a Maybe,
 * find-or-create helpers that add new items to their collection, a table-and-column lookup, a
 * readiness test for a model, and choice of a compatibility level.
 */
using Pelvazo.Collections;
using Microsoft.AnalysisServices.Tabular;
using System;
using System.Linq;

namespace ObmeDor.Ssas.Tabular
{
    public static class TabularModelExtensions
    {
        /// <summary>
        /// https://learn.microsoft.com/en-us/analysis-services/tabular-models/compatibility-level-for-tabular-models-in-analysis-services?view=asallproducts-allversions#compatibility-level-for-tabular-models-in-power-bi
        /// </summary>
        public const int DefaultCompatibilityLevel = 1500;
        public const int MinimumCompatibilityLevel = 1200;

        public static Maybe<TA> FindOrNone<TA, TB>(this NamedMetadataObjectCollection<TA, TB> collection, string name)
            where TA : NamedMetadataObject
            where TB : MetadataObject
        {
            return collection.Find(name);
        }

        public static TA FindOrCreate<TA, TB>(this NamedMetadataObjectCollection<TA, TB> collection, string name, Func<string, TA> createItem)
            where TA : NamedMetadataObject
            where TB : MetadataObject
        {
            // createItem runs only when no item with that name exists, and the new item is added
            // to the collection before it is returned.
            return collection.FindOrNone(name).Or(() =>
            {
                var item = createItem(name);
                collection.Add(item);
                return item;
            });
        }

        public static TC FindSpecificTypeOrCreate<TA, TB, TC>(this NamedMetadataObjectCollection<TA, TB> collection, string name, Func<string, TC> createItem)
            where TA : NamedMetadataObject
            where TB : MetadataObject
            where TC : TA
        {
            // An existing item is cast to TC, so an item of a different subtype throws
            // InvalidCastException rather than being replaced.
            return collection.FindOrNone(name).Select(t => (TC)t).Or(() =>
            {
                var item = createItem(name);
                collection.Add(item);
                return item;
            });
        }

        public static Maybe<Column> GetTableColumn(this Model model, string columnName, string tableName)
        {
            return model.Tables.FindOrNone(tableName)
                .SelectMaybe(t => t.Columns.FindOrNone(columnName));
        }

        public static bool IsProcessed(this Model model)
        {
            // A table counts as processed only if its first partition is Ready, so a table with no
            // partitions makes the model unprocessed; a model with no tables and no relationships
            // counts as processed.
            return model.Tables
                .All(table => table.Partitions.FirstOrNone().Select(p => p.State == ObjectState.Ready).Or(false))
                && model.Relationships
                   .All(r => r.State == ObjectState.Ready);
        }

        public static int GetCompatibilityLevel(this Server server)
        {
            // Picks the highest supported level not above DefaultCompatibilityLevel: supported
            // 1200, 1400, 1500 and 1600 give 1500. If no supported level is at or below it, the
            // server's own default is used.
            return server.GetSupportedCompatibilityLevels()
                .Where(c => c <= DefaultCompatibilityLevel)
                .DefaultIfEmpty(server.DefaultCompatibilityLevel)
                .Max();
        }
    }
}
