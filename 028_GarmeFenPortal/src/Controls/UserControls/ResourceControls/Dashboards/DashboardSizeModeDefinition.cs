using System.Collections.Generic;
using System.Linq;
using System.Web;
using GarmeFen.Resources.Dashboards;
using System.Drawing;


namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A class that provides information about a <see cref="DashboardSizeMode"/>.
    /// </summary>
    public record DashboardSizeModeDefinition
    {
        /// <summary>
        /// Gets the <see cref="DashboardSizeMode"/> that this definition represents.
        /// </summary>
        public required DashboardSizeMode Mode { get; init; }

        /// <summary>
        /// The default <see cref="Size"/> of the <see cref="Mode"/>. This is normally <see langword="null"/>,
        /// except for <see cref="DashboardSizeMode.Custom"/> which uses the default size from <see cref="DashboardLayout"/>.
        /// </summary>
        public required Size? DefaultSize { get; init; }

        /// <summary>
        /// The text to use as the label for adding items to change the <see cref="DashboardSizeMode"/>.
        /// </summary>
        public required string SizeModeText { get; init; }
        /// <summary>
        /// The text to use as the tooltip for adding items to change the <see cref="DashboardSizeMode"/>.
        /// </summary>
        public required string SizeModeToolTip { get; init; }

        /// <summary>
        /// The text to use as the label for adding items for predefined <see cref="Size"/>s for the mode.
        /// </summary>
        public required string PredefinedSizeText { get; init; }

        /// <summary>
        /// The text to use as the tooltip for adding items for predefined <see cref="Size"/>s for the mode.
        /// </summary>
        public required string PredefinedSizeToolTip { get; init; }

        /// <summary>
        /// The additional <see cref="RibbonItem"/>s, if any, to use as visible options for changing the size mode.
        /// </summary>
        public required IEnumerable<RibbonItem> Items { get; init; }

    }
}
