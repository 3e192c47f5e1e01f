using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    /// <summary>
    /// Updates <see cref="IFlexibleRelationshipForeignKeyClauseExpression"/> instances so that any references point to
    /// the most up to date references in the supplied schema.
    /// </summary>
    public class FlexibleRelationshipForeignKeyClauseExpressionReferenceUpdater
    {
        private readonly IPipelineTableSchema _schema;

        public FlexibleRelationshipForeignKeyClauseExpressionReferenceUpdater(IPipelineTableSchema schema)
        {
            _schema = schema;
        }

        /// <summary>
        /// Only column references can go stale; literals and parameters hold no schema reference
        /// and are left unchanged.
        /// </summary>
        public void UpdateExpression(IFlexibleRelationshipForeignKeyClauseExpression expression)
        {
            expression.Switch(
                UpdateToLatestColumnReference,
                literal => {},
                parameter => { });
        }

        private void UpdateToLatestColumnReference(FlexibleRelationshipForeignKeyColumnClauseExpression expression)
        {
            // A clause with no column selected yet is left null rather than resolved.
            if (expression.Column != null)
            {
                expression.Column = expression.Column.GetLatestReference(_schema);
            }            
        }
    }
}
