/*
 * Refers to a column in another pipeline's schema through a last-known snapshot of its id, display
 * name and database name. Resolve looks the column up by id, then by database name when one is
 * set, then by display name. A hit replaces the snapshot with the found column's current values; a
 * miss keeps the snapshot and returns null.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class RemoteColumnReference : IRemoteColumnReference, IColumnReference
	{
		private ILastKnownColumnState _columnState;

		public RemoteColumnReference(ColumnId columnId, DisplayName name, DatabaseName databaseName)
		{
			_columnState = new LastKnownColumnState(columnId, name, databaseName);
		}

		public RemoteColumnReference(IColumn column) : this(column.Id, column.Name.Display, column.Name.Database)
		{
		}

		public DisplayName Name => _columnState.Name;

		public DatabaseName DatabaseName => _columnState.DatabaseName;

		public ColumnId ColumnId => _columnState.ColumnId;

		public IColumn Resolve(Results.IPipelineTableSchema schema)
		{
			var resolvedColumn = ResolveColumn(schema);
			if (resolvedColumn != null)
			{
				_columnState = new LastKnownColumnState(resolvedColumn.Id, resolvedColumn.Name.Display, resolvedColumn.Name.Database);
			}

			return resolvedColumn;
		}

		private IColumn? ResolveColumn(Results.IPipelineTableSchema schema) => schema[ColumnId] ?? ResolveByDatabaseName(schema) ?? schema.GetColumnByName(Name);

		/// <summary>
		/// The copy takes the current snapshot, so later resolves on either reference do not change
		/// the other.
		/// </summary>
		public IRemoteColumnReference Clone()
		{
			return new RemoteColumnReference(ColumnId, Name, DatabaseName);
		}

		private IColumn? ResolveByDatabaseName(ObmeDor.Core.DomainModel.Pipelines.Results.IPipelineTableSchema schema)
		{
			if (DatabaseName == null)
				return null;

			return schema.GetColumnByName(DatabaseName);
		}
	}
}
