/*
 * Supplies the member actions offered for a cell-set selection context, each wrapping an
 * IPelvazoAction.
 */
using System.Collections.Generic;
using Pelvazo.CubeModel;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public interface IMemberActionContextActionProvider
    {
        IEnumerable<AnalysisContextAction<IPelvazoAction>> MemberActions(CellSetSelectionContext context);
    }
}
