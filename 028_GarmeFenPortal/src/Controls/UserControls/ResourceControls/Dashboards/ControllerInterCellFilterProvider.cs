/*
 * Supplies the filter providers for one sliced dashboard cell by asking the live controller of a
 * slicer cell. The dashboard and the sliced cell id go to the base class. The override is called
 * with a slicer cell's instance id. It turns that id into a state pocket key through the shared
 * cell manager, resolves the controller, and yields at most one provider.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    using System;
    using System.Collections.Generic;

    using GarmeFen.Portal.Controls;
    using GarmeFen.Resources.Dashboards;
    using Pelvazo.Query.Filters;

    internal class ControllerInterCellFilterProvider : InterCellFilterProvider
    {
        /// <summary>
        /// Builds the state pocket keys used to find each slicer cell's controller.
        /// </summary>
        private StatePocketDashboardCellManager cellManager;

        public ControllerInterCellFilterProvider(Dashboard resourceInstance, Guid slicedCellInstanceId, StatePocketDashboardCellManager cellManager)
            :base(resourceInstance, slicedCellInstanceId)
        {
            this.cellManager = cellManager;
        }

        /// <summary>
        /// Because this is an iterator, the controller lookup only runs when the caller enumerates
        /// the result.
        /// </summary>
        protected override IEnumerable<IFilterProvider> CellResourceFilterProviders
            (
                Guid slicerInstanceId
            )
        {
            // Get the filter provider for the slicer from the controller. If the associated resource does not have a controller
            // no filter provider is returned.
            IResourceController slicer = Controller.FromStatePocketKey(this.cellManager.BuildCellStatePocketKey(slicerInstanceId))
                                                                                                            as IResourceController;

            if (slicer != null)
            {
                // The controller may return null, for example when it has nothing to filter by, so
                // the result is checked before it is yielded.
                IFilterProvider sliceProvider = slicer.CreateFilterProvider();

                if (sliceProvider != null)
                {
                    yield return sliceProvider;
                }
            }
        }
    }
}
