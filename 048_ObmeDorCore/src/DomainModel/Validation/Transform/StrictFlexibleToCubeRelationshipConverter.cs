/*
 * Selects from a flexible relationship the clauses that map a primary key column, and turns each
 * one into a remote column reference. ConvertibleClauses walks the clause tree from the root
 * group, descending only through And groups, and IsPrimaryKeyConvertibleToColumn keeps a clause
 * only when its primary key side is a column compared by non-negated equality.
 * ConvertPrimaryKeyClauseToColumnReference then extracts that column and builds a
 * RemoteColumnReference, or a NullRemoteColumnReference when the column has no id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    [SingleInstance(As = new[] { typeof(IStrictFlexibleToCubeRelationshipConverter) })]
    public partial class StrictFlexibleToCubeRelationshipConverter : IStrictFlexibleToCubeRelationshipConverter
    {
        // The walk is materialized into a list, so later readers do not re-walk the tree.
        private static IReadOnlyList<IRelationshipClauseState> ConvertibleClauses(IFlexibleRelationshipState flexibleRelationship)
        {
            return ConvertibleClausesInGroup(flexibleRelationship.RootClauseGroup).ToList();
        }

        private static IEnumerable<IRelationshipClauseState> ConvertibleClausesInGroup(IClauseGroupState<IRelationshipClauseState> clauseGroup)
        {
            // A group whose operator is not And yields no clauses, and its nested groups are not
            // visited.
            if (clauseGroup.LogicalOperator != LogicalOperator.And)
            {
                return Enumerable.Empty<IRelationshipClauseState>();
            }

            // Each clause becomes a Maybe filtered by the convertibility test, so it contributes
            // zero or one element; nested groups recurse through the same method.
            return clauseGroup.Children.SelectMany(c => c.Match(clause => clause.Maybe()
                    .Where(IsPrimaryKeyConvertibleToColumn)
                    .AsEnumerable(),
                ConvertibleClausesInGroup));
        }

        // Precondition: the clause passed IsPrimaryKeyConvertibleToColumn, so its primary key
        // expression is non-null and is a column.
        private static IRemoteColumnReference ConvertPrimaryKeyClauseToColumnReference(IRelationshipClauseState relationshipClause) =>
            CreateRemoteColumnReferenceFromExpression(GetPrimaryKeyColumnReference(relationshipClause.PrimaryKeyExpressionState!));
        
        // The literal and parameter cases return null, so only the column case yields a usable
        // reference.
        private static IColumnReferenceState GetPrimaryKeyColumnReference(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression) => expression
            .Match(
                column => column.Column,
                literal => (IColumnReferenceState)null!,
                parameter => (IColumnReferenceState)null!);
        
        private static IRemoteColumnReference CreateRemoteColumnReferenceFromExpression(IColumnReferenceState columnReference)
        {
            // A column without an id becomes a NullRemoteColumnReference rather than a reference
            // with a null id.
            if (columnReference.ColumnId == null)
            {
                return new NullRemoteColumnReference();
            }

            return new RemoteColumnReference(
                columnReference.ColumnId,
                columnReference.Name,
                columnReference.DatabaseName);
        }

        // With ?. and == true, a clause whose primary key expression is null counts as not
        // convertible instead of throwing.
        private static Boolean IsPrimaryKeyConvertibleToColumn(IRelationshipClauseState relationshipClause) =>
           relationshipClause.PrimaryKeyExpressionState?.IsColumn() == true
            && relationshipClause.Operator == OperatorType.Equal
            && !relationshipClause.Not;
    }
}
