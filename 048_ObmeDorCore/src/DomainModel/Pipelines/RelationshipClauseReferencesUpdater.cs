using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
namespace ObmeDor.Core.DomainModel.Pipelines 
{
	using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
	using ObmeDor.Core.DomainModel.Pipelines.Filter;

	/// <summary>
	/// When pipeline reference module ids change, we need to set these to the new reference id.
	/// </summary>
	public class RelationshipClauseReferencesUpdater
	{
		#region Fields

		// Provides methods for updating clause references.
		private readonly FlexibleRelationshipForeignKeyClauseExpressionReferenceUpdater _foreignKeyReferencesUpdater;
		/// <summary>
		/// The foreign key updater changes its expression in place, while the primary key updater
		/// hands back a state that has to be assigned back to the clause.
		/// </summary>
		private readonly FlexibleRelationshipPrimaryKeyClauseExpressionReferenceUpdater _primaryKeyReferencesUpdater;

		#endregion

		#region Constructors

		public RelationshipClauseReferencesUpdater(
			FlexibleRelationshipForeignKeyClauseExpressionReferenceUpdater foreignKeyReferencesUpdater,
			FlexibleRelationshipPrimaryKeyClauseExpressionReferenceUpdater primaryKeyReferencesUpdater)
		{
			_foreignKeyReferencesUpdater = foreignKeyReferencesUpdater;
			_primaryKeyReferencesUpdater = primaryKeyReferencesUpdater;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates references in both the clauses and nested groups
		/// </summary>
		public void UpdateReferences(IClauseNodeState<IRelationshipClauseState> node)
		{
			// Only leaf clauses carry references. A group is reached through its children, so this
			// method has to be called on every node, not just on the root.
			node.Switch(
				clause =>
				{
					UpdateClauseReferences(clause);
				},
				group =>
				{
					// No need to update group references. Their children will be updated.
				});
		}

		/// <summary>
		/// Updates references within the clause
		/// </summary>
		private void UpdateClauseReferences(IRelationshipClauseState leaf)
		{
			// Either expression may be null on a clause that is not yet complete. That side is
			// then skipped rather than handed to the updater.
			if (leaf.ForeignKeyExpression != null)
				_foreignKeyReferencesUpdater.UpdateExpression(leaf.ForeignKeyExpression);

			// The returned state replaces the old one. Dropping the assignment would lose the
			// updated references.
			if (leaf.PrimaryKeyExpressionState != null)
				leaf.PrimaryKeyExpressionState = _primaryKeyReferencesUpdater.GetWithUpdatedReferences(leaf.PrimaryKeyExpressionState);
		}

		#endregion
	}
}
