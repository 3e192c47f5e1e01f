/*
 * Undoable reset of one axis: Execute snapshots thirteen axis settings into fields and then calls
 * SetDefaults on the axis, and Revert writes every snapshot back. Only these thirteen properties
 * are restored, so any other property that SetDefaults changes keeps its default after Revert.
 */
namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisResetOptionsCommand : AxisCommand
    {
        /// <summary>
        /// Each field mirrors one axis property read during Execute; before the first Execute they
        /// hold only type defaults, so Revert would write those to the axis.
        /// </summary>
        private Core.Localization.LocalizableString _previousTitle;
        private bool _previousDisplayLabels;
        private bool _previousDisplayTicks;
        private Pelvazo.Olap.DisplayUnitType _previousChartDisplayUnits;
        private Pelvazo.Olap.NumberFormat _previousChartDisplayFormat;
        private int _previousChartDecimalPlaces;
        private string _previousChartCurrencySymbol;
        private bool _previousIsOpposite;
        private bool _previousIsReversed;
        private bool _previousIsLogarithmic;
        private double? _previousMinimum;
        private double? _previousMaximum;
        private double? _previousInterval;

        public AxisResetOptionsCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public override void Execute()
        {
            // The whole snapshot must finish before SetDefaults, otherwise the fields would
            // capture default values and Revert would undo nothing.
            _previousTitle = Axis.Title;
            _previousDisplayLabels = Axis.DisplayLabels;
            _previousDisplayTicks = Axis.DisplayTicks;
            _previousChartDisplayUnits = Axis.ChartDisplayUnits;
            _previousChartDisplayFormat = Axis.ChartDisplayFormat;
            _previousChartDecimalPlaces = Axis.ChartDecimalPlaces;
            _previousChartCurrencySymbol = Axis.ChartCurrencySymbol;
            _previousIsOpposite = Axis.IsOpposite;
            _previousIsReversed = Axis.IsReversed;
            _previousIsLogarithmic = Axis.IsLogarithmic;
            _previousMinimum = Axis.Minimum;
            _previousMaximum = Axis.Maximum;
            _previousInterval = Axis.Interval;

            // Calling Execute twice without a Revert in between overwrites the snapshot with the
            // defaults, so a later Revert restores defaults rather than the original settings.
            Axis.SetDefaults();
        }

        public override void Revert()
        {
            // Fields are not changed here, so calling Revert twice gives the same result as
            // calling it once.
            Axis.Title = _previousTitle;
            Axis.DisplayLabels = _previousDisplayLabels;
            Axis.DisplayTicks = _previousDisplayTicks;
            Axis.ChartDisplayUnits = _previousChartDisplayUnits;
            Axis.ChartDisplayFormat = _previousChartDisplayFormat;
            Axis.ChartDecimalPlaces = _previousChartDecimalPlaces;
            Axis.ChartCurrencySymbol = _previousChartCurrencySymbol;
            Axis.IsOpposite = _previousIsOpposite;
            Axis.IsReversed = _previousIsReversed;
            Axis.IsLogarithmic = _previousIsLogarithmic;
            Axis.Minimum = _previousMinimum;
            Axis.Maximum = _previousMaximum;
            Axis.Interval = _previousInterval;
        }
    }
}
