using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Searches the current organisation's resources the user may see, as the resource explorer and the resource API
    /// search: the expression's store-side filters, then every text part of it in the name (ignoring case).
    /// </summary>
    public class ResourceExpressionSearcher : IResourceExpressionSearcher
    {
        private readonly IUserResourceService resources;
        private readonly IOrganizationSource organizationSource;

        public ResourceExpressionSearcher(IUserResourceService resources, IOrganizationSource organizationSource)
        {
            this.resources = resources;
            this.organizationSource = organizationSource;
        }

        public IEnumerable<ResourceProperties> SearchResourceProperties(string expression)
        {
            var filterGenerator = new SearchFilterGenerator(expression);
            var filters = filterGenerator.Filters.ToArray();

            // An expression that yields no filters finds nothing rather than the whole tree.
            if (filters.Length == 0)
            {
                return Array.Empty<ResourceProperties>();
            }

            return resources.SearchAllVisibleResourceProperties(organizationSource.Organization.TypedId, filters)
                            .Where(r => filterGenerator.TextSearchParts.All(s => r.Name.Value.Contains(s, StringComparison.CurrentCultureIgnoreCase)));
        }
    }
}
