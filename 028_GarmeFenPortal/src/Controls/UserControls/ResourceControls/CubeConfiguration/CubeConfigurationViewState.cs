/*
 * Creates and holds view state for configured cubes. The factory ignores any state-pocket key, and
 * the view state exposes its resource through the IConfiguredCube interface.
 */
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Resources.CubeConfiguration;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    public class CubeConfigurationViewStateFactory : IResourceViewStateFactory<ConfiguredCube>
    {
        public IResourceViewState Create(ConfiguredCube resource, ViewStateKey viewStateKey)
        {
            return new CubeConfigurationViewState(resource, viewStateKey);
        }

        public IResourceViewState CreateForStatePocket(ConfiguredCube resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            // Produces the same state as Create; the state-pocket key is not used.
            return Create(resource, viewStateKey);
        }
    }

    public class CubeConfigurationViewState : ResourceViewState<ConfiguredCube>, ICubeConfigurationViewState
    {
        public CubeConfigurationViewState(ConfiguredCube resource, ViewStateKey viewStateKey)
            : base(resource, viewStateKey) { }

        /// <summary>
        /// Returns the same Resource object, typed as IConfiguredCube, so consumers of
        /// ICubeConfigurationViewState can read the cube without depending on the concrete type.
        /// </summary>
        public IConfiguredCube Cube => Resource;
    }
}
