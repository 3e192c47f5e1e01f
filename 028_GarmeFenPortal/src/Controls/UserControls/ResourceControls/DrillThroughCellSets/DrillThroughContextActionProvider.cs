/*
 * Supplies drill-through cell set context actions by passing the selection context straight to the
 * injected cell action provider and returning its actions unchanged; Actions is virtual, so
 * subclasses can change the set.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets
{
	public class DrillThroughContextActionProvider : ICellSetContextActionProvider
	{
		private readonly ICellActionContextActionProvider _cellActionContextActionProvider;

		public DrillThroughContextActionProvider([NotNull] ICellActionContextActionProvider cellActionContextActionProvider)
		{
			_cellActionContextActionProvider = cellActionContextActionProvider;
		}

		public virtual IEnumerable<AnalysisContextAction> Actions(CellSetSelectionContext context)
		{
			return _cellActionContextActionProvider.CellActions(context);
		}
	}
}
