using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public partial class SolutionResourcesImporter
    {
        /// <summary>
        /// Deletes the analytics resources already under the model (found as the analytics
        /// deployer finds them), so the model is left with the one about to be created.
        /// </summary>
        private void RemoveExistingAnalyticsResource(ModelResource destinationModelResource)
        {
            _insecureResourceService.SearchChildResources(destinationModelResource.Id,
                    new CachedResourceTypeFilter<ModelAnalyticsResource>())
                .OfType<ModelAnalyticsResource>()
                .ToList()
                .ForEach(_resourceRepository.Delete);
        }
    }
}
