/*
 * Wraps another cell-set evaluator so that each evaluation first calls EnsureCanQuery on the
 * resource's connection and only then forwards the call, returning the inner result unchanged.
 */
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.Connections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class ConnectionCheckingCellSetEvaluator : IResourceInliningCellSetEvaluator
	{
		private CellSetResource _resource;
		private IResourceInliningCellSetEvaluator _inner;

		public ConnectionCheckingCellSetEvaluator(
			CellSetResource resource,
			IResourceInliningCellSetEvaluator inner)
		{
			this._resource = resource;
			this._inner = inner;
		}

		public CellSetSnapshot EvaluateFull()
		{
			// The check runs before delegation, so if it throws, the inner evaluator is never
			// called.
			this._resource.Connection.EnsureCanQuery();
			return this._inner.EvaluateFull();
		}

		public CellSetSnapshot EvaluateFullForPrint(CellSetSnapshot snapshot = null)
		{
			this._resource.Connection.EnsureCanQuery();
			return this._inner.EvaluateFullForPrint(snapshot);
		}

		public CellSetSnapshot EvaluateFirstPageForPrint()
		{
			this._resource.Connection.EnsureCanQuery();
			return this._inner.EvaluateFirstPageForPrint();
		}
	}
}
