/*
 * Holds an ordered column list and a map from each column id to its position, both filled once in
 * the constructor. Ordinal reads that map, and the indexer reads the list by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using Pelvazo.Reflection;

namespace ObmeDor.Core.Relational.Data
{
    public class StreamDataTableSchema : IStreamDataTableSchema
    {
        readonly List<IColumn>            _columns  = new();
        [JsonIgnore]
        readonly IDictionary<ColumnId, int> _ordinals = new Dictionary<ColumnId, int>();

        public StreamDataTableSchema(IEnumerable<IColumn> columns)
        {
            if (columns == null) throw new ArgumentNullException(nameof(columns));
            _columns.AddRange(columns);
            // Maps each id to its index in input order. A repeated id makes Dictionary.Add throw,
            // so ids must be unique. For columns A, B, C, Ordinal(B) gives 1.
            _columns.ForEach((c, i) => { _ordinals.Add(c.Id, i); });
        }

        /// <summary>
        /// Returns a new list copy on each call, so callers cannot change the internal list.
        /// </summary>
        public         IReadOnlyList<IColumn> Columns => _columns.ToList();

            public IColumn this[int index] => _columns[index];

        public int Ordinal(ColumnId columnId)
        {
            // An id that is not in the schema throws DataTableSchemaColumnNotFoundException
            // instead of returning a sentinel.
            if (!_ordinals.TryGetValue(columnId, out var ordinal)) throw new DataTableSchemaColumnNotFoundException(columnId.ToString());
            return ordinal;
        }
    }
}
