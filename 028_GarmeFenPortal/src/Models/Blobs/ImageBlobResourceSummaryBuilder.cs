/*
 * Summarises image blobs as image nodes that carry pixel dimensions, and adds width and height
 * rows after the base file properties.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Blobs;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Blobs
{
	[ImplementationFor(typeof(ImageBlob))]
	[ImplementationFor(typeof(SvgBlob))]
	public class ImageBlobResourceSummaryBuilder : BlobResourceSummaryBuilder<ImageBlob>
	{
		public ImageBlobResourceSummaryBuilder(
			IResourceContentUrlHelper urlHelper,
			IResourceIconProvider resourceIconProvider,
			IResourceTypeInfoManager typeInfoManager)
			: base(typeInfoManager, resourceIconProvider, urlHelper)
		{
		}

		/// <summary>
		/// Takes the same arguments as the generic file node, plus the width and height read from
		/// GetSize.
		/// </summary>
		protected override FileNode BuildFileNode(ImageBlob blob, string iconUrl, string downloadUrl, ISummaryNode fileProperties)
		{
			var size = blob.GetSize();
			return
				new ImageNode(
					blob.OriginalFileName,
					blob.Hash,
					iconUrl,
					downloadUrl,
					size.Width,
					size.Height,
					new[] { fileProperties });
		}

		protected override IEnumerable<ITableRowNode> FileProperties(ImageBlob blob)
		{
			// Base rows are yielded first, so width and height always end the list, and GetSize is
			// only called once enumeration passes the base rows.
			foreach (var node in base.FileProperties(blob))
				yield return node;

			var size = blob.GetSize();

			yield return new PropertyRowNode(ResourceSummaryText.Label_Width, Pixels(size.Width));

			yield return new PropertyRowNode(ResourceSummaryText.Label_Height, Pixels(size.Height));
		}
		/// <summary>
		/// Wraps a pixel count, formatted through the localized Px template, in a value node.
		/// </summary>
		private static ISummaryNode Pixels(int pixels) => new ValueNode(ResourceSummaryText.Px.FormatWith(pixels));

	}
}
