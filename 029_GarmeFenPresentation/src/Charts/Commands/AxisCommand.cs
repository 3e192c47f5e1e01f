/*
 * Base for commands that edit one axis, picked by AxisId, inside the axis group that
 * AxisGroupCommand supplies.
 */
using System;

namespace GarmeFen.Presentation.Charts.Commands
{
    public abstract class AxisCommand : AxisGroupCommand
    {
        protected AxisCommand(Resources.Charts.ChartAppearanceSettings appearanceSettings)
            : base(appearanceSettings)
        {
        }

        public Guid AxisId { get; set; }

        protected Resources.Charts.ChartAxis Axis
        {
            // Looked up through GetOrCreate on every access, so AxisId must be set before Execute
            // or Revert.
            get { return AxisGroup.GetOrCreate(AxisId); }
        }
    }
}
