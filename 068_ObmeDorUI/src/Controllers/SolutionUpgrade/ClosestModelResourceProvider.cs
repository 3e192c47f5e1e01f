using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    [SingleInstance(As = new[] { typeof(IClosestModelResourceProvider) })]
    public class ClosestModelResourceProvider : IClosestModelResourceProvider
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourceAncestryService _resourceAncestryService;

        public ClosestModelResourceProvider(IInsecureResourceService insecureResourceService, IResourceAncestryService resourceAncestryService)
        {
            _insecureResourceService = insecureResourceService;
            _resourceAncestryService = resourceAncestryService;
        }

        // Returns null when the resource has no organization, when no unambiguous model is found,
        // or when the found resource is not a model.
        public ModelResource? Get(ResourceProperties resourceProperties)
        {
            var properties = GetProperties(resourceProperties);

            if (properties is null)
            {
                return null;
            }
            
            var upgradedResource = _insecureResourceService.GetResourceForRead(properties.Id);
            return upgradedResource as ModelResource;
        }

        private ResourceProperties? GetProperties(ResourceProperties resourceProperties)
        {
            // A missing policy or organization ends the search with null rather than throwing.
            var organization = resourceProperties.Policy.Value?.Organization.Value;

            if (organization is null)
            {
                return null;
            }

            var ancestryProperties = _resourceAncestryService.AncestryProperties(resourceProperties);
            // The resource itself is checked first as a parent, then its ancestors in the order
            // the ancestry service returns them.
            var allPossibleParents = ancestryProperties.Prepend(resourceProperties);

            return FirstSingleChildModelResourceUnderParents(organization.TypedId, allPossibleParents);
        }

        // Finds first model resource that is directly a child of any resource in the possibleParents enumerable.
        // This will give us the most immediate ancestor that is directly above a model resource as most likely the parent of the direct ancestor
        // is the folder that contains the model resource, unless further renamed or moved.
        // We also check that there's only a single model resource under the parent to avoid picking a parent we shouldn't.
        // There's a number of flaws in this if the customer moved things around, but should work in most cases
        private ResourceProperties? FirstSingleChildModelResourceUnderParents(OrganizationId organizationId, IEnumerable<ResourceProperties> possibleParents)
        {
            var allModels = AllOrgModelResources(organizationId);

            // iterates through all model providers first as should have been exact match
            // if folders were moved or changed then this will hurt performance of upgrade
            foreach (var ancestryProperties in possibleParents)
            {
                // The first parent with any model children stops the search, even when it has
                // several of them.
                var matchingModels = allModels.Where(m => m.Parent.Id == ancestryProperties.Id).ToList();
                
                if (matchingModels.Any())
                {
                    // With more than one model under this parent the result is null, and no
                    // further ancestor is tried.
                    return matchingModels.SingleOrDefaultIfMore();
                }
            }
            
            return null;
        }

        // Loads every model in the organization once, so each parent check filters in memory.
        private List<ResourceProperties> AllOrgModelResources(OrganizationId organizationId)
        {
            return ContextualResourceService.SearchAllResourcePropertiesOfType<ModelResource>(_insecureResourceService,
                organizationId)
                .ToList();
        }
    }
}
