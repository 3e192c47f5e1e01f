/*
 * Undoable command that sets the chart title from the plain Title string, wrapped as a
 * LocalizableString, and puts the earlier title object back on Revert.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartTitleCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearanceSettings;
        private LocalizableString _previousTitle;

        public ChartTitleCommand(ChartAppearanceSettings appearanceSettings)
        {
            this.appearanceSettings = appearanceSettings;
        }

        public string Title { get; set; }

        public void Execute()
        {
            // The previous title is overwritten on every Execute, so Revert returns to the value
            // from before the most recent Execute.
            _previousTitle = appearanceSettings.Title;
            appearanceSettings.Title = new LocalizableString(Title);          
        }

        public void Revert()
        {
            appearanceSettings.Title = _previousTitle;
        }
    }
}
