/*
 * Refers to a column of a pipeline table by id, while remembering its last known display and
 * database names so it can be bound again after the schema changes.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class LocalColumnReference : ILocalColumnReference
	{
		private readonly ILastKnownColumnState _columnState;

		public LocalColumnReference(IColumn column) {
			_columnState = new LastKnownColumnState(column.Id, column.Name.Display, column.Name.Database);
		}

		public LocalColumnReference(IColumnReferenceState columnReferenceState) : 
			this(columnReferenceState.ColumnId, columnReferenceState.Name, columnReferenceState.DatabaseName) 
		{
		}

		public LocalColumnReference(ColumnId columnId, DisplayName name, DatabaseName databaseName) {
			_columnState = new LastKnownColumnState(columnId, name, databaseName);
		}

		public DisplayName Name => _columnState.Name;
		public DatabaseName DatabaseName => _columnState.DatabaseName;
		public ColumnId ColumnId => _columnState.ColumnId;
		public IColumn Resolve(IPipelineTableSchema schema) => schema[ColumnId];
		public ILocalColumnReference GetLatestReference(IPipelineTableSchema schema) {
			// Tries id first, then database name, then display name. For example, a column dropped
			// and re-added under the same database name gets a fresh reference with its new id. If
			// nothing matches, the old reference is returned unchanged.
			var column = Resolve(schema) ?? schema.GetColumnByName(DatabaseName) ?? schema.GetColumnByName(Name);
			return column != null ? new LocalColumnReference(column) : this;
		}
	}
}
