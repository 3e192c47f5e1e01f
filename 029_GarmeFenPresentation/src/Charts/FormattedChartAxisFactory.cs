/*
 * Copies a chart axis definition into a formatted axis. Optional numeric bounds and the interval
 * become nullable floats, and the display format and title are flattened into plain values.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts
{
    public class FormattedChartAxisFactory : IFormattedChartAxisFactory
    {
        public FormattedChartAxis Create(ChartAxis axis)
        {
            // Minimum, Maximum and Interval stay null when unset and are otherwise cast to float.
            // A missing display format maps to General. The format string is kept only for Custom
            // formats and is otherwise empty. Title is null when the axis has none.
            return new FormattedChartAxis(axis.Id)
            {
                IsOpposite = axis.IsOpposite,
                Minimum = axis.Minimum.HasValue ? (float)axis.Minimum.Value : (float?)null,
                Maximum = axis.Maximum.HasValue ? (float)axis.Maximum.Value : (float?)null,
                Interval = axis.Interval.HasValue ? (float)axis.Interval.Value : (float?)null,
                IsLogarithmic = axis.IsLogarithmic,
                IsReversed = axis.IsReversed,
                DisplayTicks = axis.DisplayTicks,
                DisplayLabels = axis.DisplayLabels,
                ChartDisplayUnits = axis.ChartDisplayUnits,
                ChartDisplayFormat = axis.ChartDisplayFormat?.FormatType ?? NumberFormatType.General,
                ChartDisplayFormatString = axis.ChartDisplayFormat?.FormatType == NumberFormatType.Custom ? axis.ChartDisplayFormat.FormatString : string.Empty,
                ChartCurrencySymbol = axis.ChartCurrencySymbol,
                ChartDecimalPlaces = axis.ChartDecimalPlaces,
                Title = axis.Title?.Value
            };
        }
    }
}
