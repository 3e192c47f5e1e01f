/*
 * Holds the column ids an unmap transform leaves unmapped, and applies add, remove and clear
 * operations directly to that list.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class UnmapTransformSettings
        :
            IWarehouseTransformSettings
    {
        private readonly IList<ColumnId> unmappedColumnIds;

        /// <summary>
        /// Keeps the caller's list itself, so edits made through this object also show in that
        /// list.
        /// </summary>
        public UnmapTransformSettings(IList<ColumnId> unmappedColumnIds)
        {
            this.unmappedColumnIds = unmappedColumnIds;
        }

        public UnmapTransformSettings() : this(new List<ColumnId>()) { }

        /// <summary>
        /// Returns a fresh copy, so callers cannot change the stored list through it.
        /// </summary>
        public IReadOnlyList<ColumnId> UnmappedColumnIds => unmappedColumnIds.ToList();

        public void AddUnmappedColumn(ColumnId columnId) => unmappedColumnIds.Add(columnId);

        public void RemoveUnmappedColumn(ColumnId columnId) => unmappedColumnIds.Remove(columnId);

        public void RemoveUnmappedColumns(IEnumerable<ColumnId> columnIds) => unmappedColumnIds.RemoveRange(columnIds);

        public void ClearSettings() => unmappedColumnIds.Clear();
    }
}
