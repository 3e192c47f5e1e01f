/*
 * Collects every real numeric value of a KPI result: its Actual and Target, the same values from
 * each previous result in turn, and every other pin that has a number. Values are produced lazily
 * in that order, and Boundaries, Trend and Variance are not included.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Kpis;

public static class KpiResultExtensions
{
	public static IEnumerable<double> AllValues(this IKpiResult kpiResult)
	{
		if (kpiResult.Actual.IsRealNumber)
			yield return kpiResult.Actual.NumericValue;

		if (kpiResult.Target.IsRealNumber)
			yield return kpiResult.Target.NumericValue;

		if (kpiResult.PreviousResult != null)
			foreach (double val in kpiResult.PreviousResult.Value.AllValues())
				yield return val;

		foreach (NamedKpiResult other in kpiResult.OtherPins.Where(other => other.Value.HasNumericValue))
			yield return other.Value.NumericValue;
	}
}
