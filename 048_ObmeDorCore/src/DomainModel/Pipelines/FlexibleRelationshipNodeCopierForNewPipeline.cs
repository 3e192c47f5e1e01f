/*
 * Deep-copies a filter tree of relationship clauses, giving every group and every clause a new
 * Guid while keeping operators, negation flags and expression values. CopyClauseGroup walks the
 * group's children, sending leaf clauses to CopyClause and nested groups back into itself.
 * CopyClause rebuilds the foreign-key and primary-key expressions through the two CopyExpression
 * overloads, which build a fresh column, literal or parameter object by matching on the expression
 * kind. The class has no fields, so nothing carries over between calls.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class FlexibleRelationshipNodeCopierForNewPipeline : IFilterTreeCopier<IRelationshipClauseState>
{
    public IClauseGroupState<IRelationshipClauseState> CopyClauseGroup(IClauseGroupState<IRelationshipClauseState> clauseGroup)
    {
        // Match sends each child down one of two paths: clause leaves go to CopyClause and nested
        // groups recurse into CopyClauseGroup. A tree of any depth is therefore copied with its
        // children in the same order, and ToList materializes the copies before the new group is
        // built.
        var clauses = clauseGroup.Children.Select(n => n.Match
        (
            CopyClause,
            CopyClauseGroup
        )).ToList();
        return new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), clauses, clauseGroup.LogicalOperator);
    }

    private static IClauseNodeState<IRelationshipClauseState> CopyClause(IRelationshipClauseState clause)
    {
        // Both expressions are rebuilt through CopyExpression by way of Safe.
        // OriginalSourceColumnMapping is assigned as it stands rather than passed through a copy
        // method.
        return new RelationshipClauseState(Guid.NewGuid())
        {
            Not = clause.Not,
            Operator = clause.Operator,
            ForeignKeyExpression = clause.ForeignKeyExpression.Safe(CopyExpression),
            PrimaryKeyExpressionState = clause.PrimaryKeyExpressionState.Safe(CopyExpression),
            OriginalSourceColumnMapping = clause.OriginalSourceColumnMapping
        };
    }

    private static IFlexibleRelationshipForeignKeyClauseExpression CopyExpression(IFlexibleRelationshipForeignKeyClauseExpression expression)
    {
        // Each of the three foreign-key expression kinds maps to a new object of the same kind,
        // holding the same column, value or name.
        return expression.Match<IFlexibleRelationshipForeignKeyClauseExpression>
        (
            column => new FlexibleRelationshipForeignKeyColumnClauseExpression(column.Column),
            literal => new FlexibleRelationshipForeignKeyLiteralClauseExpression(literal.Value),
            parameter => new FlexibleRelationshipForeignKeyParameterClauseExpression(parameter.Name)
        );
    }

    private static IFlexibleRelationshipPrimaryKeyClauseExpressionState CopyExpression(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression)
    {
        // Mirrors the foreign-key overload for the primary-key state types. Overload resolution on
        // the parameter type selects this one for PrimaryKeyExpressionState.
        return expression.Match<IFlexibleRelationshipPrimaryKeyClauseExpressionState>
        (
            column => new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(column.Column),
            literal => new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(literal.Value),
            parameter => new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(parameter.Name)
        );
    }
}
