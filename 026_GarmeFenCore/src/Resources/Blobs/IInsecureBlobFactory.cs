namespace GarmeFen.Core.Resources.Blobs
{
	/// <summary>
	/// Factory for creating Blob resources.
	/// This is how we create a blob and wrap typed extension, blob type and mime type
	/// based on the content of a file with specific extension 
	/// </summary>
	public interface IInsecureBlobFactory
	{
		/// <summary>
		/// Builds a blob straight from a name and raw bytes.
		/// </summary>
		Blob CreateBlob(string fileName, byte[] fileBytes);
	}
}
