/*
 * Undoable command that sets the chart's increase color from the Color property and restores the
 * earlier color on Revert. If NullIfEmpty yields null for the expression,
 * ChartAppearanceSettings.DefaultIncreaseColor is used instead.
 */
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Text;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeChartIncreaseColorCommand : ICommand
    {
        private readonly ChartAppearanceSettings _appearanceSettings;
        /// <summary>
        /// This is set only in Execute, so Revert puts back a meaningful color only after Execute
        /// has run.
        /// </summary>
        private string _previousColor;

        public ChangeChartIncreaseColorCommand(ChartAppearanceSettings appearanceSettings)
        {
            _appearanceSettings = appearanceSettings;
        }

        public ComponentValueInfo Color { get; set; }
       
        public void Execute()
        {
            _previousColor = _appearanceSettings.IncreaseColor;

            // Color must be assigned before Execute, because its Expression is read directly.
            _appearanceSettings.IncreaseColor = Color.Expression.NullIfEmpty() ?? ChartAppearanceSettings.DefaultIncreaseColor;
        }

        public void Revert()
        {
            _appearanceSettings.IncreaseColor = _previousColor;
        }
    }
}
