/*
 * Turns a blob resource into summary nodes for display: a single file node that wraps a "file
 * properties" category table. The generic base does the shared work of casting, looking up the
 * icon and download URLs and listing the rows. Subclasses supply BuildFileNode and may extend
 * FileProperties.
 */
namespace GarmeFen.Portal.Models.Blobs{
	using System.Collections.Generic;
	using System.IO;
	using GarmeFen.Core.Resources;
	using GarmeFen.Core.Resources.Blobs;
	using GarmeFen.Portal.Controls;
	using GarmeFen.Portal.Helpers;
	using Pelvazo.Web.Core.Models;
	using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
	
	public abstract class BlobResourceSummaryBuilder<TBlob>: IBlobResourceSummaryBuilder
			where TBlob: Blob
	{
		protected BlobResourceSummaryBuilder(IResourceTypeInfoManager typeInfoManager, IResourceIconProvider resourceIconProvider, IResourceContentUrlHelper urlHelper)
		{
			_typeInfoManager = typeInfoManager;
			_resourceIconProvider = resourceIconProvider;
			_urlHelper = urlHelper;
		}
		
		private IResourceTypeInfoManager _typeInfoManager;
		private IResourceIconProvider _resourceIconProvider;
		private IResourceContentUrlHelper _urlHelper;
		
		public IEnumerable<ISummaryNode> Build(Blob resource)
		{
			// Build is an iterator, so this cast runs on the first enumeration and not at the
			// call. It throws InvalidCastException if the resource is not a TBlob.
			var blob = (TBlob)resource;
			var iconUrl = _resourceIconProvider.GetIconUrl(blob.Properties);
			// Passing the LastSaved time means a later save yields a different content URL.
			var downloadUrl = _urlHelper.GetContentUrl(blob.Id, blob.Properties.LastSaved);
			
			yield return BuildFileNode(blob, iconUrl, downloadUrl,
					new CategoryNode(
							ResourceSummaryText.Label_FileProperties,
							new TableNode(FileProperties(blob))));
		}
		
		protected abstract FileNode BuildFileNode(TBlob blob, string iconUrl, string downloadUrl, ISummaryNode propertiesSummary);

		/// <summary>
		/// Yields the type, MIME type and size rows lazily, in that order; overrides can add or
		/// reorder rows.
		/// </summary>
		protected virtual IEnumerable<ITableRowNode> FileProperties(TBlob blob)
		{
			long fileSize = GetBlobFileSize(blob);
			var typeInfo = _typeInfoManager.GetTypeInfo(blob.GetType());
	        yield return new PropertyRowNode(ResourceSummaryText.Label_FileType,
	                new ValueNode(typeInfo.LocalizedName));
			yield return new PropertyRowNode(ResourceSummaryText.Label_MimeType,
					new ValueNode(blob.MimeType));
	        yield return new PropertyRowNode(ResourceSummaryText.Label_FileSize,
	                new FileSizeNode(fileSize));
		}

		private static long GetBlobFileSize(IBlob item)
		{
			// The size is the byte count of BinaryData; a null array makes the MemoryStream
			// constructor throw.
			using (var mStream = new MemoryStream(item.BinaryData))
			{
				return mStream.Length;
			}
		}
	}
}
