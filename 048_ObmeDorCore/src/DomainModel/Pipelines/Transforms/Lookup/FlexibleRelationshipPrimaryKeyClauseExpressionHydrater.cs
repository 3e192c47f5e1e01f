/*
 * Turns a stored primary-key clause expression state into its runtime expression. Hydrate
 * dispatches on the state's three cases. Literal and parameter states are copied into their
 * expression types by value or by name. A column state goes through HydrateColumnClause to
 * CreateColumnReference, which picks one of four column references from two questions: is the
 * relationship's primary-key pipeline the parent pipeline, and does the column carry an id. The
 * class holds no fields, so every input arrives as an argument.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    [SingleInstance(As: new []{typeof(IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater)})]
    public class FlexibleRelationshipPrimaryKeyClauseExpressionHydrater : IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater
    {
        public IFlexibleRelationshipPrimaryKeyClauseExpression Hydrate(IFlexibleRelationshipPrimaryKeyClauseExpressionState expressionState, IFlexibleRelationshipState relationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return expressionState.Match<IFlexibleRelationshipPrimaryKeyClauseExpression>(column => HydrateColumnClause(column, relationshipState, isParentPipelineJudge, pipelineReferenceFactory), literal => new FlexibleRelationshipPrimaryKeyLiteralClauseExpression(literal.Value), parameter => new FlexibleRelationshipPrimaryKeyParameterClauseExpression(parameter.Name));
        }

        public FlexibleRelationshipPrimaryKeyColumnClauseExpression HydrateColumnClause(FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expressionState, IFlexibleRelationshipState relationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new FlexibleRelationshipPrimaryKeyColumnClauseExpression(CreateColumnReference(expressionState, relationshipState, isParentPipelineJudge, pipelineReferenceFactory));
        }

        // Self-referencing gives a local reference and anything else a remote one; a null ColumnId
        // gives the matching Null variant. Example: with no PrimaryKeyReferenceState and a set
        // ColumnId, the result is a RelationshipClauseRemoteColumnReference built from the whole
        // expression state.
        private static IColumnReference CreateColumnReference(FlexibleRelationshipPrimaryKeyColumnClauseExpressionState expressionState, IFlexibleRelationshipState relationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return IsSelfReferencing(isParentPipelineJudge, relationshipState, pipelineReferenceFactory) 
                ? expressionState.Column.ColumnId == null 
                    ? new NullLocalColumnReference() 
                    : (IColumnReference) new LocalColumnReference(expressionState.Column) 
                : expressionState.Column.ColumnId == null ? new NullRemoteColumnReference() : (IColumnReference) new RelationshipClauseRemoteColumnReference(expressionState);
        }
        
        private static bool IsSelfReferencing(IIsParentPipelineJudge isParentPipelineJudge, IFlexibleRelationshipState relationshipState, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Without a primary-key reference there is no pipeline to compare against, so the
            // clause is treated as remote.
            if (relationshipState.PrimaryKeyReferenceState == null)
            {
                return false;
            }

            var pkReference = pipelineReferenceFactory.CreatePipelineReference(relationshipState.PrimaryKeyReferenceState);
            return isParentPipelineJudge.IsParentPipeline(pkReference);
        }
    }
}
