/*
 * Extends the slicer placeholder helper so a slicer knows the dashboard it sits in. The
 * dashboard's state pocket key is kept in this helper's own state pocket, so an instance rebuilt
 * from that pocket alone still finds it. A DashboardController built from that key is handed to a
 * dashboard-specific drop handler factory, and every design placeholder response starts with a
 * slicer-modified event.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Presentation;
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Slicers with multiple resources need to know if they're located inside a dashboard or not
    /// </summary>
    public class DashboardSlicerPlaceholderHelper : SlicerQueryPlaceholderHelper
    {
        /// <summary>
        /// Entry name under which the dashboard's state pocket key is stored in this helper's state
        /// pocket.
        /// </summary>
        private const string DashboardStatePocketKeyKey = "DashboardStatePocketKey";
        private DashboardController _dashboardController;
        private const string SlicerModifiedEvent = "DashboardSlicerModified";

        private string DashboardStatePocketKey
        {
            get
            {
                return StatePocket[DashboardStatePocketKeyKey] as string;
            }
            set
            {
                StatePocket[DashboardStatePocketKeyKey] = value;
            }
        }

        private DashboardController DashboardController
        {
            // Built on first access from whatever key is stored at that moment, then cached for
            // this instance.
            get { return _dashboardController ?? (_dashboardController = new DashboardController(DashboardStatePocketKey)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardSlicerPlaceholderHelper"/> class for the given slicer resource inside a dashboard.
        /// </summary>
        public DashboardSlicerPlaceholderHelper(IResourceReference slicerResourceReference, IStatePocket dashboardStatePocket, IStatePocket statePocket, ICubeConnectionInfo connection, TemplateInstanceStackController stackController, IDictionary<System.Guid, int> placeholderSizes) : base(slicerResourceReference, statePocket, connection, stackController, placeholderSizes)
        {
            // Persisting the key makes it available to instances later restored through the
            // state-pocket-only constructor.
            DashboardStatePocketKey = dashboardStatePocket.StatePocketKey;
        }

#pragma warning disable S1133
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardSlicerPlaceholderHelper"/> class from an existing state pocket.
        /// </summary>
        public DashboardSlicerPlaceholderHelper(IStatePocket statePocket) : base(statePocket)
        {
        }
#pragma warning restore S1133

        protected override DropHandlerFactory DropHandlerFactory {
            // A new factory is created on every access, but all of them share the one cached
            // controller.
            get { return new DashboardDropHandlerFactory(this, DashboardController); }
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            var response = base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
            ((List<KeyValuePair<string, object>>)response.Actions).Insert(0, new KeyValuePair<string, object>(SlicerModifiedEvent, null));
            return response;
        }
    }
}
