/*
 * Undoable command that sets the chart's decrease color from the Color property and restores the
 * earlier color on Revert. If NullIfEmpty yields null for the expression,
 * ChartAppearanceSettings.DefaultDecreaseColor is used instead.
 */
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Text;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChangeChartDecreaseColorCommand : ICommand
    {
        private readonly ChartAppearanceSettings _appearanceSettings;
        /// <summary>
        /// This is set only in Execute, so Revert puts back a meaningful color only after Execute
        /// has run.
        /// </summary>
        private string _previousColor;

        public ChangeChartDecreaseColorCommand(ChartAppearanceSettings appearanceSettings)
        {
            _appearanceSettings = appearanceSettings;
        }

        public ComponentValueInfo Color { get; set; }

        public void Execute()
        {
            _previousColor = _appearanceSettings.DecreaseColor;

            // Color must be assigned before Execute, because its Expression is read directly.
            _appearanceSettings.DecreaseColor = Color.Expression.NullIfEmpty() ?? ChartAppearanceSettings.DefaultDecreaseColor;
        }

        public void Revert()
        {
            _appearanceSettings.DecreaseColor = _previousColor;
        }
    }
}
