/*
 * Rewrites an axis's sets in place to drill one level along a hierarchy. Drill takes the axis sets
 * confined to the subclass's Hierarchy and builds replacements from them. If those sets are a lone
 * instance of OppositeTemplateId, its inner sets are unwrapped. Otherwise the subclass wraps them,
 * usually through CreateDrillBuilderForSets. An axis with no sets is left untouched, while an axis
 * whose sets all span several hierarchies raises a localized error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection;
using Axis = Pelvazo.Query.QueryParts.Axis;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.CellSets;

public abstract class AxisDrill
{
    private readonly Axis _axis;
    private readonly ICubeConnectionInfo _connection;
    private readonly AnalysisQuery _query;

    protected AxisDrill(Axis axis, AnalysisQuery query, ICubeConnectionInfo connection)
    {
        _axis = axis;
        _query = query;
        _connection = connection;
    }


    protected abstract string Hierarchy { get; }

    protected abstract Guid TemplateId { get; }
    protected abstract Guid OppositeTemplateId { get; }

    public void Drill()
    {
        // An empty axis returns quietly, so the error below only fires when sets exist but none is
        // confined to Hierarchy.
        if (_axis.Sets.Sets.None())
            return;

        var sets = _axis.Sets.GetSetsWithSingleHierarchy(Hierarchy);
        if (sets.None())
            throw new LocalizedException("Cannot drill up/down on multiple-hierarchy tabs", CellSetResourceText.Error_MultipleHierarchyTabs, CellSetResourceText.Error_MultipleHierarchyTabs);

        ReplaceWithDrilledSets(sets);
    }

    private void ReplaceWithDrilledSets(IEnumerable<ISet> oldSets)
    {
        // The new sets are materialized before the axis list is modified, so they are built from
        // its original contents.
        var newSets = CreateDrilledSets(oldSets).ToList();

        _axis.Sets.Sets.RemoveRange(oldSets);
        _axis.Sets.Sets.AddRange(newSets);
    }

    private IEnumerable<ISet> CreateDrilledSets(IEnumerable<ISet> sets)
    {
        // Drilling against a lone instance of the opposite template returns its wrapped sets
        // instead of nesting another template around it.
        return IsSingleOppositeDrillTemplateInstance(sets) ? Unwrap((SetTemplateInstance)sets.Single()) : CreateDrillTemplateInstance(sets);
    }

    private bool IsSingleOppositeDrillTemplateInstance(IEnumerable<ISet> sets)
    {
        return QueryPart.IsSystemTemplate(sets.SingleOrDefaultIfMore(), OppositeTemplateId);
    }

    private static IEnumerable<ISet> Unwrap(SetTemplateInstance instance)
    {
        // The wrapped sets live in the instance's default field value, read here as a SetList.
        return ((SetList)instance.DefaultFieldInstanceValue).Sets;
    }

    protected abstract IEnumerable<ISet> CreateDrillTemplateInstance(IEnumerable<ISet> sets);

    protected TemplateInstanceQueryBuilder CreateDrillBuilderForSets(IEnumerable<ISet> sets)
    {
        // The sets are placed in the template's "@Set" list, and the result's dimensionality is
        // set to Hierarchy.
        return QueryBuilderHelper.AddToSetList(TemplateInstanceQueryBuilder.For(TemplateId, _connection, _query), "@Set", new SetList(sets))
           .SetDimensionality(Hierarchy);
    }
}
