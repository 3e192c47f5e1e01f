/*
 * Immutable pair linking a table's identifier to the view it references; both values are fixed at
 * construction.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    public class DatabaseViewReference
    {
        public DatabaseViewReference(NamedTableId tableId, NamedTableId referencedView)
        {
            TableId = tableId;
            ReferencedView = referencedView;
        }

        public NamedTableId TableId { get; }

        public NamedTableId ReferencedView { get; }
    }
}
