/*
 * Turns a group of query parts into a new calculated member resource and supplies the query part
 * that replaces them. BuildResource creates the member through the resource factory, names it,
 * sets its connection and adds each unwrapped part to its formula; the extraction information then
 * hands out references to that member by its Id.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query.ResourceExtraction;

public class CalculatedMemberExtractor : ResourceExtractor
{
    private IResourceFactory _resourceFactory;

    public CalculatedMemberExtractor(IResourceFactory resourceFactory)
    {
        _resourceFactory = resourceFactory;
    }

    /// <summary>
    /// The name comes from the original parts, while the formula receives the unwrapped ones;
    /// Connection must be set before AddQueryPartsToCalcMemberFormula runs, because that method
    /// reads it to build the QueryBuilder.
    /// </summary>
    protected override Resource BuildResource(IReadOnlyList<IQueryPart> tabQueryParts, ICubeConnectionInfo connection)
    {
        var unwrappedQueryParts = QueryPart.UnwrapPastReferencedQueryParts(tabQueryParts);
        var calcMember = _resourceFactory.Create<PelvazoCalculatedMember>();
        calcMember.Name = new LocalizableString(GetDefaultResourceName(tabQueryParts));
        calcMember.Connection = connection;
        AddQueryPartsToCalcMemberFormula(calcMember, unwrappedQueryParts);
        return calcMember;
    }

    private static void AddQueryPartsToCalcMemberFormula(PelvazoCalculatedMember calcMember, IEnumerable<IQueryPart> innerQueryParts)
    {
        var queryBuilder = new QueryBuilder(CalculatedMemberQuery.Create(calcMember), calcMember.Connection);

        // Parts are added one at a time in enumeration order, and every call targets the same
        // Formula of the member.
        foreach (var qp in innerQueryParts)
        {
            queryBuilder.AddToFormula(calcMember.Formula, true, qp);
        }
    }

    protected override ExtractionInformation CreateExtractionInformation(IReadOnlyList<Guid> queryPartIds, Resource resource)
    {
        return new CalculatedMemberExtractionInformation(queryPartIds, resource);
    }

    private class CalculatedMemberExtractionInformation : ExtractionInformation
    {
        public CalculatedMemberExtractionInformation(IReadOnlyList<Guid> queryPartIds, Resource resource)
            : base(queryPartIds, resource) { }

        public override IQueryPart GetReplacementQueryPart(IQueryPart originalQueryPart)
        {
            var calcMemberInst = new PelvazoCalculatedMemberInstance(new ResourceReference<PelvazoCalculatedMember>(Resource.Id, null));
            // Keeps the original's shape: an ISet original gets the member instance converted with
            // ToSet, and any other part gets the bare instance.
            return originalQueryPart is ISet ? calcMemberInst.ToSet() : calcMemberInst;
        }
    }
}
