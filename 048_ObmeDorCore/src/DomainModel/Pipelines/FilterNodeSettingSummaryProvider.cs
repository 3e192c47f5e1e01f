/*
 * Recursively turns a clause group into a summary tree, summarizing leaf clauses with the caller's
 * delegate and nested groups by recursing.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    internal class FilterNodeSettingSummaryProvider
    {
        
        public IClauseNodeSettingSummary Summarize<TDomain>(
            IMutableClauseGroup<TDomain> clauseGroup,
            Func<TDomain, IClauseNodeSettingSummary> summarizeClause)
        {
            // Child order is preserved, and the operator is stored as its enum name.
            return new ClauseGroupSettingSummary(
                clauseGroup.Children
                    .Select(c => c.Match(
                        clause => summarizeClause(clause),
                        group => Summarize(group, summarizeClause)))
                    .ToList(),
                clauseGroup.LogicalOperator.ToString());
        }
    }
}
