/*
 * Prepares drill-through targets identified by a view state key: a default target, a new detail
 * report, or a target chosen by an optional id. It also checks whether a set of data selections
 * can be drilled through.
 */
using System;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetDrillThrough
{
    void PrepareDefaultDrillTarget(ViewStateKey drillTargetViewStateKey);
    void PrepareNewDetailReport(ViewStateKey drillTargetViewStateKey);
    void PrepareDrillThrough(Guid? drillTargetId, ViewStateKey drillTargetViewStateKey);
    bool SelectionCanBeDrilledThrough(IDataSelections selections);
}
