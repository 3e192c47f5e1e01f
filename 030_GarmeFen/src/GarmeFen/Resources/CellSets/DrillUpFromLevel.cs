/*
 * Drills an analysis query's axis up from one level. Calling Drill() hands the work to the base
 * AxisDrill class. That class uses the overrides here: the level's hierarchy, the drill-up
 * template paired with its drill-down opposite, and a template instance with the level bound to
 * "@Level".
 */
using System;
using System.Collections.Generic;

using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class DrillUpFromLevel
    : AxisDrill
{
    private IPelvazoLevel level;

    public DrillUpFromLevel(
        AnalysisQuery query,
        ICubeConnectionInfo connection,
        Axis axis,
        IPelvazoLevel level)
        : base(axis, query, connection)
    {
        this.level = level;
    }

    public void DrillUp()
    {
        // At level number zero or below, DrillUp does nothing and the query is left unchanged.
        if (level.LevelNumber > 0)
        {
            Drill();
        }
    }

    #region AxisDrill Overrides

    protected override string Hierarchy => level.HierarchyUniqueName;

    protected override Guid TemplateId => SystemResources.DrillUp;

    protected override Guid OppositeTemplateId => SystemResources.DrillDown;

    protected override IEnumerable<ISet> CreateDrillTemplateInstance(IEnumerable<ISet> sets)
    {
        // Yields exactly one set built from all incoming sets together, not one set per input.
        yield return (ISet) CreateDrillBuilderForSets(sets)
            .AssignQueryPart("@Level", new Level(level.UniqueName, level.HierarchyUniqueName))
            .TemplateInstance;
    }

    #endregion
}
