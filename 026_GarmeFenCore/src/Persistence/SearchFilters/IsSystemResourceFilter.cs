using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

/// <summary>
/// Resources that are (or are not) system content: the SystemResource flag of their properties. The search metadata
/// does not carry the flag, so in SQL the resource's properties column is read. Written from its callers (the resource
/// explorer, the template menus and the dimension tree's time functions).
/// </summary>
public class IsSystemResourceFilter : SearchFilterBase
{
    private readonly bool _systemResource;

    public IsSystemResourceFilter(bool systemResource)
    {
        _systemResource = systemResource;
    }

    protected override string XQuery => $"/r:Properties[@SystemResource = \"{(_systemResource ? "true" : "false")}\"]";

    protected override string GetSqlFilter(string resourceTableAlias) =>
        $"{resourceTableAlias}.ResourceProperties.exist('declare namespace r = \"{ResourceXml.ResourceNamespace}\";{XQuery}') = 1";

    public override bool ResourceMatchesFilter(ResourceProperties resourceProperties, Func<XElement> getSearchMetadata) =>
        resourceProperties.SystemResource == _systemResource;
}
