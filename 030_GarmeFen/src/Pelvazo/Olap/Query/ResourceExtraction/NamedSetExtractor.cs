/*
 * Turns a group of set query parts into a new named set resource and supplies the query part that
 * replaces them. The extractor creates the set through the resource factory, fills it by adding
 * the parts as row sets to a query over its SetList, and its extraction information later refers
 * to the set by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Query.QueryParts;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;

namespace Pelvazo.Olap.Query.ResourceExtraction;

public class NamedSetExtractor : ResourceExtractor
{
    private IResourceFactory _resourceFactory;

    public NamedSetExtractor(IResourceFactory resourceFactory)
    {
        _resourceFactory = resourceFactory;
    }

    protected override Resource BuildResource(IReadOnlyList<IQueryPart> tabQueryParts, ICubeConnectionInfo connection)
    {
        var namedSet = _resourceFactory.Create<PelvazoNamedSet>();
        namedSet.Name = new LocalizableString(GetDefaultResourceName(tabQueryParts));
        namedSet.Connection = connection;
        // The builder works on a rows query created from namedSet.SetList and is not kept, so the
        // row sets added below reach the resource only through that list; every part must be an
        // ISet, or Cast throws once the sequence is enumerated.
        var queryBuilder = new AnalysisQueryBuilder(AnalysisQuery.CreateRowsQuery(namedSet.SetList), connection);
        queryBuilder.AddRowSets(new SetList(tabQueryParts.Cast<ISet>()));
        return namedSet;
    }

    protected override ExtractionInformation CreateExtractionInformation(IReadOnlyList<Guid> queryPartIds, Resource resource)
    {
        return new NamedSetExtractionInformation(queryPartIds, resource);
    }

    private class NamedSetExtractionInformation : ExtractionInformation
    {
        public NamedSetExtractionInformation(IReadOnlyList<Guid> queryPartIds, Resource resource)
            : base(queryPartIds, resource) { }

        public override IQueryPart GetReplacementQueryPart(IQueryPart originalQueryPart)
        {
            // The original part is not inspected: every replaced part, set or not, becomes an
            // instance that refers to the new named set.
            return new PelvazoNamedSetInstance(new ResourceReference<PelvazoNamedSet>(Resource.Id, null));
        }
    }
}
