/*
 * Keeps a set of selected column ids that can be added, removed and checked one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public class ColumnSelection
    {
        /// <summary>
        /// A hash set, so adding an id twice keeps one copy and removing an absent id does nothing.
        /// </summary>
        private readonly HashSet<ColumnId> _columnIds = new HashSet<ColumnId>();

        public ColumnSelection( IEnumerable<ColumnId> selectedColumns = null)
        {
            if (selectedColumns!=null)
            {
                _columnIds.AddRange(selectedColumns);
            }
        }

        /// <summary>
        /// Builds a new list on every read, in hash set order.
        /// </summary>
        public IReadOnlyList<ColumnId> ColumnIds => _columnIds.ToList();

        public void AddColumn(ColumnId columnId)
        {
            _columnIds.Add(columnId);
        }

        public void RemoveColumn(ColumnId columnId)
        {
            _columnIds.Remove(columnId);
        }

        public bool ContainsColumn(ColumnId columnId)
        {
            return _columnIds.Contains(columnId);
        }
    }
}
