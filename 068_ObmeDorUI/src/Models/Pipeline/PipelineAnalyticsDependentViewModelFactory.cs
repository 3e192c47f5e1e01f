/*
 * Turns a PipelineAnalyticsDependent into its view model, handing each one the factory's single
 * resource view index so all created models resolve icons the same way.
 */
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Models.Pipeline {
    public class PipelineAnalyticsDependentViewModelFactory {
        private readonly IResourceViewIndex _resourceViewIndex;

        public PipelineAnalyticsDependentViewModelFactory(IResourceViewIndex resourceViewIndex) {
            _resourceViewIndex = resourceViewIndex;
        }

        public PipelineAnalyticsDependentViewModel Create(PipelineAnalyticsDependent resource) {
            return new PipelineAnalyticsDependentViewModel(resource.ResourceProperties, _resourceViewIndex,
                resource.RelatedHierarchies, resource.RelatedColumns);
        }
    }
}
