/*
 * Summarises a resource inside a child lifetime scope that the module configures for that
 * particular item, then resolves the real builder from that scope so per-item registrations apply.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class ScopedResourceSummaryBuilder<TResource> : AsyncResourceSummaryBuilder<TResource>
        where TResource : Resource
    {
        private readonly ILifetimeScope _container;
        private readonly ISummaryModule<TResource> _module;

        public ScopedResourceSummaryBuilder(ILifetimeScope container, ISummaryModule<TResource> module)
        {
            _container = container;
            _module = module;
        }

        protected override async Task<IResourceNode> BuildAsync(TResource item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            using (var scope = _container.BeginLifetimeScope(builder => _module.Configure(builder, item)))
            {
                var innerBuilder = scope.Resolve<AsyncResourceSummaryBuilder<TResource>>();
                // The build is awaited inside the using block, so the scope and anything resolved
                // from it are disposed only after the inner build finishes.
                return await innerBuilder.Build(item, resourceProvider, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
