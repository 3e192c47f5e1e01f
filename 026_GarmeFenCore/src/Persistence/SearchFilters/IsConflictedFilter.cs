/*
 * Matches conflicted resources, either in memory from the IsConflicted property or in XML by an
 * IsConflicted attribute equal to "true" on the resource properties node.
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

public class IsConflictedFilter : SearchFilterBase
{
    #region Overrides of SearchFilterBase

    protected override string XQuery => ResourcePropertiesNode + "[@IsConflicted=\"true\"]";

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata)
        => resourceProperties.IsConflicted;

    #endregion
}
