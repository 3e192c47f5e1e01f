/*
 * Undoable change of the chart legend placement, stored as a string in a resource theme under the
 * Portal Chart LegendPlacement key. Execute saves the current string and writes the value string
 * of the LegendPlacement enum, and Revert writes the saved string back.
 */
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class LegendPlacementCommand : ICommand
    {
        /// <summary>
        /// Taken from the view state once in the constructor; Execute and Revert use this instance
        /// and never read ResourceTheme again.
        /// </summary>
        private readonly Theme _chartTheme;
        private string _previousLegendPlacement;

        public LegendPlacementCommand(IChartViewState viewState)
        {
            _chartTheme = viewState.ResourceTheme;
        }

        public LegendPlacement LegendPlacement { get; set; }

        public void Execute()
        {
            // Kept as the raw theme string rather than as an enum, so Revert writes back exactly
            // what the theme held.
            _previousLegendPlacement = ThemeLegendPlacement;

            ThemeLegendPlacement = LegendPlacement.ToValueString();
        }

        public void Revert()
        {
            ThemeLegendPlacement = _previousLegendPlacement;
        }

        private string ThemeLegendPlacement
        {
            get { return _chartTheme[ThemeComponents.Portal.Chart.LegendPlacement]; }
            set { _chartTheme[ThemeComponents.Portal.Chart.LegendPlacement] = value; }
        }
    }
}
