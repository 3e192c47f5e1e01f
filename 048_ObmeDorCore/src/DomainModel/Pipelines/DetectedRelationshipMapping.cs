/*
 * Pairs a foreign-key clause expression with a primary-key clause state to form one column link of
 * a detected relationship, and can also keep the source column mapping the link came from.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class DetectedRelationshipMapping : IDetectedRelationshipMapping
	{
		public DetectedRelationshipMapping(IFlexibleRelationshipForeignKeyClauseExpression foreignKey, IFlexibleRelationshipPrimaryKeyClauseExpressionState primaryKey)
		{
			ForeignKey = foreignKey;
			PrimaryKey = primaryKey;
		}

		/// <summary>
		/// Chains to the two-argument constructor first; when that constructor is used instead,
		/// OriginalSourceColumnMapping stays null.
		/// </summary>
		public DetectedRelationshipMapping(IFlexibleRelationshipForeignKeyClauseExpression foreignKey, IFlexibleRelationshipPrimaryKeyClauseExpressionState primaryKey, ISourceColumnMapping originalSourceColumnMapping) : this(foreignKey, primaryKey)
		{
			OriginalSourceColumnMapping = originalSourceColumnMapping;
		}

		#region IDetectedRelationshipMapping implementation

		public IFlexibleRelationshipForeignKeyClauseExpression ForeignKey { get; }

		public IFlexibleRelationshipPrimaryKeyClauseExpressionState PrimaryKey { get; }

		public ISourceColumnMapping OriginalSourceColumnMapping { get; }

		#endregion
	}
}
