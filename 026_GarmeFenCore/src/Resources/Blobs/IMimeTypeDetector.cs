/*
 * Contract that returns a MIME type string for a file name with its bytes or stream, and checks
 * the extension against the bytes.
 */
using System.IO;

namespace GarmeFen.Core.Resources.Blobs
{
	public interface IMimeTypeDetector
	{
		string GetMimeType(string fileName, byte[] fileBytes);

		string GetMimeType(string fileName, Stream fileStream);
		
		bool IsExtensionValidForMimeType(string fileName, byte[] fileBytes);
	}
}
