/*
 * Fallback blob summary builder that renders a blob as a generic file node with no type-specific
 * data.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Blobs
{
	[ImplementationFor(typeof(Blob))]
	public class FallbackBlobResourceSummaryBuilder : BlobResourceSummaryBuilder<Blob>
	{
		public FallbackBlobResourceSummaryBuilder(
			IResourceTypeInfoManager typeInfoManager,
			IResourceIconProvider resourceIconProvider, 
			IResourceContentUrlHelper urlHelper)
			: base(typeInfoManager, resourceIconProvider, urlHelper)
		{
		}

		/// <summary>
		/// Uses the original file name and hash, and nests the already built file-properties node
		/// as the file node's only child.
		/// </summary>
		protected override FileNode BuildFileNode(Blob blob, string iconUrl, string downloadUrl, ISummaryNode fileProperties)
		{
			return
				new FileNode(
					blob.OriginalFileName,
					blob.Hash,
					iconUrl,
					downloadUrl,
					new[] { fileProperties });
		}
	}
}
