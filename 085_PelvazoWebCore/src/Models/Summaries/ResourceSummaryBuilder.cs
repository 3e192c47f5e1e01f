/*
 * Turns a resource into a summary node tree behind one async entry point. Build casts the resource
 * to T, awaits the subclass's BuildAsync, then rebuilds the returned tree bottom-up. Synchronous
 * subclasses implement the abstract Build instead, and its result is wrapped in a completed task.
 * Any failure, including a wrong resource type at the cast, surfaces as a
 * ResourceSummaryException.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public abstract class ResourceSummaryBuilder<T> : AsyncResourceSummaryBuilder<T> where T : Resource
    {
        protected abstract IResourceNode Build(T item, ISummaryResourceProvider resourceProvider);

        protected override Task<IResourceNode> BuildAsync(T item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            return Task.FromResult(Build(item, resourceProvider));
        }
    }

    public abstract class AsyncResourceSummaryBuilder<T> : IAsyncResourceSummaryBuilder where T : Resource
    {
        protected abstract Task<IResourceNode> BuildAsync(T item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken);

        public async Task<IResourceNode> Build(Resource resource, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            try
            {
                var summaryNode = await BuildAsync((T)resource, resourceProvider, cancellationToken).ConfigureAwait(false);
                // EnumerateChildren materializes every level's Children with ToList while still
                // inside the try, so errors from lazily produced children are wrapped too.
                return (IResourceNode)EnumerateChildren(summaryNode);
            }
            catch (Exception ex) when (!(ex is ResourceSummaryException))
            {
                // The filter above passes through exceptions that are already
                // ResourceSummaryException, so nested builders are not wrapped twice.
                throw new ResourceSummaryException(resource, ex);
            }
        }

        private static ISummaryNode EnumerateChildren(ISummaryNode build)
        {
            return build.WithChildren(build.Children.Select(EnumerateChildren).ToList());
        }
    }
}
