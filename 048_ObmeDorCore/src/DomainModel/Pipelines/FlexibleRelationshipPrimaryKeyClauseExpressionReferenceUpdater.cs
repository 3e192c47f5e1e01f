/*
 * Rewrites a flexible relationship's primary-key clause expression so that its column reference
 * points at the latest reference in the given pipeline table schema. GetWithUpdatedReferences
 * branches on the expression's kind through Match. Literal and parameter expressions come back
 * unchanged. A column expression is hydrated against the relationship state, parent pipeline judge
 * and reference factory, and then rebuilt. The five collaborators are set at construction and
 * shared by every call.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class FlexibleRelationshipPrimaryKeyClauseExpressionReferenceUpdater
    {
        private readonly IPipelineTableSchema _schema;
        private readonly IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater _expressionHydrater;
        private readonly IFlexibleRelationshipState _flexibleRelationshipState;
        private readonly IIsParentPipelineJudge _isParentPipelineJudge;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public FlexibleRelationshipPrimaryKeyClauseExpressionReferenceUpdater(
            IPipelineTableSchema schema,
            IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater expressionHydrater,
            IFlexibleRelationshipState flexibleRelationshipState,
            IIsParentPipelineJudge isParentPipelineJudge,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _schema = schema;
            _expressionHydrater = expressionHydrater;
            _flexibleRelationshipState = flexibleRelationshipState;
            _isParentPipelineJudge = isParentPipelineJudge;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Each of the three cases goes to the matching Visit overload, so the result may be the
        /// very instance that was passed in.
        /// </summary>
        public IFlexibleRelationshipPrimaryKeyClauseExpressionState GetWithUpdatedReferences(
            IFlexibleRelationshipPrimaryKeyClauseExpressionState expression)
        {
            return expression.Match(
                column =>
                {
                    return Visit(column);
                },
                literal =>
                {
                    return Visit(literal);
                },
                parameter =>
                {
                    return Visit(parameter);
                });
        }

        /// <summary>
        /// The hydrated column matches as either local or remote. A local column gives a new column
        /// expression that wraps a ColumnReferenceState built from
        /// local.GetLatestReference(_schema). The remote branch returns null, and the trailing ??
        /// turns that null back into the original expression, so remote columns pass through
        /// untouched.
        /// </summary>
        private IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expression)
        {
            return _expressionHydrater.HydrateColumnClause(expression, _flexibleRelationshipState, _isParentPipelineJudge, _pipelineReferenceFactory)
                .Column
                .Match<IFlexibleRelationshipPrimaryKeyClauseExpressionState>(
                    local =>
                    {
                        var result = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(local.GetLatestReference(_schema)));
                        return result;
                    },
                    remote =>
                    {
                        return null;
                    }) ?? expression;
        }

        /// <summary>
        /// Literal and parameter expressions carry no column reference, so both overloads return
        /// the same instance.
        /// </summary>
        private static IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState expression)
        {
            return expression;
        }

        private static IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(FlexibleRelationshipPrimaryKeyParameterClauseExpressionState expression)
        {
            return expression;
        }
    }
}
