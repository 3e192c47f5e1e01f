/*
 * Holds a fixed reference to a column as its id, display name and database name, and resolves it
 * against a pipeline table schema. The reference can be built from raw values, from another column
 * reference or from a live column, and its values do not change after construction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class ColumnReferenceState : IColumnReferenceState
    {
        public ColumnReferenceState(ColumnId columnId, DisplayName name, DatabaseName databaseName)
        {
            ColumnId = columnId;
            Name = name;
            DatabaseName = databaseName;
        }
        
        public ColumnReferenceState(IColumnReference columnReference) : this(columnReference.ColumnId, columnReference.Name, columnReference.DatabaseName)
        {
        }
                
        public ColumnReferenceState(IColumn column) : this(column.Id, column.Name.Display, column.Name.Database)
        {
        }

        public ColumnReferenceState() : this(null, null, null)
        {
        }

        public ColumnId ColumnId { get; }

        public DisplayName Name { get; }

        public DatabaseName DatabaseName { get; }
    }

    public static class ColumnReferenceStateExtensions
    {
        /// <summary>
        /// Tries the column id first, then the database name, then the display name; each later
        /// lookup runs only when the earlier one gives null.
        /// </summary>
        public static IColumn Resolve(this IColumnReferenceState state, IPipelineTableSchema schema)
        {
            return state.ColumnId.Safe(columnId => schema[columnId])
                   ?? state.DatabaseName.Safe(schema.GetColumnByName)
                   ?? schema.GetColumnByName(state.Name);
        }
    }
}
