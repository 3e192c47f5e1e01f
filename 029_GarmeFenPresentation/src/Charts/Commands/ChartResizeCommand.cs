/*
 * Resizes a chart as an undoable command: Execute stores the current width and height before
 * writing the Width and Height properties, and Revert writes the stored values back. Revert relies
 * on Execute having run first on the same instance.
 */
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ChartResizeCommand : ICommand
    {
        private readonly ChartAppearanceSettings _appearanceSettings;

        private int _previousWidth;
        private int _previousHeight;

        public ChartResizeCommand(ChartAppearanceSettings appearanceSettings)
        {
            _appearanceSettings = appearanceSettings;
        }

        public int Width { get; set; }
        public int Height { get; set; }

        public void Execute()
        {
            // Both old values are read before either is changed, so Revert gets the true prior
            // size.
            _previousWidth = _appearanceSettings.Width;
            _previousHeight = _appearanceSettings.Height;

            _appearanceSettings.Width = Width;
            _appearanceSettings.Height = Height;
        }

        public void Revert()
        {
            _appearanceSettings.Width = _previousWidth;
            _appearanceSettings.Height = _previousHeight;
        }
    }
}
