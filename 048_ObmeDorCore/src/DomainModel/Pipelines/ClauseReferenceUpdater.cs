/*
 * Rebinds a filter clause's column references to their latest form in the schema supplied at
 * construction. UpdateClause handles the clause's own column first, then any column operand in its
 * value expression.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class ClauseReferenceUpdater : IClauseReferenceUpdater<Clause>
    {
        private readonly IPipelineTableSchema _schema;

        public ClauseReferenceUpdater(IPipelineTableSchema schema)
        {
            _schema = schema;
        }

        public void UpdateClause(Clause clause)
        {
            if (clause.Column != null)
            {
                clause.Column = clause.Column.GetLatestReference(_schema);
            }

            if (clause.ValueExpression != null)
            {
                UpdateExpression(clause.ValueExpression);
            }
        }

        private void UpdateExpression(IFilterClauseExpression expression)
        {
            // Only a column operand holds a reference; literal and parameter operands need no
            // rebinding, and unbound column operands are skipped.
            expression.Switch(
                column => { if (column.Column != null) column.Column = column.Column.GetLatestReference(_schema); },
                literal => { },
                parameter => { });
        }
    }
}
