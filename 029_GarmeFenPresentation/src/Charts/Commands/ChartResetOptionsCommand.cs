/*
 * Resets the view's chart appearance and legend placement to defaults as one undoable command,
 * keeping the chart type, then runs the supplied defaults command; Revert restores the snapshot
 * taken at the start of Execute.
 */
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartResetOptionsCommand : ICommand
    {
        private readonly IChartViewState viewState;
        private readonly ChartsDefaultsCommand defaultsCommand;
        private string _previousLegendPlacement;
        private ChartAppearanceSettings _previousChartAppearanceSettings;

        public ChartResetOptionsCommand(IChartViewState viewState, ChartsDefaultsCommand defaultsCommand)
        {
            this.viewState = viewState;
            this.defaultsCommand = defaultsCommand;
        }

        public void Execute()
        {
            // The snapshot must be taken before ResetDefaults, because both Revert and the chart
            // type restore below read from it.
            StoreCurrent();

            ViewStateChartAppearance.ResetDefaults();

            viewState.ResourceTheme.RemoveComponent(ThemeComponents.Portal.Chart.LegendPlacement);
            // The chart type survives the reset because it is copied back from the snapshot.
            ViewStateChartAppearance.ChartType = _previousChartAppearanceSettings.ChartType;

            defaultsCommand.Execute();
        }

        /// <summary>
        /// Does not call Revert on the defaults command; appearance and legend placement come back
        /// from the saved snapshot instead.
        /// </summary>
        public void Revert()
        {
            ViewStateChartAppearance.RestoreFrom(_previousChartAppearanceSettings);
            viewState.ResourceTheme[ThemeComponents.Portal.Chart.LegendPlacement] = _previousLegendPlacement;
        }

        private void StoreCurrent()
        {
            _previousLegendPlacement = viewState.ResourceTheme[ThemeComponents.Portal.Chart.LegendPlacement];
            _previousChartAppearanceSettings = ViewStateChartAppearance.CreateCopy();
        }

        private ChartAppearanceSettings ViewStateChartAppearance
        {
            get { return viewState.ChartAppearance; }
        }       
    }
}
