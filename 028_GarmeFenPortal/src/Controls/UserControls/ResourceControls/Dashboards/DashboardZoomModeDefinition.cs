using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using GarmeFen.Resources.Dashboards;


namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A record that represents the <see cref="DashboardZoomMode"/> and what menu <see cref="RibbonItem"/>s are used 
    /// to select it.
    /// </summary>
    public record DashboardZoomModeDefinition
    { 
        /// <summary>
        /// The <see cref="DashboardZoomMode"/>  that this definition represents.
        /// </summary>
        public DashboardZoomMode Mode { get; init; }

        /// <summary>
        /// The <see cref="RibbonItem"/>s to use as visible options for changing the zoom mode.
        /// </summary>

        public IEnumerable<RibbonItem> Items { get; init; }
    }
}
