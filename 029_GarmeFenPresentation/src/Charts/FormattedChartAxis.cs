/*
 * Carries the display settings for one chart axis. Only `Id` is fixed by the constructor; every
 * other property is mutable and is set after creation. The class is marked with
 * `UsedInTypeScript`.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts
{
	[UsedInTypeScript]
	public class FormattedChartAxis
	{
		public FormattedChartAxis(Guid id)
		{
			Id = id;
		}

		public Guid Id { get; }
		public bool IsOpposite { get; set; }
		public float? Minimum { get; set; }
		public float? Maximum { get; set; }
		public float? Interval { get; set; }
		public bool IsLogarithmic { get; set; }
		public bool DisplayLabels { get; set; }
		public bool IsReversed { get; set; }
		public bool DisplayTicks { get; set; }
		public DisplayUnitType ChartDisplayUnits { get; set; }
		public NumberFormatType ChartDisplayFormat { get; set; }
		public string ChartDisplayFormatString { get; set; }
		public string ChartCurrencySymbol { get; set; }
		public int ChartDecimalPlaces { get; set; }
		public string Title { get; set; }
	}
}
