using System.Web;

namespace GarmeFen.Core.Resources.Blobs
{
	/// <summary>
	/// Factory for creating Blob resources.
	/// This is how we create a blob and wrap typed extension, blob type and mime type
	/// based on the content of a file with specific extension 
	/// </summary>
	public interface IBlobFactory
	{
		/// <summary>
		/// Creates a blob from an uploaded web file or from an IFile.
		/// </summary>
		Blob CreateBlob(HttpPostedFileBase file);

		Blob CreateBlob(IFile file);
	}
}
