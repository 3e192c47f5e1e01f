/*
 * Parses ChartDisplayFormat into a NumberFormat for the base class's axis and keeps the previous
 * NumberFormat object for Revert. When the number-formatting switch is on and "Custom" is chosen,
 * it starts from the previous format string and does not parse the word itself.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Charts;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartDisplayFormatCommand : AxisCommand
    {
        private NumberFormat _previousChartDisplayFormat;

        public ChartDisplayFormatCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public string ChartDisplayFormat { get; set; }

        public override void Execute()
        {
            _previousChartDisplayFormat = Axis.ChartDisplayFormat;

            if (CoreSwitch.SectionsForNumberFormatting.Enabled && ChartDisplayFormat == "Custom")
            {
                // Cube and Inherit formats have no string worth carrying over, so they start
                // from an empty format; a null previous format also gives "".
                var previousOrUnformattedFormat = _previousChartDisplayFormat?.FormatType is NumberFormatType.Cube or NumberFormatType.Inherit
                    ? ""
                    : _previousChartDisplayFormat?.FormatString ?? "";
                // This overwrites the public property, so a second Execute on the same command
                // parses the carried-over string and no longer sees "Custom".
                ChartDisplayFormat = previousOrUnformattedFormat;
            }

            Axis.ChartDisplayFormat = NumberFormat.ParseNumberFormat(ChartDisplayFormat);
        }

        public override void Revert()
        {
            Axis.ChartDisplayFormat = _previousChartDisplayFormat;
        }
    }
}
