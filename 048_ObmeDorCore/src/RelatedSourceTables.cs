/*
 * Looks up source tables by VirtualTableId from a dictionary built once in the constructor and
 * keyed on each table's TableId. The table list and the id list are both derived from that
 * dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core
{
    public class RelatedSourceTables : ISourceTables
    {

        public RelatedSourceTables(IEnumerable<ISourceTable> tables)
        {
            _tables = tables.ToDictionarySafe(t => t.TableId);
        }

        public IReadOnlyList<ISourceTable> Tables
        {
            // ToList builds a new list on every call, so each read gives the caller its own list.
            get { return _tables.Values.ToList(); }
        }

        public IReadOnlyList<VirtualTableId> TableIds
        {
            get { return _tables.Keys.ToList(); }
        }

        public ISourceTable GetTable(VirtualTableId tableId)
        {
            ISourceTable table;
            // A missing id throws SourceTableNotFoundException rather than returning null;
            // ContainsTable tests for an id without throwing.
            if (!_tables.TryGetValue(tableId, out table))
                throw new SourceTableNotFoundException(tableId);
            return table;
        }

        public bool ContainsTable(VirtualTableId tableId)
        {
            return _tables.ContainsKey(tableId);
        }

        private readonly IDictionary<VirtualTableId, ISourceTable> _tables;
    }
}
