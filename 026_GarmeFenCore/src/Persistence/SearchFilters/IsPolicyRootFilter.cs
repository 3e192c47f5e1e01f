using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources that do (or do not) own their policy: the PolicyRoot flag of their properties, which SQL keeps in the
/// resource table's PolicyRoot column. Written from its caller (the user profiles' per-user permissions).
/// </summary>
public class IsPolicyRootFilter : SearchFilterBase
{
    private readonly bool _policyRoot;

    public IsPolicyRootFilter(bool policyRoot)
    {
        _policyRoot = policyRoot;
    }

    protected override string XQuery => ResourcePropertiesNode + $"[@PolicyRoot=\"{(_policyRoot ? "true" : "false")}\"]";

    protected override string GetSqlFilter(string resourceTableAlias) => $"{resourceTableAlias}.PolicyRoot = {(_policyRoot ? 1 : 0)}";

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        resourceProperties.PolicyRoot == _policyRoot;
}
