/*
 * Summarises a folder as its property summary followed by an indented block of its children, each
 * child summarised through the collapsed-resource builder.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    [ImplementationFor(typeof(Folder))]
    public class FolderSummaryBuilder : AsyncResourceSummaryBuilder<Folder>
    {
        private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
        private readonly IAsyncResourceSummaryBuilder _collapsedResourceBuilder;
        private readonly IResourceNodeFactory _resourceNodeFactory;

        public FolderSummaryBuilder(
            IResourcePropertiesSummaryBuilder propertiesBuilder,
            IAsyncResourceSummaryBuilder collapsedResourceBuilder,
            IResourceNodeFactory resourceNodeFactory)
        {
            _propertiesBuilder = propertiesBuilder;
            _collapsedResourceBuilder = collapsedResourceBuilder;
            _resourceNodeFactory = resourceNodeFactory;
        }

        protected override async Task<IResourceNode> BuildAsync(
            Folder item,
            ISummaryResourceProvider resourceProvider,
            CancellationToken cancellationToken)
        {
            // Children come from the provider with an empty filter array, are ordered by
            // Name.Value and built concurrently; Task.WhenAll returns results in input order, so
            // the block stays sorted by name even if builds finish out of order.
            var children = await Task.WhenAll(resourceProvider.SearchChildResources(item.Id, new ISearchFilter[0])
                    .OrderBy(r => r.Name.Value)
                    .Select(resource => _collapsedResourceBuilder.Build(resource, resourceProvider, cancellationToken)))
                .ConfigureAwait(false);
            return _resourceNodeFactory.Create(
                item,
                _propertiesBuilder.Build(item.Properties).Append(new IndentedNode(children.ToArray<ISummaryNode>())));
        }
    }
}
