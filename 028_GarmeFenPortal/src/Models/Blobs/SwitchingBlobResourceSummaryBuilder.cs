/*
 * Decorates another async resource summary builder. Blobs are summarised synchronously through the
 * blob summary builder and wrapped by the node factory, while every other resource is passed to
 * the inner builder.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Blobs
{
	public class SwitchingBlobResourceSummaryBuilder : IAsyncResourceSummaryBuilder
	{
		private readonly IAsyncResourceSummaryBuilder _inner;
		private readonly IBlobSummaryBuilder _blobSummaryBuilder;
		private readonly IResourceNodeFactory _resourceNodeFactory;

		public SwitchingBlobResourceSummaryBuilder(
			IAsyncResourceSummaryBuilder inner,
			IBlobSummaryBuilder blobSummaryBuilder,
			IResourceNodeFactory resourceNodeFactory)
		{
			_inner = inner;
			_blobSummaryBuilder = blobSummaryBuilder;
			_resourceNodeFactory = resourceNodeFactory;
		}
		public async Task<IResourceNode> Build(Resource resource, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
		{
			// The blob branch returns without awaiting anything, so the cancellation token and
			// resource provider go unused for blobs.
			if (resource is Blob blob)
				return _resourceNodeFactory.Create(
					blob,
					_blobSummaryBuilder.Build(blob));

			// ConfigureAwait(false) avoids resuming on the captured context.
			return await _inner.Build(resource, resourceProvider, cancellationToken).ConfigureAwait(false);
		}
	}
}
