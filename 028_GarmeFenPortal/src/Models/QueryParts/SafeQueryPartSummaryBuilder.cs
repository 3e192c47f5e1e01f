/*
 * Decorates the general query-part builder so that a failure while summarizing one query part does
 * not abort the whole summary. The exception is logged, and a single error node carrying the
 * part's caption and type name takes that part's place. The error node reuses the ordinary
 * query-part node shape, so it sits in the tree like any other part.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

public class SafeQueryPartSummaryBuilder : IQueryPartSummaryBuilder<IQueryPart>
{
    public SafeQueryPartSummaryBuilder(IQueryPartSummaryBuilder<IQueryPart> queryPartSummaryBuilder, Serilog.ILogger logger)
    {
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
        _logger = logger;
    }

    public IEnumerable<ISummaryNode> Build(IQueryPart item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
    {
        try
        {
            // Only exceptions thrown while the inner Build call runs are caught. Any work that the
            // returned sequence defers until enumeration happens outside this try block.
            return _queryPartSummaryBuilder.Build(item, infoProvider, externalTemplateInstances);
        }
        catch (Exception e)
        {
            // A structured message template, so the type name and caption are logged as named
            // properties.
            _logger.Error(e, "Failed to build summary for {QueryPartType} query part: {QueryPartCaption}", item.GetType().Name, item.Caption);
            return new QueryPartErrorNode(item.Caption, item.GetType().Name).ToEnumerable();
        }
    }

    internal class QueryPartErrorNode : QueryPartNode
    {
        /// <summary>
        /// The error icon's CSS class is computed once and shared by every error node.
        /// </summary>
        private static readonly string ErrorIconCssClassName = PortalContent.Pages_Diagnostics_TroubleshootError_svg.CssClass();

        /// <summary>
        /// The third argument, which the other factories fill with a unique name, carries the
        /// failure tooltip text here.
        /// </summary>
        public QueryPartErrorNode(string caption, string typeName) : base(caption, typeName, ResourceSummaryText.Tooltip_Failed, ErrorIconCssClassName) { }
    }

    private readonly IQueryPartSummaryBuilder<IQueryPart> _queryPartSummaryBuilder;
    private readonly Serilog.ILogger _logger;
}
