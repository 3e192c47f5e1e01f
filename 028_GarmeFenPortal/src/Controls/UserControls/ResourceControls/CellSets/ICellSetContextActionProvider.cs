/*
 * Supplies the analysis context actions that apply to the current cell-set selection.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public interface ICellSetContextActionProvider
    {
        IEnumerable<AnalysisContextAction> Actions(CellSetSelectionContext context);
    }
}
