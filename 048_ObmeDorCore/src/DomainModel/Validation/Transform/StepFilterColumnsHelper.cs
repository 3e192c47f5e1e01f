/*
 * Finds the columns that a step's filter pins to a single value, registered as a single shared
 * instance. It walks the clause tree from the root, descending only through And groups, and keeps
 * each clause that is a non-negated equality with a qualifying value expression. The column of
 * each kept clause is returned, in tree order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    [SingleInstance(As = new[]{typeof(IStepFilterColumnsHelper)})]
    internal class StepFilterColumnsHelper : IStepFilterColumnsHelper
    {
        public IReadOnlyList<ILocalColumnReference> ColumnsFilteredToSingleValue(IMutableClauseGroup<Clause> rootClause)
        {
            // A root with no children returns an empty array without walking the tree.
            return rootClause.Children.None()
                ? Array.Empty<ILocalColumnReference>()
                : FilteredColumns(rootClause).Select(c => c.Column).ToArray();
        }

        private static IEnumerable<Clause> FilteredColumns(IMutableClauseGroup<Clause> clauseGroup)
        {
            // A group whose operator is not And contributes nothing, including every clause and
            // group nested under it.
            if (clauseGroup.LogicalOperator != LogicalOperator.And)
            {
                return Array.Empty<Clause>();
            }

            // Nested groups recurse, so And(a = 1, And(b = 2)) yields a and b, while And(a = 1,
            // Or(b = 2)) yields only a.
            return clauseGroup.Children
                .SelectMany(c => c.Match(clause => ClauseFiltersColumnToSingleValue(clause)
                        ? new[] { clause }
                        : Array.Empty<Clause>(),
                    group => FilteredColumns(group)));
        }

        private static Boolean ClauseFiltersColumnToSingleValue(Clause clause)
        {
            // Only a non-negated Equal qualifies; NOT (a = 1) or a <> 1 returns false.
            if (clause.Operator == OperatorType.Equal &&  !clause.Not)
            {
                // The first case of the value expression gives false and the other two give true;
                // a null value expression gives false.
                return clause.ValueExpression?.Match(
                    _ => false,
                    _ => true,
                    _ => true
                ) ?? false;
            }

            return false;
        }
    }
}
