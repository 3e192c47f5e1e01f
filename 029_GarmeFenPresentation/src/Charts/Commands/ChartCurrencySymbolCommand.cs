/*
 * Replaces the currency symbol of the base class's axis with ChartCurrencySymbol and keeps the old
 * symbol so that Revert can restore it.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Olap;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartCurrencySymbolCommand : AxisCommand
    {
        private string _previousChartCurrencySymbol;

        public ChartCurrencySymbolCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public string ChartCurrencySymbol { get; set; }

        public override void Execute()
        {
            // Captured before the write. If Revert is called without Execute, it writes the
            // field's default, null.
            _previousChartCurrencySymbol = Axis.ChartCurrencySymbol;
            Axis.ChartCurrencySymbol = ChartCurrencySymbol;
        }

        public override void Revert()
        {
            Axis.ChartCurrencySymbol = _previousChartCurrencySymbol;
        }
    }
}
