/*
 * Produces a snapshot of a cell set by cloning the resource and evaluating the clone with an
 * evaluator from the injected factory, so evaluation never runs on the resource passed in.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables.LiveExcel
{
	[SingleInstance(As = new[] { typeof(ICellSetLiveExcelEvaluator) })]
	public class CellSetLiveExcelEvaluator : ICellSetLiveExcelEvaluator
	{
		private ICellSetEvaluatorFactory _cellSetEvaluatorFactory;

		public CellSetLiveExcelEvaluator(ICellSetEvaluatorFactory cellSetEvaluatorFactory)
		{
			_cellSetEvaluatorFactory = cellSetEvaluatorFactory;
		}

		public CellSetSnapshot GetSnapshot(CellSetResource resource)
		{
			CellSetResource resourceForQuery = PrepareResourceForQuery(resource);
			
			var cellSetSnapshot = GetCellSetSnapshot(resourceForQuery);

			return cellSetSnapshot;
		}

		private CellSetSnapshot GetCellSetSnapshot(CellSetResource resourceForQuery)
		{
			// A null evaluation result is replaced by a snapshot built from the cloned resource,
			// so GetSnapshot never returns null.
			var snapshot = _cellSetEvaluatorFactory.Create(resourceForQuery).Evaluate() ?? new CellSetSnapshot(resourceForQuery, null);
			return snapshot;
		}

		private static CellSetResource PrepareResourceForQuery(CellSetResource resource)
		{
			return (CellSetResource)resource.Clone();
		}
	}
}
