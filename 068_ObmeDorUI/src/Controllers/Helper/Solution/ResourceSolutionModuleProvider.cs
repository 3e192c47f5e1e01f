/*
 * Works out which solution modules a resource belongs to by collecting tags from the resource and
 * its ancestors and matching each tag to a known module by name, ignoring case.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Solution;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ResourceSolutionModuleProvider : IResourceSolutionModuleProvider
    {
        private readonly ISolutionModuleProvider _solutionModuleProvider;
        private readonly IResourceTypeInfoManager _typeInfoManager;

        public ResourceSolutionModuleProvider(ISolutionModuleProvider solutionModuleProvider, IResourceTypeInfoManager typeInfoManager)
        {
            _solutionModuleProvider = solutionModuleProvider;
            _typeInfoManager = typeInfoManager;
        }

        public IEnumerable<SolutionModule> ResourceModules(Resource resource)
        {
            // The resource itself counts as well as its ancestors, and each one contributes tags
            // only if its type info allows tag inheritance; Distinct removes repeated module
            // entries.
            return AncestryProperties(resource)
                .Where(r => _typeInfoManager.GetTypeInfo(r.ResourceType).ShouldTagsBeInherited)
                .SelectMany(p => p.TagList)
                .Select(GetModuleFromTag)
                .NotNull()
                .Distinct();
        }

        private static IEnumerable<ResourceProperties> AncestryProperties(Resource resource)
        {
            // The do-while yields the starting resource before any null check, so a resource
            // without a parent still yields its own properties.
            do
            {
                yield return resource.Properties;
                resource = resource.Parent;
            }
            while (resource != null);
        }

        private SolutionModule GetModuleFromTag(string tag)
        {
            // A tag with no matching module gives null here; SingleOrDefault throws if two modules
            // share a name ignoring case.
            return _solutionModuleProvider.Modules.SingleOrDefault(m => m.Name.EqualsIgnoreCase(tag));
        }
    }
}
