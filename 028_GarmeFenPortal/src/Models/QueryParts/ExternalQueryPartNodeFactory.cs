/*
 * Wraps another builder's output for containers of external query parts. The inner result is built
 * first, then checked with IsSingular. When IsSingular holds, that output is returned unchanged.
 * Otherwise all of its nodes become children of one new parent node, which is labelled with the
 * item's caption, localized resource type name and icon.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

public class ExternalQueryPartNodeFactory<T> : IQueryPartSummaryBuilder<T> where T : IExternalQueryPartContainer
{
    public ExternalQueryPartNodeFactory(IQueryPartSummaryBuilder<T> queryPartSummaryBuilder)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    public IEnumerable<ISummaryNode> Build(T item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        var queryPartSubSummary = _queryPartSummaryBuilder.Build(item, infoProvider, externalTemplateInstances);
        // IsSingular decides between the two shapes. For example, an inner result of three nodes
        // is returned as one parent node holding those three.
        if (!queryPartSubSummary.IsSingular())
        {
            IEnumerable<ISummaryNode> queryPartSummary = CreateQueryPartNode(item, infoProvider, queryPartSubSummary).ToEnumerable();
            return queryPartSummary;
        }

        return queryPartSubSummary;
    }

    private static ISummaryNode CreateQueryPartNode(T item, IQueryPartInfoProvider infoProvider, IEnumerable<ISummaryNode> children)
    {
        var queryPartName = infoProvider.GetCaption(item);
        var queryPartType = item.LocalizedResourceTypeName;
        var iconClass = infoProvider.GetIconClass(item);
        // External containers get an empty unique name, and their type label is the localized
        // resource type name rather than a CLR type name.
        return new QueryPartNode(queryPartName, queryPartType, string.Empty, iconClass, children);
    }

    private readonly IQueryPartSummaryBuilder<T> _queryPartSummaryBuilder;
}
