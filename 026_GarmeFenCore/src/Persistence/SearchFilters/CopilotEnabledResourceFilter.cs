/*
 * Matches resources whose Copilot flag is set, either in memory from the resource properties or
 * through an XML query that selects a CopilotEnabled element whose text is "true".
 */
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Filters resources that have Copilot enabled.
/// </summary>
public class CopilotEnabledResourceFilter : SearchFilterBase
{
    #region ISearchFilter members

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata)
        => resourceProperties.CopilotEnabled;

    #endregion

    #region Overrides of SearchFilterBase

    protected override string XQuery => ResourcePropertiesNode + "/r:CopilotEnabled[. = \"true\"]";

    #endregion
}
