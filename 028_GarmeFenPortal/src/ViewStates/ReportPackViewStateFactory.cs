/*
 * Creates report pack view states. Create passes a null pocket key to CreateForStatePocket, so
 * both paths build a ReportPackViewState with the pack's slicer cast to Slicer and the same shared
 * state-pocket and placeholder-helper providers.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using Pelvazo.Web.Core.Resources;
using ReportPackResource = GarmeFen.Resources.ReportPacks.ReportPack;

namespace GarmeFen.Portal.ViewStates
{
    public class ReportPackViewStateFactory : IResourceViewStateFactory<ReportPackResource>
    {
        private readonly IStatePocketProvider _statePocketProvider;
        private readonly IPlaceholderHelperProvider _placeholderHelperProvider;

        public ReportPackViewStateFactory(IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider)
        {
            _statePocketProvider = statePocketProvider;
            _placeholderHelperProvider = placeholderHelperProvider;
        }

        public IResourceViewState Create(ReportPackResource resource, ViewStateKey viewStateKey)
        {
            // The null pocket key is passed to the view state unchanged.
            return CreateForStatePocket(resource, viewStateKey, null);
        }

        public IResourceViewState CreateForStatePocket(ReportPackResource resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            // resource.Slicer is cast to Slicer, so it must be that type.
            return new ReportPackViewState(resource, viewStateKey, statePocketKey, (GarmeFen.Resources.Slicers.Slicer)resource.Slicer, _statePocketProvider, _placeholderHelperProvider);
        }
    }
}
