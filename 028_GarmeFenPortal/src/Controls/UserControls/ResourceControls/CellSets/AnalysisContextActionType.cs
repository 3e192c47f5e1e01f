/*
 * Kinds of context action available on an analysis: cube actions, drilling, expand and collapse at
 * member, level and subtotal scope, and sorting.
 */
using Pelvazo.CubeModel;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public enum AnalysisContextActionType
    {
        CubeAction,
        DrillDown,
        DrillUp,
        DrillThrough,
        Expand,
        Collapse,
        ExpandLevel,
        CollapseLevel,
        ExpandSubtotals,
        CollapseSubtotals,
        ClearSorting,
        SortAscending,
        SortDescending,
        AddToSorting
    }
}
