namespace ObmeDor.Core.DomainModel.Pipelines
{
	using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
	using ObmeDor.Core.DomainModel.Pipelines.Results;
	using ObmeDor.Core.Relational;

	/// <summary>
	/// Reference to a column relative to the state at a clause
	/// </summary>
	public class RelationshipClauseRemoteColumnReference : IRemoteColumnReference, IColumnReference
	{
		#region Fields

		private readonly FlexibleRelationshipPrimaryKeyColumnClauseExpressionState _clauseState;

		#endregion

		#region Constructors

		/// <summary>
		/// The clause state is read on every call rather than copied, so any later change to the
		/// column in that state shows through the properties below.
		/// </summary>
		public RelationshipClauseRemoteColumnReference(FlexibleRelationshipPrimaryKeyColumnClauseExpressionState clauseState)
		{
			_clauseState = clauseState;
		}

		#endregion

		#region Properties

		public DisplayName Name => _clauseState.Column.Name;

		public DatabaseName DatabaseName => _clauseState.Column.DatabaseName;

		public ColumnId ColumnId => _clauseState.Column.ColumnId;

		#endregion

		#region Methods

		/// <summary>
		/// Resolves a column against schema including calculations aggregated in the pipeline.
		/// </summary>
		/// <remarks>
		/// We also update the name in state in case this changed or the column was no longer found and got a generic identifier.
		/// </remarks>
		public IColumn Resolve(IPipelineTableSchema schema)
		{
			// A null result leaves the stored column state untouched. Only a resolved column
			// overwrites it, with its current id, display name and database name.
			var column = _clauseState.Column.Resolve(schema);
			if (column != null)
				_clauseState.Column = new ColumnReferenceState(column.Id, column.Name.Display, column.Name.Database);
			return column;
		}

		/// <summary>
		/// The clone carries only the last known column of the clause, as RemoteColumnReference's does.
		/// </summary>
		public IRemoteColumnReference Clone()
		{
			return new RemoteColumnReference(ColumnId, Name, DatabaseName);
		}

		#endregion
	}
}
