/*
 * Builds conflict view states. Both creation paths return an identical ConflictResourceViewState.
 */
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts
{
    public class ConflictResourceViewStateFactory : IResourceViewStateFactory<ConflictResource>
    {
        public IResourceViewState Create(ConflictResource resource, ViewStateKey viewStateKey)
        {
            return new ConflictResourceViewState(resource, viewStateKey);
        }

        /// <summary>
        /// The state-pocket key is ignored, so a pocketed request gets the same state that Create
        /// would return.
        /// </summary>
        public IResourceViewState CreateForStatePocket(ConflictResource resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            return Create(resource, viewStateKey);
        }

    }
}
