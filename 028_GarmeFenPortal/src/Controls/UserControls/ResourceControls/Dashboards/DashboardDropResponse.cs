using GarmeFen.Presentation;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Provides information about a <see cref="Dashboard"/> drop.
    /// </summary>
    public class DashboardDropResponse
    {
        /// <summary>
        /// Gets or sets the new slicer cell title, if the drop operation created a slicer.
        /// </summary>
        public string NewSlicerCellTitle { get; set; }

        /// <summary>
        /// Gets or sets the error, if any occurred.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets the placeholder response.
        /// </summary>
        public ActionCollection PlaceholderResponse { get; set; }
    }
}
