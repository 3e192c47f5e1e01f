/*
 * A named set of AX table ids. The constructor copies the ids into a hash set, so duplicates
 * collapse, and Contains is a hash lookup that relies on AxTableId equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
    public class TableCollection
    {
        private readonly HashSet<AxTableId> _tableIds;

        public TableCollection(
            string name, 
            IEnumerable<AxTableId> tableIds)
        {
            _tableIds = tableIds.ToHashSet();
            this.Name = name;
        }

        public string Name { get; }

        public bool Contains(AxTableId tableId) => _tableIds.Contains(tableId);
    }
}
