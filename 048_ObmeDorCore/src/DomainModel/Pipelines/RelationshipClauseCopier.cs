/*
 * Makes a copy of a relationship's clause tree in which each group and each clause gets a new
 * Guid. CopyClauseGroup walks a group's children and uses Match to send leaf clauses to CopyClause
 * and nested groups back into itself, so nesting of any depth is copied. CopyClause rebuilds the
 * foreign-key and primary-key expressions through the two CopyExpression overloads. The logical
 * operator, Not flag, clause operator and OriginalSourceColumnMapping are assigned to the copy
 * from the source.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines {
	/// <summary>
	/// Has no fields, so a single shared instance can serve every caller.
	/// </summary>
	[SingleInstance(As = new[] {typeof(IRelationshipClauseCopier)})]
	public class RelationshipClauseCopier : IRelationshipClauseCopier {
		public IClauseGroupState<IRelationshipClauseState> CopyClauseGroup(IClauseGroupState<IRelationshipClauseState> clauseGroup) {
			// Select is lazy; the ToList below runs it, so the recursion happens while the new
			// group is built.
			var children = clauseGroup.Children.Select(
				n => n.Match<IRelationshipClauseState, IClauseNodeState<IRelationshipClauseState>>(
					clause => CopyClause(clause),
					group => CopyClauseGroup(group)));

			return new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(),
				children.ToList(),
				clauseGroup.LogicalOperator);
		}

		private static IClauseNodeState<IRelationshipClauseState> CopyClause(IRelationshipClauseState clause) {
			// The new Guid gives the copied clause its own identity, separate from the source
			// clause's.
			return new RelationshipClauseState(Guid.NewGuid()) {
				Not = clause.Not,
				Operator = clause.Operator,
				ForeignKeyExpression = clause.ForeignKeyExpression.Safe<IFlexibleRelationshipForeignKeyClauseExpression, IFlexibleRelationshipForeignKeyClauseExpression>(CopyExpression),
				PrimaryKeyExpressionState = clause.PrimaryKeyExpressionState.Safe<IFlexibleRelationshipPrimaryKeyClauseExpressionState, IFlexibleRelationshipPrimaryKeyClauseExpressionState>(CopyExpression),
				OriginalSourceColumnMapping = clause.OriginalSourceColumnMapping
			};
		}

		// Rebuilds a foreign-key expression as the same kind, column, literal or parameter,
		// holding the same column, value or name as the source.
		private static IFlexibleRelationshipForeignKeyClauseExpression CopyExpression(IFlexibleRelationshipForeignKeyClauseExpression expression) {
			return expression.Match<IFlexibleRelationshipForeignKeyClauseExpression>(column => new FlexibleRelationshipForeignKeyColumnClauseExpression(column.Column),
				literal => new FlexibleRelationshipForeignKeyLiteralClauseExpression(literal.Value),
				parameter => new FlexibleRelationshipForeignKeyParameterClauseExpression(parameter.Name)
			);
		}

		// Primary-key counterpart of the overload above; overload resolution on the parameter type
		// picks which one CopyClause uses.
		private static IFlexibleRelationshipPrimaryKeyClauseExpressionState CopyExpression(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression) {
			return expression.Match<IFlexibleRelationshipPrimaryKeyClauseExpressionState>(column => new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(column.Column),
				literal => new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(literal.Value),
				parameter => new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(parameter.Name)
			);
		}
	}
}
