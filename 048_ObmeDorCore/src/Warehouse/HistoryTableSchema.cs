/*
 * Value object describing a history table's key columns, tracked columns and three revision
 * columns, with equality over all five parts. Equals and GetHashCode both treat the two column
 * lists as ordered sequences. The same columns in a different order therefore make a different
 * schema.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;
namespace ObmeDor.Core.Warehouse
{
    public sealed class HistoryTableSchema
    {
        /// <summary>
        /// The lists are kept as the passed references, not copied, so changing them after
        /// construction changes the results of Equals and GetHashCode.
        /// </summary>
        public HistoryTableSchema(IReadOnlyList<WarehouseTableColumn> keys, IReadOnlyList<WarehouseTableColumn> trackedColumns, WarehouseTableColumn revision, WarehouseTableColumn revisionStart, WarehouseTableColumn revisionEnd)
        {
            Keys = keys;
            TrackedColumns = trackedColumns;
            Revision = revision;
            RevisionStart = revisionStart;
            RevisionEnd = revisionEnd;
        }

        public IEnumerable<WarehouseTableColumn> Keys { get; }
        public IEnumerable<WarehouseTableColumn> TrackedColumns { get; }
        public WarehouseTableColumn Revision { get; }
        public WarehouseTableColumn RevisionStart { get; }
        public WarehouseTableColumn RevisionEnd { get; }

        public override bool Equals(object obj)
        {
            var other = obj as HistoryTableSchema;
            return other != null &&
                   Keys.SequenceEqual(other.Keys) &&
                   TrackedColumns.SequenceEqual(other.TrackedColumns) &&
                   EqualityComparer<WarehouseTableColumn>.Default.Equals(Revision, other.Revision) &&
                   EqualityComparer<WarehouseTableColumn>.Default.Equals(RevisionStart, other.RevisionStart) &&
                   EqualityComparer<WarehouseTableColumn>.Default.Equals(RevisionEnd, other.RevisionEnd);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = -901001830;
                // The hash is built by multiply-and-add in unchecked arithmetic, so overflow wraps
                // instead of throwing; each part feeds the running value in the same order that
                // Equals checks the parts.
                hashCode = hashCode * -1521134295 + GetSequenceHashCode(Keys);
                hashCode = hashCode * -1521134295 + GetSequenceHashCode(TrackedColumns);
                hashCode = hashCode * -1521134295 + EqualityComparer<WarehouseTableColumn>.Default.GetHashCode(Revision);
                hashCode = hashCode * -1521134295 + EqualityComparer<WarehouseTableColumn>.Default.GetHashCode(RevisionStart);
                hashCode = hashCode * -1521134295 + EqualityComparer<WarehouseTableColumn>.Default.GetHashCode(RevisionEnd);
                return hashCode;
            }
        }

        private static int GetSequenceHashCode<TItem>(IEnumerable<TItem> list) where TItem : class
        {
            if (list == null) return 0;
            // Order-sensitive fold: for items with hashes a and b the result is (seed*397 + a)*397
            // + b. An empty list gives the seed, a null list gives 0, and null items add 0.
            const int seedValue = 0x2D2816FE;
            const int primeNumber = 397;
            return list.Aggregate(seedValue, (current, item) => current * primeNumber + (item?.GetHashCode() ?? 0));
        }

    }
}
