/*
 * Sets the title of the axis chosen by the AxisCommand base to a new LocalizableString built from
 * Title, and Revert puts back the previous title object unchanged.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class AxisTitleCommand : AxisCommand
    {
        private LocalizableString _previousAxisTitle;

        public AxisTitleCommand(ChartAppearanceSettings appearanceSettings) : base(appearanceSettings) { }

        public string Title { get; set; }

        public override void Execute()
        {
            // Execute must run before Revert, because Revert reads this captured title.
            _previousAxisTitle = Axis.Title;
            Axis.Title = new LocalizableString(Title);
        }

        public override void Revert()
        {
            Axis.Title = _previousAxisTitle;
        }
    }
}
