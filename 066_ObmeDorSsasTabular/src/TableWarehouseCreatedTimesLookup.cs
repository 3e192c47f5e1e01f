/*
 * Holds a read-only map from table name to warehouse-created timestamps and looks up one table at
 * a time, returning the result as a Maybe.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;
namespace ObmeDor.Ssas.Tabular
{
    public class TableWarehouseCreatedTimesLookup
    {
        public TableWarehouseCreatedTimesLookup(IReadOnlyDictionary<string, WarehouseCreatedTimestamps> tables)
        {
            Tables = tables;
        }

        /// <summary>
        /// Starts with an empty map, so every lookup finds nothing.
        /// </summary>
        public TableWarehouseCreatedTimesLookup() : this(new Dictionary<string, WarehouseCreatedTimestamps>())
        {
        }

        public IReadOnlyDictionary<string, WarehouseCreatedTimestamps> Tables { get; }

        public Maybe<WarehouseCreatedTimestamps> GetTableTime(string tableName) => Tables.GetMaybe(tableName);
    }
}
