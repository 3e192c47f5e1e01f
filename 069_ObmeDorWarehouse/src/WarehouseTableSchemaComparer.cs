using System.Collections.Generic;
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Compares a warehouse table's existing schema with the one wanted: columns (by name, through
    /// <see cref="WarehouseColumnComparer"/>), unique constraints and the primary key's clustering.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IWarehouseTableSchemaComparer) })]
    public class WarehouseTableSchemaComparer : IWarehouseTableSchemaComparer
    {
        private readonly WarehouseColumnComparer _columnComparer;

        public WarehouseTableSchemaComparer(WarehouseColumnComparer columnComparer)
        {
            _columnComparer = columnComparer;
        }

        public bool AreEquivalent(WarehouseTableSchema x, WarehouseTableSchema y)
        {
            if (x.Columns.Count != y.Columns.Count || x.PrimaryKeyIsClustered != y.PrimaryKeyIsClustered)
            {
                return false;
            }

            var columns = x.Columns.ToDictionary(c => c.Name);
            return y.Columns.All(c => columns.TryGetValue(c.Name, out var existing)
                                      && _columnComparer.AreEquivalentForSchema(existing, c)
                                      && _columnComparer.IsKeyEquivalentForWarehouse(existing, c))
                   && ConstraintsMatch(x, y);
        }

        public bool ConstraintsMatch(WarehouseTableSchema x, WarehouseTableSchema y)
        {
            return x.Constraints.Count == y.Constraints.Count
                   && x.Constraints.All(c => y.Constraints.Any(d => SameConstraint(c, d)))
                   && y.Constraints.All(d => x.Constraints.Any(c => SameConstraint(c, d)));
        }

        public IEnumerable<WarehouseTableColumn> GetAddedColumns(WarehouseTableSchema oldSchema, WarehouseTableSchema newSchema) =>
            GetAddedColumns(oldSchema.Columns, newSchema.Columns);

        public IEnumerable<WarehouseTableColumn> GetAddedColumns(IReadOnlyList<WarehouseTableColumn> oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema)
        {
            var oldNames = new HashSet<string>(oldSchema.Select(c => c.Name));
            return newSchema.Where(c => !oldNames.Contains(c.Name));
        }

        public IEnumerable<WarehouseTableColumn> GetRemovedColumns(WarehouseTableSchema oldSchema, WarehouseTableSchema newSchema) =>
            GetRemovedColumns(oldSchema.Columns, newSchema.Columns);

        public IEnumerable<WarehouseTableColumn> GetRemovedColumns(IReadOnlyList<WarehouseTableColumn> oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema) =>
            GetAddedColumns(newSchema, oldSchema);

        private static bool SameConstraint(WarehouseTableUniqueConstraint x, WarehouseTableUniqueConstraint y) =>
            x.Clustered == y.Clustered && x.Columns.SequenceEqual(y.Columns);
    }
}
