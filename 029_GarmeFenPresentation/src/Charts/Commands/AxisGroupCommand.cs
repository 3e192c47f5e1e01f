/*
 * Base for undoable commands that act on a single chart axis group; subclasses implement Execute
 * and Revert and reach the group through AxisGroup.
 */
using Pelvazo.Attributes;
using GarmeFen.Resources.Charts;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public abstract class AxisGroupCommand : ICommand
    {
        private AxisIndex _axisIndex;

        protected AxisGroupCommand(ChartAppearanceSettings appearanceSettings)
        {
            AppearanceSettings = appearanceSettings;
        }

        protected ChartAppearanceSettings AppearanceSettings { get; }

        public AxisIndex AxisIndex
        {
            get { return _axisIndex; }
            [ForXmlSerializationOnly] set { _axisIndex = value; }
        }

        /// <summary>
        /// Looked up again on each access, so it uses whatever AxisIndex holds when read, not when
        /// the command was constructed.
        /// </summary>
        protected ChartAxisGroup AxisGroup => AppearanceSettings.GetAxisGroup(AxisIndex);

        public abstract void Execute();
        public abstract void Revert();
    }
}
