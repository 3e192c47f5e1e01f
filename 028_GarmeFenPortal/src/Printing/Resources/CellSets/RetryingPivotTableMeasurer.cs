/*
 * Wraps another pivot table measurer and repeats a measurement that fails with
 * PhantomExecutionFailedException. Other exceptions pass straight through.
 */
using Serilog;

using GarmeFen.Resources.CellSets;
using Pelvazo.Phantom;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public class RetryingPivotTableMeasurer : IPivotTableMeasurer
	{
		private readonly IPivotTableMeasurer _measurer;
		private const int MaxRetries = 2;

		public RetryingPivotTableMeasurer(IPivotTableMeasurer measurer)
		{
			_measurer = measurer;
		}

		public PivotTableDimensions GetDimensions(float scale, CellRange rowsToPrint, CellRange columnsToPrint)
		{
			return TryGetDimensions(scale, rowsToPrint, columnsToPrint, 0);
		}

		private PivotTableDimensions TryGetDimensions(float scale, CellRange rowsToPrint, CellRange columnsToPrint, int tryCount)
		{
			try
			{
				return _measurer.GetDimensions(scale, rowsToPrint, columnsToPrint);
			}
			catch (PhantomExecutionFailedException e)
			{
				// tryCount starts at 0 and each retry adds 1, so there are up to three attempts.
				// The first two failures are logged as information; the third is logged as fatal
				// and rethrown.
				if (tryCount < MaxRetries)
				{
					Log.Information(e, "Phantom error while measuring pivot table");
					return TryGetDimensions(scale, rowsToPrint, columnsToPrint, tryCount + 1);
				}
				else
				{
					Log.Fatal(e, "Phantom error while measuring pivot table");
					throw;
				}
			}
		}
	}
}
