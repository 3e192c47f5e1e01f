/*
 * Returns the formatter's chart snapshot. When forceQuery is set, it first clears the view state's
 * snapshot while holding a lock on the resource view state.
 */
using System.Threading;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.Connections;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Models
{
	public class ChartSnapshotGenerator : IChartSnapshotGenerator
	{
		private readonly ICellSetResourceViewState _resourceViewState;
		private readonly IChartViewState _viewState;
		private readonly IChartSnapshotFormatter _chartSnapshotFormatter;

		public ChartSnapshotGenerator(ICellSetResourceViewState resourceViewState, IChartViewState viewState, IChartSnapshotFormatter chartSnapshotFormatter)
		{
			_resourceViewState = resourceViewState;
			_viewState = viewState;
			_chartSnapshotFormatter = chartSnapshotFormatter;
		}

		public IFormattedChartSnapshot Generate(bool forceQuery)
		{
			if (forceQuery)
			{
				try
				{
					// The reset runs under the resource view state lock. A
					// SynchronizationLockException from that lock surfaces to callers as
					// OperationTimedOutException, wrapping the original.
					using (PelvazoLock.Lock(_resourceViewState))
					{
						_viewState.UpdateSnapshot(null);
					}
				}
				catch (SynchronizationLockException ex)
				{
					throw new OperationTimedOutException(ex);
				}
			}

			// With only the null-object snapshot present, the connection is checked for querying
			// before the formatter is asked for a chart.
			if (_viewState.Snapshot == NullCellSetSnapshot.Instance)
			{
				_viewState.ResourceInstance.Connection.EnsureCanQuery();
			}

			return _chartSnapshotFormatter.GetChartSnapshot();
		}
	}
}
