/*
 * Contract listing supported file extensions and choosing a Type for an extension plus MIME type
 * pair.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.Blobs
{
	public interface ISupportedBlobs
	{
		IEnumerable<FileExtension> SupportedExtensions();

		Type MatchingBlobType(FileExtension extension, string mimeType);
	}
}
