/*
 * Supplies the cell actions offered for a given cell-set selection context, each wrapping an
 * IPelvazoAction.
 */
using System.Collections.Generic;
using Pelvazo.CubeModel;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public interface ICellActionContextActionProvider
    {
        IEnumerable<AnalysisContextAction<IPelvazoAction>> CellActions(CellSetSelectionContext context);
    }
}
