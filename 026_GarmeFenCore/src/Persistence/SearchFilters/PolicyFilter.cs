/*
 * Restricts a search to resources whose policy is in a given set by turning each policy id into a
 * numbered SQL placeholder inside an IN clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence.SearchFilters;

public class PolicyFilter : SearchFilterBase
{
    public PolicyFilter(IEnumerable<Guid> policyIds)
    {
        Parameters = policyIds.Cast<object>();
    }

    protected override string GetSqlFilter(string resourceTableAlias)
    {
        // Two ids give "{0}, {1}", so the clause reads alias.PolicyId IN ({0}, {1}), with the ids
        // bound in that order.
        var paramList = Parameters
            .Select((_, i) => $"{{{i}}}")
            .Join(", ");
        return $"{resourceTableAlias}.PolicyId IN ({paramList})";
    }

    #region Overrides of SearchFilterBase

    protected override string XQuery => "*";

    protected override IEnumerable<object> Parameters { get; }

    #endregion
}
