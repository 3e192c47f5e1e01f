/*
 * Undoable command that sets the chart's tree map theme to TreeMapTheme and restores the theme
 * captured on Execute when reverted.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class TreeMapThemeCommand : ICommand
    {
        private readonly ChartAppearanceSettings appearanceSettings;
        private TreeMapTheme _previousTreeMapTheme;

        public TreeMapThemeCommand(ChartAppearanceSettings appearanceSettings)
        {
            this.appearanceSettings = appearanceSettings;
        }

        public TreeMapTheme TreeMapTheme { get; set; }

        public void Execute()
        {
            // Only the value from the most recent Execute is kept, so executing twice and then
            // reverting once leaves the theme set by the first Execute.
            _previousTreeMapTheme = appearanceSettings.TreeMapTheme;
            appearanceSettings.TreeMapTheme = TreeMapTheme;          
        }

        public void Revert()
        {
            appearanceSettings.TreeMapTheme = _previousTreeMapTheme;      
        }
    }
}
