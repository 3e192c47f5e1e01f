using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Presentation;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A data object with all <see cref="DashboardCell"/>-related information.
    /// </summary>
    public class DashboardCellRenderData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardCellRenderData"/> class.
        /// </summary>
        /// <param name="renderData">The <see cref="ControlRenderData"/>.</param>
        /// <param name="placeholderActions">The <see cref="ActionCollection"/>.</param>
        /// <param name="linkResourceItems">The Link resource <see cref="PelvazoOptionItemBase"/>s.</param>
        /// <param name="resourceName">The querie's name.</param>
        /// <param name="isFilterable">if set to <c>true</c> the resource is filterable.</param>
        /// <param name="canFilter">if set to <c>true</c> [can filter].</param>
        /// <param name="canLink">if set to <c>true</c> [can link].</param>
        /// <param name="colorPaletteInfo">The color palette info.</param>
        /// <param name="themeId">The theme id.</param>
        /// <param name="overflowItems">The items in the cell's overflow menu.</param>
        public DashboardCellRenderData(ControlRenderData renderData, ActionCollection placeholderActions, IEnumerable<PelvazoOptionItemBase> linkResourceItems, IEnumerable<PelvazoOptionItemBase> overflowItems, bool isFilterable, bool canFilter, bool canLink, string resourceName, CellColors colorPaletteInfo, Guid themeId)
        {
            // Values are only stored here; the enumerables are kept as passed, so a lazy sequence
            // is enumerated each time it is read.
            RenderData = renderData;
            PlaceholderActions = placeholderActions;
            LinkResourceItems = linkResourceItems;
            OverflowItems = overflowItems;

            IsFilterable = isFilterable;
            CanFilter = canFilter;
            CanLink = canLink;
            ResourceName = resourceName;

            // The palette info and theme id are stored as received; Empty passes CellColors.Empty
            // and Guid.Empty.
            ColorPaletteInfo = colorPaletteInfo;
            ThemeId = themeId;
        }

        /// <summary>
        /// Gets the <see cref="ControlRenderData"/>.
        /// </summary>
        public ControlRenderData RenderData { get; private set; }

        /// <summary>
        /// Gets the <see cref="ActionCollection"/>.
        /// </summary>
        public ActionCollection PlaceholderActions { get; private set; }

        /// <summary>
        /// Gets the link resource <see cref="PelvazoOptionItemBase"/>s.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> LinkResourceItems { get; private set; }

        /// <summary>
        /// Gets the other items in the cell's overflow menu.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> OverflowItems { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this resource is filterable.
        /// </summary>
        public bool IsFilterable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DashboardCellRenderData"/> can be become a filter.
        /// </summary>
        public bool CanFilter { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DashboardCellRenderData"/> can be linked to another Querytable or QueryChart.
        /// </summary>
        public bool CanLink { get; private set; }

        /// <summary>
        /// Gets the Query Resource's name that is rendered in the Dashboard.
        /// </summary>
        public string ResourceName { get; private set; }

        /// <summary>
        /// Gets the color palette info.
        /// </summary>
        /// <value>The color palette info.</value>
        public CellColors ColorPaletteInfo { get; private set; }

        /// <summary>
        /// Gets the theme id.
        /// </summary>
        public Guid ThemeId { get; private set; }

        /// <summary>
        /// Returns an empty <see cref="DashboardCellRenderData"/> instance.
        /// </summary>
        public static DashboardCellRenderData Empty {
            // A new instance is built on every access, and its render data, placeholder actions
            // and resource name are null, so callers must check them before use.
            get { return new DashboardCellRenderData(null, null, Enumerable.Empty<PelvazoOptionItemBase>(), Enumerable.Empty<PelvazoOptionItemBase>(), false, false, false, null, CellColors.Empty, Guid.Empty); }
        }
    }
}
